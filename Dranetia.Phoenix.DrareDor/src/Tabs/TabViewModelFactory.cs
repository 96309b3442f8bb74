/*
 * Builds the tab and editor-window view models of the DrareDor window from one set of services
 * received at construction. Each New method passes a view model's constructor the stored services
 * it needs plus the caller's arguments. It then sets DisplayName, Title or ViewContextType in an
 * object initializer, which C# runs after the constructor returns. Some view models receive the
 * factory itself, so views they open later are built from the same service instances and read the
 * same DisableRefresh flag. Device settings view models pick their client service by view context,
 * and the maps tab comes from the Unity container.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.Threading;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.MainWindow;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Tabs.Empty;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Capabilities;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.ThermalEtd;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.CommandTypeSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.RetentionLimits;
using Dranetia.Phoenix.DrareDor.Tabs.Licensing;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;
using Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.Rules;
using Dranetia.Phoenix.DrareDor.Tabs.Test;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Tabs.VxElevate;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Phoenix.Shared.Util;
using Unity;

namespace Dranetia.Phoenix.DrareDor.Tabs
{
    /// <summary>
    /// Holds only the injected services and the DisableRefresh flag. Each method that calls a
    /// constructor returns a new object per call, so callers own what they get back and two tabs of
    /// the same kind never share a view model.
    /// </summary>
    public class TabViewModelFactory: ITabViewModelFactory
    {
        /// <summary>
        /// The readonly fields are assigned once in the constructor and handed by reference to each
        /// view model that needs them, so every view model built by one factory works against the
        /// same service instances.
        /// </summary>
        readonly IDeviceListManager _deviceListManager;
        readonly IDispatcher _dispatcher;
        readonly IGrpcClientService _grpcClient;
        readonly IOCCManager _occManager;
        readonly ISchedulerFactory _schedulerFactory;
        readonly ISerenityClientService _serClient;
        readonly ISiteListManager _siteManager;
        readonly IUserLoginService _userLoginService;
        readonly IGlobalWindowManager _windowMgr;
        readonly IAppEnvironment _appEnvironment;
        readonly ICacheManager _cacheManager;
        readonly IUserListManager _userManager;
        readonly IEventTypeListManager _eventTypeListManager;
        readonly IRoleListManager _roleManager;
        readonly IRulesListManager _rulesManager;
        readonly ISecurityManager _securityManager;
        readonly ILoginInitializer _loginInitializer;
        readonly IMediaPlayer _mediaPlayer;
        readonly IReportsManager _reportsManager;
        readonly ICopyFileNameGenerator _copyFileNameGenerator;
        readonly IDriverListManager _driverManager;
        readonly IAppResourceHelper _appResourceHelper;
        readonly IMessenger _messenger;
        readonly IUnityContainer _container;
        readonly IModalDialogService _modalDialogService;
        readonly IClientServiceRouter _clientServiceRouter;
        readonly ISerenityEventService _serenityEventService;
        readonly IRemoteDiscoveryService _remoteDiscoveryService;

        /// <summary>
        /// Read only when a DeviceSettingsViewModel is created, so changing it affects view models
        /// built afterwards and leaves ones already handed out with the value they got at creation.
        /// </summary>
        public bool DisableRefresh { get; set; }
        
        /// <summary>
        /// Only copies the arguments into fields and calls nothing on any service, so building the
        /// factory causes no service activity of its own.
        /// </summary>
        public TabViewModelFactory(IOCCManager occManager, 
            IGlobalWindowManager windowMgr, 
            IDispatcher dispatcher,
            IDeviceListManager deviceListManager, 
            IGrpcClientService grpcClient, 
            ISerenityClientService serClient, 
            ISiteListManager siteManager, 
            IUserLoginService userLoginService, 
            ISchedulerFactory schedulerFactory, 
            IAppEnvironment appEnvironment, 
            ICacheManager cacheManager, 
            IUserListManager userManager,
            IEventTypeListManager eventTypeListManager,
            IRoleListManager roleManager,
            ISecurityManager securityManager,
            ILoginInitializer loginInitializer,
            IMediaPlayer mediaPlayer,
            IReportsManager reportsManager,
            ILocalConfiguration localConfiguration, 
            ICopyFileNameGenerator copyFileNameGenerator,
            IDriverListManager driverManager, 
            IAppResourceHelper appResourceHelper,
            IRulesListManager rulesManager, 
            IMessenger messenger, 
            IUnityContainer container,
            IModalDialogService modalDialogService,
            IClientServiceRouter clientServiceRouter,
            ISerenityEventService serenityEventService,
            IRemoteDiscoveryService remoteDiscoveryService)
        {
            _windowMgr = windowMgr;
            _dispatcher = dispatcher;
            _deviceListManager = deviceListManager;
            _grpcClient = grpcClient;
            _serClient = serClient;
            _siteManager = siteManager;
            _occManager = occManager;
            _userLoginService = userLoginService;
            _schedulerFactory = schedulerFactory;
            _appEnvironment = appEnvironment;
            _cacheManager = cacheManager;
            _userManager = userManager;
            _eventTypeListManager = eventTypeListManager;
            _roleManager = roleManager;
            _rulesManager = rulesManager;
            _securityManager = securityManager;
            _loginInitializer = loginInitializer;
            _mediaPlayer = mediaPlayer;
            _reportsManager = reportsManager;
            _copyFileNameGenerator = copyFileNameGenerator;
            _driverManager = driverManager;
            _appResourceHelper = appResourceHelper;
            _messenger = messenger;
            _container = container;
            _modalDialogService = modalDialogService;
            _clientServiceRouter = clientServiceRouter;
            _serenityEventService = serenityEventService;
            _remoteDiscoveryService = remoteDiscoveryService;
        }

        /// <summary>
        /// Passes the factory itself so the devices tab can build its settings view models through
        /// the same services and DisableRefresh flag. A fresh ManageDevicesLicenseCapability is
        /// built per call from the window manager and client service router. DisplayName is
        /// assigned after the constructor, so the constructor cannot read the tab name.
        /// </summary>
        public ManageDevicesViewModel NewManageDevicesViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName)
        {
            // Create the ViewModel
            return new ManageDevicesViewModel(_windowMgr, _serClient, _deviceListManager, _siteManager, _occManager, ownerViewModel,
                                              _schedulerFactory, this, _appEnvironment, _driverManager,
                                              new ManageDevicesLicenseCapability(_windowMgr, _clientServiceRouter), _messenger, _remoteDiscoveryService)
            {
                DisplayName = tabDisplayName
            };
        }

        /// <summary>
        /// Unlike most tabs this one gets the gRPC client rather than the site client.
        /// ViewContextType is set in the initializer after construction, so any logic that depends
        /// on the context has to run later than the constructor.
        /// </summary>
        public SiteConfigurationViewModel NewSiteConfigurationViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext)
        {
            // Create the ViewModel
            return new SiteConfigurationViewModel(_windowMgr, _siteManager, _grpcClient)
            {
                DisplayName = tabDisplayName,
                ViewContextType = viewContext  
            };
        }

        /// <summary>
        /// Gets both the device and site list managers plus the dispatcher, and has its view
        /// context applied after construction like the other tabs.
        /// </summary>
        public ManageVXSiteRecordersViewModel NewManageVXSiteRecordersViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext)
        {
            // Create the ViewModel
            return new ManageVXSiteRecordersViewModel(_windowMgr, _serClient, _deviceListManager, _siteManager, 
                                                            ownerViewModel, _dispatcher, _schedulerFactory, _appEnvironment)
            {
                DisplayName = tabDisplayName,
                ViewContextType = viewContext
            };
        }

        /// <summary>
        /// ViewContextType is always LOCAL_NETWORK here whatever context the owner is in, because
        /// this method takes no view context argument.
        /// </summary>
        public TestViewModel NewTestViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName)
        {
            // Create the ViewModel
            return new TestViewModel(_occManager, _deviceListManager, _windowMgr, _serClient, _dispatcher, _appEnvironment, _cacheManager,
                                    _driverManager, _schedulerFactory, _appResourceHelper, _modalDialogService, _messenger, _clientServiceRouter)
            {
                DisplayName = tabDisplayName,
                ViewContextType = ViewContexts.LOCAL_NETWORK
            };
        }

        /// <summary>
        /// Sets no ViewContextType, so the view model keeps whatever default its own class gives.
        /// It is the one tab here that receives the login initializer together with the device and
        /// site managers.
        /// </summary>
        public SystemConnectingViewModel NewSystemConnectingTabViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName)
        {
            // Create the ViewModel
            return new SystemConnectingViewModel(_siteManager, _serClient, _deviceListManager, _loginInitializer, _schedulerFactory)
            {
                DisplayName = tabDisplayName
            };  
        }

        public DeviceSettingsEditorWindowViewModel NewDeviceSettingsEditorWindowViewModel(IList<DeviceSettingGroupModel> settingGroups, string title, IList<ICanConfig> devices)
        {
            // Multi-device overload: the caller supplies the setting groups and the device list,
            // which go to the constructor unchanged, and Title is applied after construction.
            return new DeviceSettingsEditorWindowViewModel(_windowMgr, _serClient, _dispatcher, _schedulerFactory, settingGroups, devices, _appEnvironment, _cacheManager, _driverManager, _appResourceHelper, _messenger, _clientServiceRouter)
            {
                Title = title
            };
        }
        public DeviceSettingsEditorWindowViewModel NewDeviceSettingsEditorWindowViewModel(string title, ICanConfig device)
        {
            // Single-device overload: no setting groups are passed, so the view model works from
            // the one device alone. The services are the same as in the list overload.
            return new DeviceSettingsEditorWindowViewModel(_windowMgr, _serClient, _dispatcher, _schedulerFactory, device, _appEnvironment, _cacheManager, _driverManager, _appResourceHelper, _messenger, _clientServiceRouter)
            {
                Title = title
            };       
        }

        /// <summary>
        /// No initializer is used, so the view model keeps whatever title and context its own class
        /// sets. Both the setting groups and the data source are passed through as given.
        /// </summary>
        public DeviceMotionEditorWindowViewModel NewDeviceMotionEditorWindowViewModel(IList<DeviceSettingGroupModel> settingGroups, DrareDorDataSourceModel dataSource)
        {
            // Create the ViewModel
            return new DeviceMotionEditorWindowViewModel(_windowMgr, _serClient, settingGroups, dataSource,_appEnvironment, _cacheManager, _schedulerFactory);
        }

        public ThermalEtdEditorWindowViewModel NewThermalEtdEditorWindowViewModel(DeviceSettingGroupModel settingGroup)
        {
            // Create the ViewModel
            return new ThermalEtdEditorWindowViewModel(_windowMgr, _serClient, settingGroup);
        }
        
        /// <summary>
        /// The jump-to popup view model and the video helper are fetched from the static
        /// ViewModelLocator instead of the factory's fields. Whether each call gets a new or a
        /// shared instance of them depends on how the locator registers those types.
        /// </summary>
        public Tabs.ManageDevices.DeviceSettings.TrafficXpert.ObjectInZoneEditorWindowViewModel
            NewObjectInZoneEditorWindowViewModel(DeviceSettingGroupModel settingGroup)
        {
            // Create the ViewModel
            return new Tabs.ManageDevices.DeviceSettings.TrafficXpert.ObjectInZoneEditorWindowViewModel(
                _windowMgr,
                _clientServiceRouter,
                settingGroup,
                ViewModel.ViewModelLocator.Resolve<JumpToPopupViewModel>(),
                ViewModel.ViewModelLocator.Resolve<IVideoHelper>());
        }

        /// <summary>
        /// The device is cast with as, so a device that is not a DrareDorDeviceModel reaches
        /// the constructor as null. The setting group argument is not used.
        /// </summary>
        public AnalyticSessionsEditorWindowViewModel NewAnalyticSessionsEditorWindowViewModel(DeviceSettingGroupModel settingGroup, ICanConfig device)
        {
            // Passes the modal dialog service, which the other editor windows built here do not
            // get, alongside the scheduler factory and the site client.
            return new AnalyticSessionsEditorWindowViewModel(_windowMgr, _serClient, _schedulerFactory, device as DrareDorDeviceModel, this._modalDialogService);
        }

        /// <summary>
        /// Gets only the window manager, the site client and the one setting group, with no
        /// initializer, so its title comes from its own class.
        /// </summary>
        public RetentionLimitsEditorWindowViewModel NewRetentionLimitsEditorWindowViewModel(DeviceSettingGroupModel settingGroup)
        {
            // Create the ViewModel
            return new RetentionLimitsEditorWindowViewModel(_windowMgr, _serClient, settingGroup);
        }

        public CommandTypeViewModel NewCommandTypeViewModel(DeviceSettingModel deviceSettingModel, int selectedDeviceCount)
        {
            // The site client runs a command where the device's settings came from: a VX site's handlers
            // (SettingsProcessor, e.g. the maintenance reboot) while signed in to one, the toolbox otherwise.
            return new CommandTypeViewModel(_windowMgr, _serClient, deviceSettingModel, selectedDeviceCount);
        }

        /// <summary>
        /// Shared builder for the public overload; taking the client as IClientService lets either
        /// the site client or the gRPC client be passed. CanForceRefreshConfig is the inverse of
        /// DisableRefresh at this moment: with DisableRefresh true the new view model gets false,
        /// and with it false (the bool default) it gets true.
        /// </summary>
        private DeviceSettingsViewModel NewDeviceSettingsViewModel(IClientService clientService, ViewContexts viewContext)
        {
            // Create the ViewModel
            return new DeviceSettingsViewModel(this._windowMgr, this._siteManager, clientService, _dispatcher, _schedulerFactory, this, _appEnvironment, _deviceListManager, _cacheManager, _userLoginService, _driverManager, _modalDialogService, _clientServiceRouter)
            {
                ViewContextType = viewContext,
                CanForceRefreshConfig = !DisableRefresh
            };
        }

        /// <summary>
        /// Needs no arguments from the caller, since the window manager, site client and site
        /// manager are all taken from the factory.
        /// </summary>
        public RecorderAssignmentWindowViewModel NewRecorderAsignmentWindowViewModel()
        {
            // Create the ViewModel
            return new RecorderAssignmentWindowViewModel(_windowMgr, _serClient, _siteManager);
        }

        /// <summary>
        /// Also receives the copy-file-name generator and the messenger. ownerViewModel is
        /// forwarded to the constructor, while display name and context are set afterwards.
        /// </summary>
        public UserManagementViewModel NewUserManagementViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext)
        {
            // Create the ViewModel
            return new UserManagementViewModel(_windowMgr, _serClient, _userManager, _siteManager, _roleManager, _securityManager, _schedulerFactory, ownerViewModel, _copyFileNameGenerator, _messenger)
            {
                DisplayName = tabDisplayName,
                ViewContextType = viewContext
            };
        }

        public DeviceSettingsViewModel NewDeviceSettingsViewModel(ViewContexts viewContext)
        {
            // A VX_SITE context gets the site client. Any other value, for example LOCAL_NETWORK,
            // falls through to the gRPC client below.
            if (viewContext == ViewContexts.VX_SITE) return NewDeviceSettingsViewModel(this._serClient, viewContext);

            return NewDeviceSettingsViewModel(this._grpcClient, viewContext);
        }


        /// <summary>
        /// Receives the user and site managers and the app environment, with display name and
        /// context applied after the constructor has run.
        /// </summary>
        public ManageLicensingViewModel NewManageLicensingViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext)
        {
            // Create the ViewModel
            return new ManageLicensingViewModel(_windowMgr, _serClient, _userManager, _siteManager, _schedulerFactory, _appEnvironment)
            {
                DisplayName = tabDisplayName,
                ViewContextType = viewContext
            };
        }

        /// <summary>
        /// Gets the event type list manager together with the rules manager, plus the
        /// copy-file-name generator.
        /// </summary>
        public RulesViewModel NewRulesViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext)
        {
            return new RulesViewModel(_windowMgr, _serClient, _siteManager, _rulesManager, _schedulerFactory, _eventTypeListManager, _appEnvironment, _copyFileNameGenerator)
            {
                DisplayName = tabDisplayName,
                ViewContextType =  viewContext
            };
        }

        /// <summary>
        /// Built from the window manager, site client, site manager, scheduler factory and app
        /// environment only, with name and context set afterwards.
        /// </summary>
        public MonitorWallsViewModel NewMonitorWallsViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext)
        {
            return new MonitorWallsViewModel(_windowMgr, _serClient, _siteManager, _schedulerFactory, _appEnvironment)
            {
                DisplayName = tabDisplayName,
                ViewContextType = viewContext
            };
        }

        /// <summary>
        /// Passes the factory itself, so windows this tab opens, such as event configuration or
        /// event detail editors, can be built through the same service instances. It also gets the
        /// media player and the modal dialog service.
        /// </summary>
        public EventsViewModel NewEventsViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext)
        {
            return new EventsViewModel(_windowMgr, _serClient, _siteManager, _eventTypeListManager, _schedulerFactory, this, _mediaPlayer, _appEnvironment, _modalDialogService)
            {
                DisplayName = tabDisplayName,
                ViewContextType = viewContext
            };
        }

        public EventConfigurationWindowViewModel NewEventConfigurationWindowViewModel(ISerenityClientService serClient, ISiteListManager siteManager)
        {
            return new EventConfigurationWindowViewModel(_serClient, _siteManager);
        }

        public EditEventDetailsWindowViewModel NewEditEventDetailsWindowViewModel(IList<DrareDorSituationModel> drareDorSituationModels)
        {
            // The situation list is passed through as given, so the edit window works on the
            // caller's list instance rather than on a copy made here.
            return new EditEventDetailsWindowViewModel(_serClient, drareDorSituationModels);
        }
        public ManageSystemViewModel NewManageSystemViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext)
        {
            // Gets both the site client and the gRPC client, plus the security manager and the
            // login initializer.
            return new ManageSystemViewModel(_windowMgr, _serClient, _siteManager, _securityManager, _grpcClient, _schedulerFactory, _loginInitializer)
            {
                DisplayName = tabDisplayName,
                ViewContextType = viewContext
            };
        }

        public ReportsTabViewModel NewReportsTabViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext)
        {
            // Receives the reports manager and the client service router on top of the usual
            // window manager, site client and site manager.
            return new ReportsTabViewModel(_windowMgr, _serClient, _siteManager, _reportsManager, _schedulerFactory, _clientServiceRouter)
            {
                DisplayName = tabDisplayName,
                ViewContextType = viewContext,
            };
        }

       
        public MapsTabViewModel NewManageMapsTabViewModel()
        {
            // Resolved from the Unity container instead of built here, so its dependencies come
            // from the container's registrations. No DisplayName or ViewContextType is set, and
            // whether each call yields a new instance depends on how the type is registered.
            return _container.Resolve<MapsTabViewModel>();
        }
    
       public VxElevateTabViewModel NewVxElevateTabViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext)
        {
            // Receives the dispatcher, the messenger and the serenity event service in addition to
            // the window manager, site manager and site client.
            return new VxElevateTabViewModel(_windowMgr, _siteManager, _serClient, _messenger, _dispatcher, _serenityEventService)
            {
                DisplayName = tabDisplayName,
                ViewContextType = viewContext
            };
        }
        
    }
}
