/*
 * Builds tab view models from 21 services injected once through the constructor.
 * CreateRetrimTabViewModel first asks the workspace manager for a new tab and marks it as an
 * investigation bounded by the export's retrim clip. It then passes that tab, the export view
 * model, the caller's dispatcher and most of the stored services to a new RetrimTabViewModel. The
 * static CreateViewModelContext wraps a saved tab in a ViewModelContext under the key "serTab" and
 * needs no factory instance.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab
{
    public class TabViewModelFactory
    {
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ITabLayoutManager _layoutManager;
        private readonly IPrimeDockManager _primeDockManager;
        private readonly IShutdownManager _shutdownManager;
        private readonly IPlaybackManagerFactory _playbackManagerFactory;
        private readonly ICellSwapManager _cellSwapManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IBookmarkManager _bookmarkManager;
        private readonly ISavedViewManager _savedViewManager;
        private readonly ITooltipManager _tooltipManager;
        private readonly ISecurityManager _securityManager;
        private readonly ICollabTabManager _collabTabManager;
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly IMessenger _messenger;
        private readonly ITabModeViewModelFactory _tabModeViewModelFactory;
        private readonly IPluginFactory _pluginFactory;
        private readonly INavigationManager _navigationManager;
        private readonly IMonitorManager _monitorManager;
        private readonly IClipManager _clipManager;
        private readonly ILoginManager _loginManager;
        private readonly ISendToHelper _sendToHelper;

        /// <summary>
        /// The constructor only assigns each service to its matching field and checks none of them
        /// for null.
        /// </summary>
        public TabViewModelFactory(IWorkspaceManager workspaceManager, ITabLayoutManager layoutManager,
            IPrimeDockManager primeDockManager, IShutdownManager shutdownManager,
            IPlaybackManagerFactory playbackManagerFactory, ICellSwapManager cellSwapManager,
            IGlobalWindowManager globalWindowManager, IBookmarkManager bookmarkManager,
            ISavedViewManager savedViewManager, ITooltipManager tooltipManager, ISecurityManager securityManager,
            ICollabTabManager collabTabManager, IKeyboardShortcutManager keyboardshortcutManager,
            IMessenger messenger, ITabModeViewModelFactory tabModeViewModelFactory, IPluginFactory pluginFactory,
            INavigationManager navigationManager, IMonitorManager monitorManager, IClipManager clipManager,
            ILoginManager loginManager, ISendToHelper sendToHelper)
        {
            _workspaceManager = workspaceManager;
            _layoutManager = layoutManager;
            _primeDockManager = primeDockManager;
            _shutdownManager = shutdownManager;
            _playbackManagerFactory = playbackManagerFactory;
            _cellSwapManager = cellSwapManager;
            _globalWindowManager = globalWindowManager;
            _bookmarkManager = bookmarkManager;
            _savedViewManager = savedViewManager;
            _tooltipManager = tooltipManager;
            _securityManager = securityManager;
            _collabTabManager = collabTabManager;
            _keyboardShortcutManager = keyboardshortcutManager;
            _messenger = messenger;
            _tabModeViewModelFactory = tabModeViewModelFactory;
            _pluginFactory = pluginFactory;
            _navigationManager = navigationManager;
            _monitorManager = monitorManager;
            _clipManager = clipManager;
            _loginManager = loginManager;
            _sendToHelper = sendToHelper;
        }

        public RetrimTabViewModel CreateRetrimTabViewModel(ExportViewModel exportViewModel, IDispatcher dispatcher)
        {
            // A fresh tab is created by the workspace manager from the layout manager's
            // OneUpLayout, and it becomes the tab the returned view model wraps.
            var retrimSerTab = _workspaceManager.CreateTab(_layoutManager.OneUpLayout);
            // The type and time range are set on the tab before the view model is constructed, so
            // the view model sees an investigation tab with its bounds already filled in.
            retrimSerTab.TabType = TabType.Investigation;
            retrimSerTab.InvestigationStartTime = exportViewModel.RetrimClip.SavedStart;
            // The current time starts equal to the start time; for example, a clip with saved
            // start S and saved end E gives start S, current S and end E.
            retrimSerTab.InvestigationCurrentTime = exportViewModel.RetrimClip.SavedStart;
            retrimSerTab.InvestigationEndTime = exportViewModel.RetrimClip.SavedEnd;

            // Apart from the new tab, the export view model and the dispatcher passed in by the
            // caller, every argument comes from a constructor field; the dock manager is the only
            // stored service not passed along.
            return new RetrimTabViewModel(_workspaceManager, _layoutManager,
                _shutdownManager, _playbackManagerFactory, _cellSwapManager,
                retrimSerTab, _globalWindowManager, exportViewModel, _bookmarkManager,
                _savedViewManager, _tooltipManager, _securityManager,
                _collabTabManager, _keyboardShortcutManager,
                _messenger, _tabModeViewModelFactory, _pluginFactory, _navigationManager,
                _monitorManager, dispatcher, _clipManager,
                _loginManager, _sendToHelper);
        }

        /// <summary>
        /// Create an osv model context using a saved ser tab
        /// </summary>
        public static ViewModelContext CreateViewModelContext(ISerTab tab)
        {
            //initialise viewmodel creation context
            var context = new ViewModelContext();

            //set the tab description
            context.AddOrSetParam("serTab", tab);

            // The saved tab is the context's only parameter, so code that reads this context must
            // look it up by the same "serTab" key.
            return context;
        }
    }
}
