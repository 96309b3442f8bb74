/*
 * Gathers the services a cell layout tab and its children need into one object, which is passed
 * into cell layouts as a single dependency. The constructor hands six services to the
 * TabEnvironment base and keeps the other fourteen here. Each is exposed through a get-only
 * property, so every holder of the same instance sees the same services for its whole life.
 */
using Dranetia.Phoenix.UI;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;

namespace Dranetia.Phoenix.UI.Tab.CellLayoutTab {
    //  ****The 'shared resource' & partial 'base class' for children of CellLayoutTabViewModel****
    // Dependancies and settings used by CellLayoutTabViewModel and its children.  Passed into cell layouts via environment facade
    public class CellLayoutTabEnvironment : TabEnvironment {
        /// <summary>
        /// The first six dependencies go to the TabEnvironment base. The rest are held here for the
        /// cell layout tab and its children.
        /// </summary>
        public CellLayoutTabEnvironment(IShutdownManager shutdownManager, 
            IMessenger messenger, 
            IGlobalWindowManager globalWindowManager, 
            ILoginManager loginManager, 
            IWorkspaceManager workspaceManager, 
            ITabLayoutManager layoutManager,  
            IPlaybackManagerFactory playbackManagerFactory,
            ICellSwapManager cellSwapManager, 
            ISavedViewManager savedViewManager, 
            ITooltipManager tooltipManager, 
            ISecurityManager securityManager, 
            ICollabTabManager collabTabManager,
            IKeyboardShortcutManager keyboardShortcutManager, 
            IViewModelFactory viewModelFactory, 
            IPluginFactory pluginFactory, 
            IPluginFinder pluginFinder,
            INavigationManager navigationManager, 
            IMonitorManager monitorManager, 
            IDispatcher dispatcher,
            ISendToHelper sendToHelper)
            : base(shutdownManager, messenger, globalWindowManager, loginManager, layoutManager, workspaceManager)
        {
            // The base call gets layoutManager before workspaceManager, the reverse of this
            // constructor's parameter order, so a change to either list must keep each argument
            // matched to the base's parameter of the same type. None of the fourteen values below
            // is checked, so a null argument is stored as given.
            PlaybackManagerFactory = playbackManagerFactory;
            CellSwapManager = cellSwapManager;
            SavedViewManager = savedViewManager;
            TooltipManager = tooltipManager;
            SecurityManager = securityManager;
            CollabTabManager = collabTabManager;
            KeyboardShortcutManager = keyboardShortcutManager;
            ViewModelFactory = viewModelFactory;
            PluginFactory = pluginFactory;
            PluginFinder = pluginFinder;
            NavigationManager = navigationManager;
            MonitorManager = monitorManager;
            Dispatcher = dispatcher;
            SendToHelper = sendToHelper;
        }

        /// <summary>
        /// These properties have no setter, so they can only be set in the constructor and never
        /// change after it.
        /// </summary>
        public IPlaybackManagerFactory PlaybackManagerFactory { get; }
        public ICellSwapManager CellSwapManager { get; }
		public ISavedViewManager SavedViewManager { get; }
        public ITooltipManager TooltipManager { get; }
        public ISecurityManager SecurityManager { get; }
        public ICollabTabManager CollabTabManager { get; }
        public IKeyboardShortcutManager KeyboardShortcutManager { get; }
        public IViewModelFactory ViewModelFactory { get; }
        public IPluginFactory PluginFactory { get; }
        public IPluginFinder PluginFinder { get; }
        public INavigationManager NavigationManager { get; }
        public IMonitorManager MonitorManager { get; }
        public IDispatcher Dispatcher { get; }
        /// <summary>
        /// Because no property can be replaced, swapping a service means building a new environment
        /// instance.
        /// </summary>
        public ISendToHelper SendToHelper { get; }
    }
}
