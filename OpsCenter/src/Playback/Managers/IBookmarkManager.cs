/*
 * Contract for the bookmark service behind playback: an observable bookmark list with a loading
 * flag, add, delete and lock permission checks per system, and requests to add, edit and delete.
 * It also loads a bookmark's data source and thumbnail, removes audio locks, and applies incoming
 * bookmark events, raising property-change notifications.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Serenity.Interfaces;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public interface IBookmarkManager : INotifyPropertyChanged
    {
        ObservableCollection<BookmarkModel> Bookmarks { get; }
        bool IsLoading { get; }
        string UserName { get; }
        /// <summary>
        /// useCache defaults to false and systemId to null; the delete and lock checks below use
        /// the same defaults.
        /// </summary>
        Task<bool> GetHasAddBookmarkPermissionAsync(bool useCache = false, string systemId = null);
        Task<bool> GetHasDeleteBookmarkPermissionAsync(bool useCache = false, string systemId = null);
        Task<bool> GetHasLockBookmarkPermissionAsync(bool useCache = false, string systemId = null);
        Task<SaveBookmarkResultType> SendAddBookmarkRequest(BookmarkModel bookmark);
        Task<bool> DeleteBookmarkAsync(BookmarkModel bookmarkModel);
        Task<SaveBookmarkResultType> EditBookmarkAsync(BookmarkModel bookmarkModel);
        Task LoadDataSourceAsync(BookmarkModel bookmarkModel, bool forceRefresh = false);
        /// <summary>
        /// skipExistingAudioBookmark defaults to false.
        /// </summary>
        Task<bool> DeleteAudioLocksAsync(BookmarkModel videoBookmark, bool skipExistingAudioBookmark = false);
        Task<BitmapSource> GetBookmarkThumbnailAsync(BookmarkModel bookmarkModel, ISerDataSource dataSource = null);
        Task HandleBookmarkEventAsync(ISerEvent bookmarkEvent);
        void LoadBookmarks();
        void CancelLoadingBookmarks();
    }
}
