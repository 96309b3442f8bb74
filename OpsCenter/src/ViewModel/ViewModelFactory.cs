/*
 * Builds tab and window view models, giving each one the managers and services it needs. Those
 * services are injected once through the constructor. Tab view models get a ViewModelContext that
 * carries the tab, its definition or its playback state under fixed keys. They also get an
 * environment object that bundles shared services. Investigation-style tabs and monitor-wall tabs
 * use different environments, and each call builds a new one. Tab modes are chosen by their
 * runtime type.
 */
using System;
using CommonServiceLocator;
using Unity;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Prime.ScreenArranger;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.MonitorWallTab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.TrafficXpertTab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources.Custom;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.ViewModel
{
    public class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Injected from the first keyboard parameter and used by most methods here, including the
        /// investigation environment and NewTabDefinitionModel.
        /// </summary>
        private readonly IKeyboardShortcutManager _keyboardManagerShortcut;
        private readonly IWorkspaceManager _workspaceManager;
        /// <summary>
        /// Lazy, so the window manager is created only when the first view model reads Value, not
        /// when the factory is built.
        /// </summary>
        private readonly Lazy<IGlobalWindowManager> _globalWindowManagerProvider;
        private readonly ISecurityManager _securityManager;
        private readonly ICollabTabManager _collabTabManager;
        private readonly ITabLayoutManager _layoutManager;
        private readonly IPrimeDockManager _primeDockManager;
        private readonly IShutdownManager _shutdownManager;
        private readonly IPlaybackManagerFactory _playbackManagerFactory;
        private readonly ICellSwapManager _cellSwapManager;
        private readonly IBookmarkManager _bookmarkManager;
        private readonly ISavedViewManager _savedViewManager;
        private readonly ITooltipManager _tooltipManager;
        /// <summary>
        /// Injected from a separate parameter; only CreateTrafficXpertTabViewModel(ISerTab) uses
        /// this one.
        /// </summary>
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly IMessenger _messenger;
        private readonly IPluginFactory _pluginFactory;
        private readonly INavigationManager _navigationManager;
        private readonly IMonitorManager _monitorManager;
        private readonly IClipManager _clipManager;
        private readonly ILoginManager _loginManager;
        private readonly ISendToHelper _sendToHelper;
        private readonly IPluginFinder _pluginFinder;
        private readonly IDispatcher _dispatcher;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly ICustomUiComponent _customUiComponent;
        private readonly IAlertsManager _alertsManager;
        private readonly IMonitorWallManager _monitorWallManager;
        private readonly IRemoteMonitorService _remoteMonitorService;
        private readonly ILocalMonitorService _localMonitorService;

        /// <summary>
        /// Only stores the services; no argument is checked here, so a null shows up only when a
        /// view model uses it.
        /// </summary>
        public ViewModelFactory(
            IKeyboardShortcutManager keyboardManagerShortcut,
            IWorkspaceManager workspaceManager,
            Lazy<IGlobalWindowManager> globalWindowManagerProvider,
            ISecurityManager securityManager,
            ICollabTabManager collabTabManager,
            ITabLayoutManager layoutManager,
            IPrimeDockManager primeDockManager,
            IShutdownManager shutdownManager,
            IPlaybackManagerFactory playbackManagerFactory,
            ICellSwapManager cellSwapManager,
            IBookmarkManager bookmarkManager,
            ISavedViewManager savedViewManager,
            ITooltipManager tooltipManager,
            IKeyboardShortcutManager keyboardshortcutManager,
            IMessenger messenger,
            IPluginFactory pluginFactory,
            INavigationManager navigationManager,
            IMonitorManager monitorManager,
            IClipManager clipManager,
            ILoginManager loginManager,
            ISendToHelper sendToHelper,
            IPluginFinder pluginFinder,
            IDispatcher dispatcher,
            ISchedulerFactory schedulerFactory,
            ICustomUiComponent customUiComponent,
            IAlertsManager alertsManager,
            IMonitorWallManager monitorWallManager, 
            IRemoteMonitorService remoteMonitorService,
            ILocalMonitorService localMonitorService)
        {
            _keyboardManagerShortcut = keyboardManagerShortcut;
            _workspaceManager = workspaceManager;
            _globalWindowManagerProvider = globalWindowManagerProvider;
            _securityManager = securityManager;
            _collabTabManager = collabTabManager;
            _layoutManager = layoutManager;
            _primeDockManager = primeDockManager;
            _shutdownManager = shutdownManager;
            _playbackManagerFactory = playbackManagerFactory;
            _cellSwapManager = cellSwapManager;
            _bookmarkManager = bookmarkManager;
            _savedViewManager = savedViewManager;
            _tooltipManager = tooltipManager;
            _keyboardShortcutManager = keyboardshortcutManager;
            _messenger = messenger;
            _pluginFactory = pluginFactory;
            _navigationManager = navigationManager;
            _monitorManager = monitorManager;
            _clipManager = clipManager;
            _loginManager = loginManager;
            _sendToHelper = sendToHelper;
            _pluginFinder = pluginFinder;
            _dispatcher = dispatcher;
            _schedulerFactory = schedulerFactory;
            _customUiComponent = customUiComponent;
            _alertsManager = alertsManager;
            _monitorWallManager = monitorWallManager;
            _remoteMonitorService = remoteMonitorService;
            _localMonitorService = localMonitorService;
        }

        public TabSaveAsWindowViewModel CreateTabSaveAsWindowViewModel(TabDefinitionModel tabDefinition)
        {
            // Reading Value creates the window manager on first use; later calls reuse the same
            // instance.
            return new TabSaveAsWindowViewModel(tabDefinition, _keyboardManagerShortcut, _workspaceManager, _globalWindowManagerProvider.Value, _securityManager, _collabTabManager);
        }

        public WorkspaceEditWindowViewModel CreateWorkspaceEditWindowViewModel(WorkspaceDefinitionModel workspaceDefinition)
        {
            return new WorkspaceEditWindowViewModel(workspaceDefinition, _keyboardManagerShortcut, _workspaceManager, _securityManager, _globalWindowManagerProvider.Value);
        }

        public TabSaveAsWindowViewModel CreateTabSaveAsWindowViewModel(TabViewModel tabViewModel)
        {
            return new TabSaveAsWindowViewModel(tabViewModel, _keyboardManagerShortcut, _workspaceManager, _globalWindowManagerProvider.Value, _securityManager, _collabTabManager);
        }

        public RetrimTabViewModel CreateRetrimTabViewModel(ExportViewModel exportViewModel, IDispatcher dispatcher)
        {
            // The retrim tab is created by the workspace manager with the one-up layout, so it
            // shows a single cell.
            var retrimTab = _workspaceManager.CreateTab(_layoutManager.OneUpLayout);

            // Marked as a one-off tab type.
            retrimTab.TabType = TabType.OneOff;

            // Start and current time both use the clip's saved start, so the tab opens at the
            // beginning of the clip; the end uses the saved end.
            retrimTab.InvestigationStartTime = exportViewModel.RetrimClip.SavedStart;
            retrimTab.InvestigationCurrentTime = exportViewModel.RetrimClip.SavedStart; 
            retrimTab.InvestigationEndTime = exportViewModel.RetrimClip.SavedEnd;

            // Each retrim tab gets its own newly built environment.
            return new RetrimTabViewModel(retrimTab, exportViewModel, CreateInvestigationTabEnvironment());
        }

        private InvestigationTabEnvironment CreateInvestigationTabEnvironment()
        {
            // The factory passes itself in, so view models built with this environment can create
            // further view models through it.
            return new InvestigationTabEnvironment(
                _shutdownManager,
                _messenger,
                _globalWindowManagerProvider.Value,
                _loginManager,
                _workspaceManager,
                _layoutManager,
                _playbackManagerFactory,
                _cellSwapManager,
                _savedViewManager,
                _tooltipManager,
                _securityManager,
                _collabTabManager,
                _keyboardManagerShortcut,
                this,
                _pluginFactory,
                _pluginFinder,
                _navigationManager,
                _monitorManager,
                _dispatcher, 
                _sendToHelper, 
                _clipManager,
                _bookmarkManager);
        }

        private MonitorWallTabEnvironment CreateMonitorWallTabEnvironment()
        {
            // The monitor-wall environment takes a smaller set of services, including the wall
            // manager and the remote and local monitor services.
            return new MonitorWallTabEnvironment(
                _shutdownManager,
                _messenger,
                _globalWindowManagerProvider.Value,
                _loginManager,
                _monitorWallManager,
                _layoutManager,
                _remoteMonitorService,
                _localMonitorService,
                _workspaceManager);
        }

        /// <summary>
        /// Static, and only non-null arguments are stored, under the keys "serTab", "tabDefinition"
        /// and "playbackState". For example, passing only a tab gives a context with the single
        /// entry "serTab". AddOrSetParam on a fresh context never hits a duplicate.
        /// </summary>
        public static ViewModelContext CreateViewModelContext(ISerTab serTab = null, TabDefinitionModel tabDefinition = null, ISerPlaybackState playbackState = null)
        {
            var viewModelContext = new ViewModelContext();

            if (serTab != null)
                viewModelContext.AddOrSetParam("serTab", serTab);

            if (tabDefinition != null)
                viewModelContext.AddOrSetParam("tabDefinition", tabDefinition);

            if (playbackState != null)
                viewModelContext.AddOrSetParam("playbackState", playbackState);

            return viewModelContext;
        }		

        public TabViewModel CreateTabViewModel(ISerTab serTab)
        {
            var viewModelContext = CreateViewModelContext(serTab: serTab);

            var investigationTabEnvironment = CreateInvestigationTabEnvironment();

            // The context carries only the tab, and the third constructor argument is null.
            return new TabViewModel(viewModelContext, investigationTabEnvironment, null);
        }

        public TabModeViewModel CreateTabModeViewModel(TabModeModel tabMode, TabViewModel parentTabViewModel)
        {
            // Checks run in order and the first match wins, so any subtype has to be tested before
            // its base type.
            if (tabMode is CollabTabModeModel)
            {
                return new CollabTabModeViewModel(_securityManager, _schedulerFactory, tabMode as CollabTabModeModel, parentTabViewModel);
            }

            if (tabMode is InvestigationTabModeModel)
            {
                return new InvestigationTabModeViewModel(_securityManager, _schedulerFactory, tabMode as InvestigationTabModeModel, parentTabViewModel);
            }

            if (tabMode is TrafficXpertTabModeModel)
            {
                return new TrafficXpertTabModeViewModel(_securityManager, _schedulerFactory, tabMode as TrafficXpertTabModeModel, parentTabViewModel);
            }

            if (tabMode is NormalTabModeModel)
            {
                return new NormalTabModeViewModel(_securityManager, _schedulerFactory, (NormalTabModeModel)tabMode, parentTabViewModel);
            }

            if (tabMode is AlarmSequenceTabModeModel)
            {
                // Each alarm-sequence mode gets its own sequencer built from the same model.
                var model = tabMode as AlarmSequenceTabModeModel;

                return new AlarmSequenceTabModeViewModel(
                    _securityManager,
                    _schedulerFactory,
                    model,
                    parentTabViewModel,
                    _customUiComponent,
                    new AlarmCellSequencer(model, _schedulerFactory),
                    _alertsManager);
            }

            if (tabMode is SequenceTabModeModel)
            {
                var model = tabMode as SequenceTabModeModel;

                return new SequenceTabModeViewModel(_securityManager, _schedulerFactory, model, parentTabViewModel, new CellSequencer(model, _schedulerFactory));
            }

            // Any other mode type, or a null tabMode (for which every type test is false), yields
            // null.
            return null;
        }

        public TabViewModel CreateTabViewModel(TabDefinitionModel tabDefinition, ISerPlaybackState playbackState)
        {
            // The context carries the definition and playback state, and either one is left out
            // when it is null.
            var viewModelContext = CreateViewModelContext(tabDefinition: tabDefinition, playbackState: playbackState);

            var investigationTabEnvironment = CreateInvestigationTabEnvironment();

            return new TabViewModel(viewModelContext, investigationTabEnvironment, null);
        }

        public TabDefinitionModel NewTabDefinitionModel(ISerTab serTab, ISerCellGridDefinition cellLayout, ISerUser user)
        {
            // The tab definition gets its services from this factory's fields, using the first
            // keyboard manager.
            return new TabDefinitionModel(serTab, cellLayout, user, _securityManager, _workspaceManager, _keyboardManagerShortcut, _loginManager);
        }

        public MonitorWallTabViewModel CreateMonitorWallTabViewModel(ISerTab serTab)
        {
            var viewModel = new MonitorWallTabViewModel(CreateMonitorWallTabEnvironment());

            // Without a tab, a new one typed as a monitor wall is created so a definition can
            // still be built.
            if (serTab == null)
            {
                serTab = new SerTab();
                serTab.TabType = global::Dranetia.Serenity.Interfaces.Custom.TabType.MonitorWall;
            }
            
            // No cell layout is passed, and the user comes from the security manager.
            viewModel.TabDefinition = NewTabDefinitionModel(
                serTab,
                null,
                _securityManager.SerUser);
            return viewModel;
        }

        public MonitorWallTabViewModel CreateMonitorWallTabViewModel(TabDefinitionModel tabDefinition)
        {
            // TabDefinition is assigned by the object initializer after the constructor has run.
            return new MonitorWallTabViewModel(CreateMonitorWallTabEnvironment())
            {
                TabDefinition = tabDefinition
            };
        }
        
        public LogsDownloadWindowViewModel CreateDownloadLogsDialogViewModel(LogToSupportHelper logToSupportHelper)
        {
            // A missing configuration model is treated as single-site.
            bool multiSiteConfigured = _loginManager.ConfigurationModel?.UseMultipleSites ?? false;
            var uiScheduler = _schedulerFactory.GetUIScheduler();

            return new LogsDownloadWindowViewModel(_globalWindowManagerProvider.Value, logToSupportHelper, _securityManager, multiSiteConfigured, uiScheduler);
        }

        public TrafficXpertTabViewModel CreateTrafficXpertTabViewModel(ISerTab serTab)
        {
            // Without a tab, a new one typed as TrafficXpert is created.
            if (serTab == null)
            {
                serTab = new SerTab();
                serTab.TabType = global::Dranetia.Serenity.Interfaces.Custom.TabType.TrafficXpert;
            }

            // The layout is looked up by turning the tab's CurrentLayoutId into a layout type
            // string.
            var layout = _layoutManager.GetLayout(EnumExtensions.ToLayoutTypeString(serTab.CurrentLayoutId));
            // Unlike the monitor-wall path, the user comes from the workspace manager's current
            // user.
            var tabDefinition = new TabDefinitionModel(
                serTab,
                layout,
                _workspaceManager.CurrentUser,
                _securityManager,
                _workspaceManager,
                _keyboardShortcutManager, 
                _loginManager);

            // Both overloads end in the definition-based overload, so the tab and definition paths
            // build alike.
            return CreateTrafficXpertTabViewModel(tabDefinition);
        }

        public TrafficXpertTabViewModel CreateTrafficXpertTabViewModel(TabDefinitionModel tabDefinition)
        {
            var viewModelContext = CreateViewModelContext(tabDefinition: tabDefinition);

            var investigationTabEnvironment = CreateInvestigationTabEnvironment();

            // The definition goes both into the context and straight into the constructor.
            return new TrafficXpertTabViewModel(viewModelContext, investigationTabEnvironment, tabDefinition);
        }
    }
}
