/*
 * Creates hover-panel view models for bookmarks and data sources and supplies each one with the
 * services this factory was constructed with, so callers pass only the model and display options.
 * Every call returns a new instance, and data source view models also get a new
 * LaunchAssociatedVideoHelper built from the workspace, window, tab layout and navigation
 * services.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.UI.Util.Workspace;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Holds only references to injected services and keeps no per-call state.
    /// </summary>
    public class HoverContentPanelViewModelFactory : IHoverContentPanelViewModelFactory
    {
        #region Fields

        private readonly IDispatcher _dispatcher;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ILoginManager _loginManager;
        private readonly ISecurityManager _securityManager;
        private readonly IDrareDorManager _drareDorManager;
        private readonly IBookmarkManager _bookmarkManager;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IMessenger _messenger;
        private readonly ILinkedPtzManager _linkedPtzManager;
        private readonly IWindowComponent _windowComponent;
        private readonly ITabLayoutManager _tabLayoutManager;
        private readonly INavigationManager _navigationManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Dependencies are stored as given without null checks, so a null service is passed on
        /// unchanged to the view models built from it.
        /// </summary>
        public HoverContentPanelViewModelFactory(
            IDispatcher dispatcher,
            IWorkspaceManager workspaceManager,
            ILoginManager loginManager,
            ISecurityManager securityManager,
            IDrareDorManager drareDorManager,
            IBookmarkManager bookmarkManager,
            ISchedulerFactory schedulerFactory,
            IMessenger messenger,
            ILinkedPtzManager linkedPtzManager,
            IWindowComponent windowComponent,
            ITabLayoutManager tabLayoutManager,
            INavigationManager navigationManager)
        {
            _dispatcher = dispatcher;
            _workspaceManager = workspaceManager;
            _loginManager = loginManager;
            _securityManager = securityManager;
            _drareDorManager = drareDorManager;
            _bookmarkManager = bookmarkManager;
            _schedulerFactory = schedulerFactory;
            _messenger = messenger;
            _linkedPtzManager = linkedPtzManager;
            _windowComponent = windowComponent;
            _tabLayoutManager = tabLayoutManager;
            _navigationManager = navigationManager;
        }

        #endregion

        #region IHoverContentPanelViewModelFactory Implementation

        /// <summary>
        /// The bookmark view model receives only the model and the bookmark manager.
        /// </summary>
        public BookmarkHoverViewModel NewBookmarkHoverViewModel(BookmarkModel bookmarkModel)
        {
            return new BookmarkHoverViewModel(bookmarkModel, _bookmarkManager);
        }

        /// <summary>
        /// By default data loads automatically and the thumbnail is shown; both flags are forwarded
        /// unchanged after the eight services and the helper.
        /// </summary>
        public DataSourceInfoViewModel NewDataSourceInfoViewModel(
            ISerDataSource serDataSource, bool autoLoadData = true, bool hideThumbnail = false)
        {
            return new DataSourceInfoViewModel(
                serDataSource, _workspaceManager, _loginManager, _dispatcher, _securityManager,
                _drareDorManager, _schedulerFactory, _messenger, _linkedPtzManager, NewLaunchAssociatedVideoHelper(), 
                autoLoadData, hideThumbnail);
        }

        /// <summary>
        /// A fresh helper is built for each data source view model, so no helper instance is shared
        /// between panels.
        /// </summary>
        private LaunchAssociatedVideoHelper NewLaunchAssociatedVideoHelper()
        {
            return new LaunchAssociatedVideoHelper(_workspaceManager, _windowComponent, _tabLayoutManager, _navigationManager);
        }
        #endregion
    }
}
