/*
 * Holds the state behind the bookmark hover content: the bookmark, the manager that loads its
 * data, and a thumbnail visibility flag. Construction starts loading the bookmark's data source
 * without waiting for it. The thumbnail is fetched later, when the hover view's Loaded handler
 * runs LoadThumbnailCommand.
 */
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.ViewModel;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    public class BookmarkHoverViewModel : SeViewModelBase
    {
        #region Private fields

        private readonly BookmarkModel _bookmark;
        private readonly IBookmarkManager _bookmarkManager;
        /// <summary>
        /// The thumbnail starts out visible.
        /// </summary>
        private bool _thumbnailVisible = true;

        #endregion

        #region Constructors

        public BookmarkHoverViewModel(BookmarkModel bookmark, IBookmarkManager bookmarkManager)
        {
            _bookmark = bookmark;
            _bookmarkManager = bookmarkManager;
            // The command wraps LoadThumbnailAsync so the view can await it with ExecuteAsync.
            LoadThumbnailCommand = new AsyncDelegateCommand(LoadThumbnailAsync);

            // initialize the bookmark's data source
            //
            _bookmarkManager.LoadDataSourceAsync(bookmark, false).RunAsync();
        }

        #endregion

        #region Public commands & properties

        public AsyncDelegateCommand LoadThumbnailCommand { get; }

        public BookmarkModel Bookmark => _bookmark;

        public bool IsThumbnailVisible
        {
            get { return _thumbnailVisible; }
            set
            {
                // The property change is raised only when the value actually differs.
                if (_thumbnailVisible != value)
                {
                    _thumbnailVisible = value;
                    NotifyPropertyChanged(nameof(IsThumbnailVisible));
                }
            }
        }

        #endregion

        #region Private helpers

        private async Task LoadThumbnailAsync()
        {
            // The fetched result is not stored here, so this method only starts the manager's
            // thumbnail work for the bookmark.
            await _bookmarkManager.GetBookmarkThumbnailAsync(Bookmark, null);
        }

        #endregion
    }
}
