using System.Windows.Controls;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// The synchronized playback bar of a tab. The bookmark icons on its scrubber edit their bookmarks through it.
    /// </summary>
    public class SyncPlaybackBarViewModel : SyncPlaybackBarViewModelBase, IEditBookmarkView
    {
        private BookmarkModel _editBookmark;
        private readonly SyncPlaybackBarBookmarkHelper _bookmarkHelper;

        public SyncPlaybackBarViewModel(IBookmarkManager bookmarkManager)
        {
            _bookmarkHelper = new SyncPlaybackBarBookmarkHelper(bookmarkManager, this);
        }

        protected override Dranetia.Phoenix.UI.Playback.Managers.PlaybackManagerType PlaybackManagerType => Dranetia.Phoenix.UI.Playback.Managers.PlaybackManagerType.SYNC_PLAYBACK;

        public bool HasAddBookmarkPermission { get; set; }

        public bool HasLockBookmarkPermission { get; set; }

        public IAsyncCommand<ContextMenu> ShowAddBookmarkPopupCommand { get; set; }

        public IAsyncCommand SaveBookmarkCommand { get; set; }

        public IAsyncCommand DeleteBookmarkCommand { get; set; }

        public RelayCommand CancelBookmarkCommand { get; set; }

        public IAsyncCommand LoadThumbnailCommand { get; set; }

        public BookmarkModel EditBookmark
        {
            get => _editBookmark;
            set => Set(ref _editBookmark, value);
        }

        public bool EditBookmarkStaysOpen { get; set; }

        public override void Cleanup()
        {
            _bookmarkHelper.Dispose();
            base.Cleanup();
        }
    }
}
