/*
 * Fills a Unity container with the DrareDor application's services when RegisterTypes is called.
 * Most managers and client services are registered with ContainerControlledLifetimeManager, so
 * each one is built on first resolve and then shared. The helpers and factories registered without
 * a lifetime manager get a new object on every resolve. A few registrations point one name at
 * another registration so both names share one instance. A Lazy wrapper lets consumers put off
 * resolving the device-change service until they first need it.
 */
using System;
using GalaSoft.MvvmLight.Ioc;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Components.MonitorWallDesignerControl;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Networking;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.Rules;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Transport;
using Unity;
using Unity.Lifetime;

namespace Dranetia.Phoenix.DrareDor.Modules
{
    class Primary : IModule
    {
        /// <summary>
        /// Each call adds a mapping, or replaces an earlier one for the same type. Nothing is
        /// resolved while this method runs, because the Lazy factory below runs only when its Value
        /// is first read.
        /// </summary>
        public void RegisterTypes(IUnityContainer container)
        {
            // ContainerControlledLifetimeManager keeps the first instance the container builds and
            // returns that same instance on every later resolve, for as long as the container
            // lives.
            container.RegisterType<IGlobalWindowManager, GlobalWindowManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDeviceListManager, DeviceListManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserListManager, UserListManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRoleListManager, RoleListManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRulesListManager, RulesListManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISiteListManager, SiteListManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IGrpcClientService, GrpcClientService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserLoginService, UserLoginService>(new ContainerControlledLifetimeManager());
            // The custom client class, not the library's own, is what every consumer of
            // ISerenityClientService receives.
            container.RegisterType<ISerenityClientService, CustomSerenityClientService>(new ContainerControlledLifetimeManager());
            // Unity 5 keeps one instance per registration: IClientService is the same site client as ISerenityClientService.
            container.RegisterType<IClientService, ISerenityClientService>();
            container.RegisterType<IOCCManager, OCCManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITabViewModelFactory, TabViewModelFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAppEnvironment, AppEnvironment>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICacheManager, CacheManager>(new ContainerControlledLifetimeManager());
            // SaveTemplateWindowViewModel asks for the class itself: both names reach the one shared manager.
            container.RegisterType<ReportsManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IReportsManager, ReportsManager>();
            container.RegisterType<IDriverListManager, DriverListManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILocalConfiguration, LocalConfiguration>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEventTypeListManager, EventTypeListManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMonitorWallManager, Dranetia.Phoenix.Common.Components.MonitorWallDesignerControl.DefaultMonitorWallManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IClientServiceRouter, ClientServiceRouter>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISerenityEventService, SerenityEventService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRemoteDiscoveryService, RemoteDiscoveryService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISerenityDeviceChangeService, SerenityDeviceChangeService>(new ContainerControlledLifetimeManager());
            // From here through IVideoHelper no lifetime manager is passed. Unity's default
            // transient lifetime therefore builds a fresh object for each resolve and each
            // constructor that asks for one.
            container.RegisterType<IHttpClientFactory, HttpClientFactory>();
            container.RegisterType<ISerenitySerializer, SerenitySerializer>();
            container.RegisterType<ISerClientFactory, SerClientFactory>();
            container.RegisterType<IServiceManager, WindowsServiceManager>();
            container.RegisterType<ILoginInitializer, LoginInitializer>();
            // Because UserSession is transient, two separate resolves of IUserSession give two
            // distinct objects, not a shared session.
            container.RegisterType<IUserSession, UserSession>();
            container.RegisterType<IAppResourceHelper, AppResourceHelper>();
            container.RegisterType<IVideoHelper, VideoHelper>();

            // The factory resolves through the container, so Value returns the same singleton that
            // a direct resolve of ISerenityDeviceChangeService would give. Taking the Lazy in a
            // constructor defers building that service and its dependencies until first use.
            var defaultSerenityDeviceChangeService =
                new Lazy<ISerenityDeviceChangeService>(() =>
                {
                    return container.Resolve<ISerenityDeviceChangeService>();
                });

            // The instance is registered under the inferred type
            // Lazy<ISerenityDeviceChangeService>. Every request for that type gets this one
            // wrapper, which holds a reference to the container through its closure.
            container.RegisterInstance(defaultSerenityDeviceChangeService);

            // One ReportTemplateMigrationService, kept by the container for the app's lifetime: the messenger holds its
            // site-change handler only weakly.
            container.RegisterType<ReportTemplateMigrationService>(new ContainerControlledLifetimeManager());
        }
    }
}
