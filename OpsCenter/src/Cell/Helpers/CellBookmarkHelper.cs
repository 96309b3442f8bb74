/*
 * Decides when a video cell may open the add-bookmark popup, and builds the new bookmark at the
 * relevant playback time. GetCurrentTime supplies that time. It uses the right-clicked scrubber
 * time when a context menu raised the command, and otherwise the playback manager's position. The
 * execute path keeps the hover controls and scrubber on screen, then calls NewBookmarkModel.
 * NewBookmarkModel builds the bookmark through CreateNewBookmarkAsync. It then either sets it as
 * the cell's edit bookmark or puts it in the data source view model's temporary bookmark list. The
 * protected members override hooks of EditBookmarkHelperBase, which is given the same cell.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    public class CellBookmarkHelper : EditBookmarkHelperBase
    {
        /// <summary>
        /// Same object that is passed to the base constructor, held here as VideoCellViewModelBase
        /// so the cell's permission, playback and data source members can be reached.
        /// </summary>
        private readonly VideoCellViewModelBase _cell;

        public CellBookmarkHelper(IBookmarkManager bookmarkManager, VideoCellViewModelBase cell) : base(bookmarkManager, cell)
        {
            _cell = cell;
        }

        /// <summary>
        /// Requires add permission and a current playback manager. A recording source near live is
        /// then allowed unless stream errors disable bookmarks. Any other case is allowed only when
        /// a clip exists at that time for this cell's data source.
        /// </summary>
        protected override bool CanExecuteShowAddBookmarkPopupCommand(ContextMenu contextMenu)
        {
            if (!_cell.HasAddBookmarkPermission)
            {
                return false;
            }

            var currentPlaybackManager = _cell.GetCurrentPlaybackManager();

            if (currentPlaybackManager == null)
            {
                return false;
            }

            var currentTime = GetCurrentTime(contextMenu);

            // Because of short-circuiting, the clip lookup below is skipped whenever this
            // live-recording case applies.
            if (_cell.DataSource != null && _cell.DataSource.Recording && IsWithinLiveThreshold(currentTime) && !_cell.ShouldDisableBookmarkAndSnapshotOnStreamError)
            {
                return true;
            }

            return currentPlaybackManager.GetClipExistsAtPosition(currentTime, _cell.CellInfo.DataSourceID);
        }

        protected override async Task ExecuteShowAddBookmarkPopupCommand(ContextMenu contextMenu)
        {
            // Shows the hover controls, stops the leave and show timers, and restarts the
            // quiescence timer, so the controls stay up until a fresh idle period has passed.
            _cell.IsCellHoverControlsVisible = true;
            _cell.StopHideHoverControlsOnLeaveTimer();
            _cell.StopShowHoverControlsTimer();
            _cell.StopHideHoverControlsOnQuiescenceTimer();
            _cell.StartHideHoverControlsOnQuiescenceTimer();

            // Both checks are needed because either the manager or its scrubber may be absent;
            // StayExpanded keeps the scrubber open.
            if (_cell.PlaybackManager != null && _cell.PlaybackManager.ScrubberViewModel != null)
            {
                _cell.PlaybackManager.ScrubberViewModel.StayExpanded = true;
            }
            // The time is read again here the same way CanExecute read it, so the bookmark lands
            // at the time that was checked.
            await NewBookmarkModel(GetCurrentTime(contextMenu));
        }

        protected override bool CanExecuteSaveBookmarkCommand()
        {
            return CanSaveBookmarkHelper(_cell, _cell.EditBookmark);
        }

        /// <summary>
        /// Logs and creates nothing when either the data source or the playback manager is missing.
        /// </summary>
        private async Task NewBookmarkModel(DateTime currentTime)
        {
            var playbackManager = _cell.GetCurrentPlaybackManager();

            if (_cell.DataSource == null)
            {
                Log.Error("_cell.DataSource is null.");
                return;
            }

            if (playbackManager == null)
            {
                Log.Error("playbackManager is null.");
                return;
            }

            var bookmark = await CreateNewBookmarkAsync(_cell.DataSource, currentTime);

            // Under sync playback the bookmark becomes the cell's edit bookmark directly; every
            // other manager shows it as a temporary bookmark instead.
            if (playbackManager is SyncPlaybackManager)
            {
                _cell.EditBookmark = bookmark;
            }
            else
            {
                AddTemporaryBookmark(bookmark);
            }
        }

        protected override async Task<BookmarkModel> CreateNewBookmarkAsync(ISerDataSource dataSource, DateTime time)
        {
            // Time is stored in UTC. ToUniversalTime treats a DateTime of Unspecified kind as
            // local time. The lock permission is passed to the model.
            var bookmark = new BookmarkModel(dataSource, time.ToUniversalTime(), _cell.HasLockBookmarkPermission)
            {
                IsDeleting = false,
                IsEditing = true,
                EditErrorMessage = null
            };

            // Data source details are loaded into the bookmark before it is handed back.
            await _bookmarkManager.LoadDataSourceAsync(bookmark, false);

            return bookmark;
        }

        protected override void AddTemporaryBookmark(BookmarkModel bookmark)
        {
            // Clearing first keeps at most one temporary bookmark in the list.
            RemoveTemporaryBookmarks();

            _cell.DataSourceViewModel.TemporaryBookmarks.Add(bookmark);
        }

        protected override void RemoveTemporaryBookmarks()
        {
            _cell.DataSourceViewModel.TemporaryBookmarks.Clear();
        }

        /// <summary>
        /// Gets the current time during playback.  When a context menu is given, the time of the mouse right-click is used.
        /// </summary>
        /// <param name="contextMenu">The context menu the command was raised from, or null.</param>
        private DateTime GetCurrentTime(ContextMenu contextMenu)
        {
            // Without a playback manager the local current time is returned.
            var playbackManager = _cell.GetCurrentPlaybackManager();
            if (playbackManager == null)
            {
                Log.Warn("Null Playback Manager");
                return DateTime.Now;
            }

            var currentTime = playbackManager.Position;

            // The right-click time wins only when there is both a menu and a scrubber; a menu
            // without a scrubber falls back to Position.
            if (contextMenu != null && playbackManager.ScrubberViewModel != null)
            {
                currentTime = playbackManager.ScrubberViewModel.TimeOnMouseRightClickPosition;
            }

            return currentTime;
        }

        protected override Task<BitmapSource> LoadThumbnailAsync()
        {
            // _viewModel comes from the base class. The thumbnail is for its EditBookmark, read
            // against this cell's data source.
            return _bookmarkManager.GetBookmarkThumbnailAsync(_viewModel.EditBookmark, _cell.DataSource);
        }
    }
}
