using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// Edits, deletes and cancels the bookmarks whose icons the sync playback bar shows. New bookmarks are added from
    /// the cells, so the bar itself offers no add popup.
    /// </summary>
    public class SyncPlaybackBarBookmarkHelper : EditBookmarkHelperBase
    {
        private readonly SyncPlaybackBarViewModel _bar;

        public SyncPlaybackBarBookmarkHelper(IBookmarkManager bookmarkManager, SyncPlaybackBarViewModel bar)
            : base(bookmarkManager, bar)
        {
            _bar = bar;
        }

        protected override bool CanExecuteShowAddBookmarkPopupCommand(ContextMenu contextMenu) => false;

        protected override Task ExecuteShowAddBookmarkPopupCommand(ContextMenu contextMenu) => Task.CompletedTask;

        protected override void AddTemporaryBookmark(BookmarkModel bookmark)
        {
            var cell = _bar.CurrentTabViewModel?.CellViewModels.OfType<VideoCellViewModelBase>()
                .FirstOrDefault(c => string.Equals(c.DataSource?.ID, bookmark.DataSourceId));
            if (cell == null)
            {
                return;
            }

            RemoveTemporaryBookmarks();
            cell.DataSourceViewModel.TemporaryBookmarks.Add(bookmark);
        }

        protected override void RemoveTemporaryBookmarks()
        {
            _bar.CurrentTabViewModel?.CellViewModels.OfType<VideoCellViewModelBase>()
                .ForEach(c => c.DataSourceViewModel.TemporaryBookmarks.Clear());
        }
    }
}
