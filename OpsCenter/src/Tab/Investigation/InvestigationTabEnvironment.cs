/*
 * Bundles the services an investigation tab needs. Everything a cell layout tab environment takes
 * is passed straight to the base constructor, and the clip and bookmark managers are kept on top
 * as read-only properties.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Tab.CellLayoutTab;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// Extends the cell layout environment only by these two managers, which are set once in the
    /// constructor and never replaced.
    /// </summary>
    public class InvestigationTabEnvironment : CellLayoutTabEnvironment
    {
        /// <summary>
        /// Every parameter but the last two is forwarded to the base constructor in the same order.
        /// </summary>
        public InvestigationTabEnvironment(IShutdownManager shutdownManager, IMessenger messenger,
            IGlobalWindowManager globalWindowManager, ILoginManager loginManager, IWorkspaceManager workspaceManager,
            ITabLayoutManager layoutManager, IPlaybackManagerFactory playbackManagerFactory, ICellSwapManager cellSwapManager,
            ISavedViewManager savedViewManager, ITooltipManager tooltipManager, ISecurityManager securityManager,
            ICollabTabManager collabTabManager, IKeyboardShortcutManager keyboardShortcutManager, IViewModelFactory viewModelFactory,
            IPluginFactory pluginFactory, IPluginFinder pluginFinder, INavigationManager navigationManager,
            IMonitorManager monitorManager, IDispatcher dispatcher, ISendToHelper sendToHelper, IClipManager clipManager, IBookmarkManager bookmarkManager)
            : base(shutdownManager, messenger, globalWindowManager, loginManager, workspaceManager,
                layoutManager, playbackManagerFactory, cellSwapManager, savedViewManager, tooltipManager,
                securityManager, collabTabManager, keyboardShortcutManager, viewModelFactory, pluginFactory, pluginFinder, navigationManager, monitorManager, dispatcher, sendToHelper)
        {
            // Neither manager is checked here, so a null argument is stored as it is.
            ClipManager = clipManager;
            BookmarkManager = bookmarkManager;
        }

        public IClipManager ClipManager { get; }
        public IBookmarkManager BookmarkManager { get; }
    }
}
