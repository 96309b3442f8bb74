/*
 * Wires the client's services into a Unity container so that the rest of the application can get
 * them by interface. Most lines map an interface to a class, either as one shared instance per
 * container or as a new object on every resolve when no lifetime is given. Some lines create
 * objects right away, either by building them directly or by resolving them from the container
 * while registration is still running. Those lines depend on what is registered above them, so
 * their order matters. Near the end, lazy wrappers let a consumer delay getting a shared manager
 * until it first uses it.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Unity.Lifetime;
using Unity.Injection;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Networking;
using Dranetia.Phoenix.Common.Disk;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Windows.Registry;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.Interfaces.Windows;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.ClientPush;
using Dranetia.Phoenix.UI.Services.LicenseChecker;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.UI.Cell.Ptz.Digital;
using Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;
using Dranetia.Phoenix.UI.Events;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Services;
using Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.PluginsList;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
using Dranetia.Phoenix.UI.Prime.Salvo;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Tab.MonitorWallTab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Connection;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Messages;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Transport;
using Communication.Services;

namespace Dranetia.Phoenix.UI.Modules
{
    /// <summary>
    /// Module that does only registration. It keeps no state of its own and works only on the
    /// container passed to RegisterTypes.
    /// </summary>
    public class ServicesModule : IModule
    {
        /// <summary>
        /// Maps most types with no work done at registration time, so those lines can appear in any
        /// order. Lines that call Resolve, or that build an instance inline, run at once. Every
        /// type such a line needs must already be registered higher up in this method, or Unity
        /// will fail or build an unregistered concrete type instead.
        /// </summary>
        public void RegisterTypes(IUnityContainer container)
        {
            // No lifetime manager is given, so each resolve builds a new
            // SingleCellPlaybackManager. The shared creator of playback managers is the factory
            // registered further down.
            container.RegisterType<IPlaybackManager, SingleCellPlaybackManager>();
            container.RegisterType<ITucsonManager, TucsonManager>();
            container.RegisterType<IHelpFilesLocations, HelpFilesLocations>();
            container.RegisterType<IHelpFilesHelper, HelpFilesHelper>();
            container.RegisterType<ISendToHelper, SendToHelper>();
            // Unity 5 holds the container itself; a type registration of IUnityContainer would hide it from every resolve.
            container.RegisterInstance<IUnityContainer>(container);
            // ContainerControlledLifetimeManager keeps one Logger for the life of this container,
            // so every consumer of ILogger writes through the same object.
            container.RegisterType<ILogger, Logger>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPluginDiscoveryService, PluginDiscoveryService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPluginCredentialContainer, PluginCredentialContainer>();
            // A concrete class registered with a lifetime: resolving AvailablePluginList by its
            // class always gives the one shared list.
            container.RegisterType<AvailablePluginList>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISerClientFactory, SerClientFactory>();
            container.RegisterType<ISerenitySerializer, SerenitySerializer>();
            // Consumers read the current time through IClock. Here that is NodaTime's real system
            // clock, and the messenger created below also uses it.
            container.RegisterInstance<IClock>(SystemClock.Instance, new ContainerControlledLifetimeManager());
            container.RegisterType<ISchedulerFactory, SchedulerFactory>(new ContainerControlledLifetimeManager());
            // No lifetime manager is given, so each resolve gets its own helper.
            container.RegisterType<ITopWindowKeyUpDownHelper, TopWindowKeyUpDownHelper>();            
            container.RegisterType<IVncConfigurationManager, VncConfigurationManager>();
            // VncConfigurationManager checks the TightVNC service through the service control manager.
            container.RegisterType<Common.Services.IServiceManager, Common.Services.WindowsServiceManager>();
            container.RegisterType<IHttpClientFactory, HttpClientFactory>();
            container.RegisterType<INtpClient, NtpClient>();            
            container.RegisterType<ICellDataSourceHelper, CellDataSourceHelper>();
            // Maps the class to itself with the default lifetime, so each request builds a new
            // LogToSupportHelper.
            container.RegisterType<LogToSupportHelper, LogToSupportHelper>();
            // The video layer's logs that LogToSupportHelper puts in the support download.
            container.RegisterType<IDecoderLogsForSupport, DecoderLogsForSupport>();

            // InjectionConstructor makes Unity use the constructor taking exactly these two
            // parameter types, and Unity resolves both from the container. They are registered
            // further down (registry utils as a singleton, the maintenance client factory as a
            // singleton), which works because nothing is resolved until
            // WindowsPerformanceSettingsManager is requested.
            container.RegisterType<WindowsPerformanceSettingsManager>(
                new InjectionConstructor(
                    typeof(IRegistryUtils),
                    typeof(IServiceClientFactory<IMaintenanceService>)
                )
            );
            container.RegisterType<IFileSerializer, FileSerializer>();
            container.RegisterType<IMediaPlayer, MediaPlayerWrapper>();
            // Shared by WindowsPerformanceSettingsManager and any other consumer of registry
            // access.
            container.RegisterType<IRegistryUtils, RegistryUtils>(new ContainerControlledLifetimeManager());
            container.RegisterType<INtpHelper, NtpHelper>(new ContainerControlledLifetimeManager());
            container.RegisterType<IVersionInformationProvider, VersionInformationProvider>(new ContainerControlledLifetimeManager());
            // One dock manager, whether asked for by its interface or (ExportViewModel) by its class.
            container.RegisterType<PrimeDockManager>(new ContainerControlledLifetimeManager());
            // Has no lifetime of its own. The class registration just above supplies the single
            // instance.
            container.RegisterType<IPrimeDockManager, PrimeDockManager>();
            container.RegisterType<IGlobalWindowManager, GlobalWindowManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISerenityConnectionStore, SerenityConnectionStore>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISerRepository, SerRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISecurityManager, SecurityManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IViewManager, ViewManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IWorkspaceManager, WorkspaceManager>(new ContainerControlledLifetimeManager());            
            container.RegisterType<ILoginManager, LoginManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IConfigurationProvider, ConfigurationProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPluginFactory, PluginFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITabLayoutManager, TabCustomLayoutManager>(new ContainerControlledLifetimeManager());
            // Like most managers below, a singleton per container, so state kept inside it is seen
            // by every consumer.
            container.RegisterType<IOrchestrator, Orchestrator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IKeyboardShortcutManager, KeyboardShortcutManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAlertsManager, AlertsManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPlaybackManagerFactory, PlaybackManagerFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IShutdownManager, ShutdownManager>(new ContainerControlledLifetimeManager());            
            container.RegisterType<IPluginFinder, PluginFinder>(new ContainerControlledLifetimeManager());
            container.RegisterType<SpacemouseProcessDetector>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserLoginService, UserLoginService>(new ContainerControlledLifetimeManager());
            // ICellSwapManager is served by the sync-group implementation, as one shared instance.
            container.RegisterType<ICellSwapManager, SyncGroupSwapManager>(new ContainerControlledLifetimeManager());            
            container.RegisterType<ExportManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ClipThumbnailManager>(new ContainerControlledLifetimeManager());
            // Built eagerly from the WPF application's dispatcher. Application.Current must exist
            // when this runs, or reading its Dispatcher throws. It must also come before the
            // messenger line, which resolves IDispatcher.
            container.RegisterInstance<IDispatcher>(new ApplicationDispatcher(Application.Current.Dispatcher));
            container.RegisterType<Common.Windows.IWindowDimensionChangeProvider, WindowDimensionProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<INavigationManager, NavigationManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDrareDorManager, DrareDorManager>(new ContainerControlledLifetimeManager());            
            container.RegisterType<IVersionIdentifier, VersionIdentifier>(new ContainerControlledLifetimeManager());            
            container.RegisterType<IRemoteMonitorService, RemoteMonitorService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILocalMonitorService, LocalMonitorService>(new ContainerControlledLifetimeManager());

            //Messenger singleton is created & initialized here for the app
            //because the default is instance is taken from a store in thread context & starts creating new instance in worker thread after first object. 
            //and there was an exception thrown saying "Collection was modified; enumeration operation may not execute."            
            Messenger.OverrideDefault(new ThreadSafeMessenger(container.Resolve<IDispatcher>(), container.Resolve<IClock>()));            
            // Messenger.Default now returns the ThreadSafeMessenger set just above. Consumers of
            // IMessenger and code using the static Messenger.Default therefore share one instance.
            // This line must stay after OverrideDefault.
            container.RegisterInstance<IMessenger>(Messenger.Default);            

            // No interface is given, so the logger is registered under its own type,
            // MessageLogger. It is created right here with its parameterless constructor.
            container.RegisterInstance(new MessageLogger(), new ContainerControlledLifetimeManager());
            container.RegisterInstance<ISnapshotDisposer>(new SnapshotDisposer(), new ContainerControlledLifetimeManager());
            container.RegisterType<ISavedViewManager, SavedViewManager>(new ContainerControlledLifetimeManager());
            // The maintenance client factory that WindowsPerformanceSettingsManager's chosen
            // constructor receives.
            container.RegisterType<IServiceClientFactory<IMaintenanceService>, MaintenanceServiceClientFactory>(new ContainerControlledLifetimeManager());            
            container.RegisterType<IServiceClientFactory<ISharedDisplayService>, SharedDisplayServiceClientFactory>(new ContainerControlledLifetimeManager());            
            // Created here with a parameterless constructor, not built by Unity, so it gets no
            // injected dependencies.
            container.RegisterInstance<IWorkstationDataRepository>(new WorkstationDataRepository(), new ContainerControlledLifetimeManager());            
            container.RegisterType<IDragDropManager, DragDropManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IBookmarkManager, BookmarkManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFileIO, FileIO>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITooltipManager, TooltipManager>(new ContainerControlledLifetimeManager());            
            container.RegisterType<DigitalZoomNotificationManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILaunchContentFactory, LaunchContentFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IConnectionManager, ConnectionManager>(new ContainerControlledLifetimeManager());            
            container.RegisterType<ICollabTabManager, CollabTabManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IClipManager, ClipManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<LaunchReplyWaiter>(new ContainerControlledLifetimeManager());
            container.RegisterType<IClientPushEventPublisher, ClientPushEventPublisher>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMonitorManager, MonitorManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IConfigurationFileService, ConfigurationFileService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPluginViewModelFactory, PluginViewModelFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IViewModelFactory, ViewModelFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IJoystickManager, JoystickManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPluginIconManager, PluginIconManager>(new ContainerControlledLifetimeManager());            
            container.RegisterType<IMonitorWallManager, MonitorWallManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IWindowsVersion, WindowsVersion>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserPreferencesProvider, UserPreferencesProvider>(new ContainerControlledLifetimeManager());            
            container.RegisterType<ITucsonControllerFactory, TucsonControllerFactory>(new ContainerControlledLifetimeManager());            
            container.RegisterType<ITreeViewBuilder, SourceTreeViewBuilder>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITreeViewManager, TreeViewManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILinkedPtzManager, LinkedPtzManager>(new ContainerControlledLifetimeManager());            
            container.RegisterType<IMemoryManager, OccMemoryManager>(new ContainerControlledLifetimeManager());            
            // A concrete class kept as one instance, so all window manager code reading it sees
            // the same state.
            container.RegisterType<WindowManagerStateInfo>(new ContainerControlledLifetimeManager());
            // Registered without a lifetime, so each resolve gets a new CommonGlobalWindowManager.
            // Its modal dialog service, registered next, is shared.
            container.RegisterType<ICommonGlobalWindowManager, CommonGlobalWindowManager>();
            // CommonGlobalWindowManager shows its dialogs and the system's file dialogs through it.
            container.RegisterType<Common.Services.ModalDialog.IModalDialogService, Common.Services.ModalDialog.ModalDialogService>(new ContainerControlledLifetimeManager());
            // These window components are transient: every resolve, and so every window that asks,
            // gets its own set.
            container.RegisterType<IWindowComponent, WindowComponent>();
            container.RegisterType<IConfirmationDialogComponent, ConfirmationDialogComponent>();
            container.RegisterType<IWindowZIndexComponent, WindowZIndexComponent>();
            container.RegisterType<IWindowEventsComponent, WindowEventsComponent>();
            container.RegisterType<IPrimeWindowComponent, PrimeWindowComponent>();
            container.RegisterType<ITabWindowComponent, TabWindowComponent>();
            container.RegisterType<ICustomUiComponent, CustomUiComponent>();
            // Each resolve of IUserSession creates a new UserSession, not a shared one.
            container.RegisterType<IUserSession, UserSession>();
            // EventManager is resolved now, so its constructor dependencies must be registered
            // above. The resulting object is kept as the one IEventManager. Resolving the concrete
            // Events.EventManager class directly elsewhere would build a separate, unshared
            // object, because that class itself has no registration.
            container.RegisterInstance<IEventManager>(container.Resolve<Events.EventManager>(), new ContainerControlledLifetimeManager());
            // Same pattern as the event manager: LicenseCheckerService is built once here and
            // shared through ILicenseCheckerService.
            container.RegisterInstance<ILicenseCheckerService>(container.Resolve<LicenseCheckerService>(),new ContainerControlledLifetimeManager());            
            // IGlobalWindowManager is a container singleton, so IWindowManager now returns that
            // same object, built at this moment with whatever it depends on.
            container.RegisterInstance<IWindowManager>(container.Resolve<IGlobalWindowManager>());
            // The lambda captures the container and runs only when Value is first read, by default
            // once even under concurrent reads. A constructor that takes this Lazy does not cause
            // the global window manager to be built. Because the target is a singleton, Value
            // equals a direct resolve.
            container.RegisterInstance(new Lazy<IGlobalWindowManager>(() => container.Resolve<IGlobalWindowManager>()));
            container.RegisterInstance(new Lazy<IWorkspaceManager>(() => container.Resolve<IWorkspaceManager>()));
            // Each of these Lazy registrations follows the same rule: resolution is deferred to
            // the first Value read, and the result is the shared instance registered above.
            container.RegisterInstance(new Lazy<IMonitorManager>(() => container.Resolve<IMonitorManager>()));
            container.RegisterInstance(new Lazy<IPrimeDockManager>(() => container.Resolve<IPrimeDockManager>()));
            container.RegisterInstance(new Lazy<IViewModelFactory>(() => container.Resolve<IViewModelFactory>()));            
            // Transient, so each request builds a new hover panel view-model factory.
            container.RegisterType<IHoverContentPanelViewModelFactory, HoverContentPanelViewModelFactory>();
            // Last registration, a shared adapter. It adds no eager resolves, so its position does
            // not matter.
            container.RegisterType<IEventViewerDataAdapter, EventViewerDataAdapter>(new ContainerControlledLifetimeManager());
        }
    }
}
