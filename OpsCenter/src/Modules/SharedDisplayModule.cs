/*
 * Registers shared-display implementations in a Unity container: two lifecycle interfaces, the
 * login service, two login dialog view models, the local monitor component and a lazily resolved
 * login service handle.
 */
using Unity;
using Unity.Lifetime;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Util.WindowManager;
using System;

namespace Dranetia.Phoenix.UI.Modules
{
    public class SharedDisplayModule : IModule
    {
        #region IModule Members
        /// <summary>
        /// Register types used by this module
        /// </summary>
        /// <param name="container">The container to register types with</param>
        public void RegisterTypes(IUnityContainer container)
        {
            container.RegisterType<IApplicationLifecycle, SharedDisplayApplicationLifecycle>();
            // Both lifecycle interfaces map to the same class but are transient, so each resolve
            // yields a separate SharedDisplayApplicationLifecycle object.
            container.RegisterType<ISharedDisplayApplicationLifecycle, SharedDisplayApplicationLifecycle>();
            container.RegisterType<ISharedDisplayLoginService, SharedDisplayLoginService>(new ContainerControlledLifetimeManager());
            container.RegisterType<SharedDisplayLoginFailureDialogViewModel>();
            container.RegisterType<SharedDisplayPasswordExpiredDialogViewModel>();
            // Resolution waits until the first Value access; because the login service is a
            // container singleton, that Value is the same instance a direct resolve returns.
            container.RegisterInstance<Lazy<ISharedDisplayLoginService>>(new Lazy<ISharedDisplayLoginService>(() => { return container.Resolve<ISharedDisplayLoginService>(); }));
            container.RegisterType<ILocalMonitorServiceComponent, LocalMonitorServiceSharedDisplayComponent>(new ContainerControlledLifetimeManager());
        }
        #endregion
    }
}
