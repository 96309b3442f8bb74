/*
 * Keeps a shared, lock-guarded collection of bookmark models in step with a server repository. A
 * full reload pages server results into the collection, while bookmark events add, refresh or
 * remove single entries. Connection-changed messages pass through a subject and a two-second
 * throttle, so a burst of them causes one reload. Add, edit and delete go to the server first and
 * change the local collection only on success; a failed edit rolls back the fields it wrote. The
 * manager also resolves data sources and companion audio bookmarks, and builds thumbnails from
 * clips around the bookmark time.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Core;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Transport;
using Dranetia.Serenity.Utils;


namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class BookmarkManager : SeManagerBase, IBookmarkManager
    {
        /// <summary>
        /// Key looked up in an event's Properties dictionary to find the id of the bookmark the
        /// event refers to.
        /// </summary>
        private const string BOOKMARK_ID_EVENT_KEY = "bookmark_id";
        /// <summary>
        /// Width passed with every snapshot request when a thumbnail is built.
        /// </summary>
        private const int BOOKMARK_THUMBNAIL_WIDTH = 350;

        /// <summary>
        /// Quiet period for the throttle. For example, messages at 0 s, 1 s and 1.5 s produce a
        /// single reload at about 3.5 s, two seconds after the last one.
        /// </summary>
        private static readonly TimeSpan CONNECTION_CHANGED_RELOAD_DELAY = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Static counter shared by every instance. It is incremented each time
        /// GetBookmarkThumbnailAsync obtains a snapshot.
        /// </summary>
        private static int NUM_CREATED = 0;

        private readonly ISecurityManager _securityManager;
        private readonly IClipManager _clipManager;
        /// <summary>
        /// Backing store for Bookmarks. Every Add, RemoveAll and Clear in this class runs under its
        /// SynchronizeRoot, because page loads, event handlers and edits can touch it from
        /// different threads.
        /// </summary>
        private readonly SynchronizedObservableCollection<BookmarkModel> _bookmarks;
        /// <summary>
        /// Fed by ReceiveSystemConnectionChangedMessage. Its throttled subscription, made in the
        /// constructor, is what actually triggers reloads.
        /// </summary>
        private readonly ISubject<SystemConnectionChangedMessage> _connectionChangedObservable;
        /// <summary>
        /// Cached delete permission. Null means not yet known and is reported as false. It is reset
        /// at logoff and recomputed only while a non-temporary bookmark is loaded.
        /// </summary>
        private bool? _hasDeleteBookmarkPermission;
        private bool _isLoading;
        /// <summary>
        /// Holds the subscription of the load in progress. It starts as an empty disposable so
        /// CancelLoadingBookmarks can dispose it before any load has run.
        /// </summary>
        private IDisposable _loadingSubscription = Disposable.Empty;

        public BookmarkManager(ISecurityManager securityManager, IClipManager clipManager, IMessenger messenger)
            : base(securityManager, messenger)
        {
            _securityManager = securityManager;
            _clipManager = clipManager;
            _bookmarks = new SynchronizedObservableCollection<BookmarkModel>();
            _connectionChangedObservable = new Subject<SystemConnectionChangedMessage>();
            // Throttle emits on a scheduler thread, so OnConnectionsChanged, and with it the
            // reload, runs away from the messenger's thread.
            _connectionChangedObservable.Throttle(CONNECTION_CHANGED_RELOAD_DELAY).Subscribe(msg => { OnConnectionsChanged(); });

            // The handler only forwards each message into the subject; the throttling decides when
            // to reload.
            Messenger.Register<SystemConnectionChangedMessage>(this, ReceiveSystemConnectionChangedMessage);
        }

        private void OnConnectionsChanged()
        {
            LoadBookmarks();
        }

        public ObservableCollection<BookmarkModel> Bookmarks
        {
            get { return _bookmarks; }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            private set { Set(ref _isLoading, value); }
        }


        public string UserName
        {
            get { return _securityManager.SerUser?.Name; }
        }

        /// <summary>
        /// Replaces the whole collection with a fresh server load. Any running load is cancelled,
        /// the list is cleared, and each page is appended as it arrives. Completion clears
        /// IsLoading and sends BookmarksLoadedMessage; an error is only logged.
        /// </summary>
        public void LoadBookmarks()
        {
            lock (_bookmarks.SynchronizeRoot)
            {
                // Cancelling before the clear stops pages of an earlier refresh from being
                // appended to the new list.
                CancelLoadingBookmarks();
                IsLoading = true;
                Bookmarks.Clear();

                var refresh = Repository.Bookmarks.Refresh();
                _loadingSubscription = refresh.Observable.Subscribe(page =>
                {
                    // Page callbacks can arrive on another thread, so each page is added under the
                    // same lock the outer call used.
                    lock (_bookmarks.SynchronizeRoot)
                    {
                        foreach (var bm in page.Data.Select(MapSerBookmark))
                        {
                            Bookmarks.Add(bm);
                        }
                    }
                    
                }, e =>
                {
                    Log.WarnException(e);
                }, () =>
                {
                    IsLoading = false;
                    Messenger.Send(new BookmarksLoadedMessage());
                });
            }
            
        }

        public void CancelLoadingBookmarks()
        {
            _loadingSubscription.Dispose();
        }

        /// <summary>
        /// Drops the cached permission and this user's bookmarks before the base class handles the
        /// logoff. A failure while clearing is logged and does not stop the base call.
        /// </summary>
        protected override void OnUserLoggedOff(UserLogoffMessage msg)
        {
            _hasDeleteBookmarkPermission = null;

            try
            {
                lock (_bookmarks.SynchronizeRoot)
                {
                    CancelLoadingBookmarks();
                    Bookmarks.Clear();
                }
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }


            base.OnUserLoggedOff(msg);
        }

        public Task<bool> GetHasAddBookmarkPermissionAsync(bool useCache = false, string systemId = null)
        {
            return Repository.Bookmarks.HasAddBookmarkPermission(useCache, systemId);
        }

        /// <summary>
        /// Derives the answer from the loaded bookmarks, not from the server; useCache and systemId
        /// are not consulted. If any non-temporary bookmark is loaded, the result is true when at
        /// least one bookmark has CanDelete. Otherwise the last cached value is returned, or false.
        /// </summary>
        public Task<bool> GetHasDeleteBookmarkPermissionAsync(bool useCache, string systemId)
        {
            var videoBookmark = Bookmarks.Any(bm => !bm.IsTemporary);
            if (videoBookmark)
            {
                _hasDeleteBookmarkPermission = Bookmarks.Any(bm => bm.CanDelete);
            }
            return Task.FromResult(_hasDeleteBookmarkPermission ?? false);
        }

        public Task<bool> GetHasLockBookmarkPermissionAsync(bool useCache, string systemId)
        {
            return Repository.Bookmarks.HasLockBookmarkPermission(useCache, systemId);
        }

        

        /// <summary>
        /// Saves the bookmark on the server, then reads back bookmarks at the same system, data
        /// source and time to attach the server object to the model. The model is added to the
        /// collection only if a returned bookmark is not already listed.
        /// </summary>
        public async Task<SaveBookmarkResultType> SendAddBookmarkRequest(BookmarkModel bookmark)
        {
            DateTime? lockStart = null;
            DateTime? lockEnd = null;
            var bookmarkTime = bookmark.Time;

            // A lock range is sent only for a locked bookmark; otherwise both bounds go as null.
            if (bookmark.Lock?.IsLocked ?? false)
            {
                lockStart = bookmark.Lock.TimeRange?.Start;
                lockEnd = bookmark.Lock.TimeRange?.End;
            }
            var result = await Repository.Bookmarks.Add(bookmark.DataSourceId, bookmark.SystemId, bookmark.Name, bookmark.Description, bookmark.GroupId, bookmarkTime, lockStart, lockEnd);

            if (result == SaveBookmarkResultType.Success)
            {
                // Several bookmarks can share one time. The first returned one whose Id is not yet
                // in the collection is taken to be the new one.
                var serBookmarks = await Repository.Bookmarks.GetBookmarkAsync(bookmark.SystemId, bookmark.DataSourceId, bookmarkTime);
                if (serBookmarks.Count > 0)
                {
                    foreach (var serBookmark in serBookmarks)
                    {
                        lock (_bookmarks.SynchronizeRoot)
                        {
                            if (!Bookmarks.Any(b => b.Id == serBookmark.Id))
                            {
                                bookmark.SerBookmark = serBookmark;
                                Bookmarks.Add(bookmark);
                                break;
                            }
                        }
                    }

                    // When every returned bookmark is already listed, the model still gets the
                    // first server bookmark but is not added to the collection.
                    if (bookmark.SerBookmark == null)
                    {
                        bookmark.SerBookmark = serBookmarks.First();
                    }
                }
                else
                {
                    Log.Warn("Could not get newly added bookmark from the system.");
                }
            }

            return result;
        }

        /// <summary>
        /// The server delete runs first. Local entries are removed by case-insensitive Id only when
        /// it returns true. Any exception, including a model without SerBookmark, is logged and
        /// reported as false.
        /// </summary>
        public async Task<bool> DeleteBookmarkAsync(BookmarkModel bookmarkModel)
        {
            try
            {
                var result = await bookmarkModel.SerBookmark.DeleteAsync();
                if (result)
                {
                    lock (_bookmarks.SynchronizeRoot)
                    {
                        Bookmarks.RemoveAll(b => string.Equals(b.Id, bookmarkModel.Id, StringComparison.CurrentCultureIgnoreCase));
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                Log.Error("Could not delete bookmark", e);
            }
            return false;
        }

        /// <summary>
        /// Saves the lock first and stops if that fails, so name and description are never saved
        /// after a failed lock save. A model without a server bookmark yields InternalSystemError.
        /// </summary>
        public async Task<SaveBookmarkResultType> EditBookmarkAsync(BookmarkModel bookmarkModel)
        {
            var result = SaveBookmarkResultType.InternalSystemError;
            if (bookmarkModel?.SerBookmark == null)
            {
                return result;
            }

            var origName = bookmarkModel.SerBookmark.Name;
            var origDescription = bookmarkModel.SerBookmark.Description;
            var origTime = bookmarkModel.SerBookmark.Time;

            if (bookmarkModel.Lock?.IsDirty ?? false)
            {
                // Update the bookmark lock
                result = await EditBookmarkLockAsync(bookmarkModel);
                if (result != SaveBookmarkResultType.Success)
                {
                    return result;
                }

                if (!bookmarkModel.IsDirty)
                {
                    // Lock was the only thing that changed
                    UpdateCachedBookmark(bookmarkModel);
                    return result;
                }
            }

            // Update the bookmark name and description
            bookmarkModel.SerBookmark.Name = bookmarkModel.Name;
            bookmarkModel.SerBookmark.Description = bookmarkModel.Description;

            Log.Debug($"Saving {bookmarkModel.SerBookmark}...");
            // Name and description are written onto the server object before saving, which is why
            // they must be restored if the save fails.
            var saveResult = await bookmarkModel.SerBookmark.SaveAsync();
            if (saveResult)
            {
                UpdateCachedBookmark(bookmarkModel);
                return SaveBookmarkResultType.Success;
            }
            
            // Revert the changes
            bookmarkModel.SerBookmark.Name = origName;
            bookmarkModel.SerBookmark.Description = origDescription;
            // Any lock change saved earlier in this call stays on the server even though this part
            // failed.
            return SaveBookmarkResultType.InternalSystemError;
        }


        /// <summary>
        /// Updates the BookmarkModel in the main Bookmarks collection that is identified by <paramref name="bookmarkModel"/>. 
        /// This is used to reapply the model's properties after the bookmark is refreshed from the server due to
        /// unrelated events such as new bookmarks being added and bookmarks being deleted
        /// </summary>
        private bool UpdateCachedBookmark(BookmarkModel bookmarkModel)
        {
            // Matching uses ordinal comparison, unlike the case-insensitive removals. The lookup
            // takes no lock.
            var cachedBookmark = Bookmarks.FirstOrDefault(bm => string.Equals(bm.Id, bookmarkModel.SerBookmark.Id));
            if (cachedBookmark != null)
            {
                cachedBookmark.Name = bookmarkModel.Name;
                cachedBookmark.Description = bookmarkModel.Description;
                cachedBookmark.GroupId = bookmarkModel.GroupId;
                cachedBookmark.Lock = bookmarkModel.Lock;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pushes lock changes to the server lock object, but only when the enabled flag or the
        /// range actually differ. On a failed save the old field values are restored.
        /// </summary>
        private async Task<SaveBookmarkResultType> EditBookmarkLockAsync(BookmarkModel bookmarkModel)
        {
            // No lock, or no pending lock change, counts as success with nothing saved.
            if (bookmarkModel?.Lock == null || !bookmarkModel.Lock.IsDirty)
            {
                return SaveBookmarkResultType.Success;
            }

            var serLock = bookmarkModel.SerBookmark?.Lock;
            if (serLock == null)
            {
                Log.Warn("null SerBookmarkLock");
                return SaveBookmarkResultType.Failure;
            }

            var origEnabled = serLock.Enabled;
            var origStart = serLock.StartTime;
            var origEnd = serLock.EndTime;
            // Bounds are converted to the string format the server lock fields hold; a missing
            // bound becomes null.
            var start = bookmarkModel.Lock.TimeRange?.Start?.ToSerenityUTCString();
            var end = bookmarkModel.Lock.TimeRange?.End?.ToSerenityUTCString();

            // DateTime.Parse runs on the stored strings. A null or unparsable value throws here,
            // and this method does not catch it.
            if (bookmarkModel.IsLocked == origEnabled &&
                new DateTimeRangeNullable(DateTime.Parse(origStart), DateTime.Parse(origEnd)).Equals(bookmarkModel.Lock.TimeRange)
                )
            {
                return SaveBookmarkResultType.Success;
            }

            serLock.Enabled = bookmarkModel.Lock.IsLocked;
            // An empty bound leaves the server's current value in place. For example, a range with
            // no End keeps the old EndTime.
            if (!string.IsNullOrEmpty(start))
            {
                serLock.StartTime = start;
            }

            if (!string.IsNullOrEmpty(end))
            {
                serLock.EndTime = end;
            }

            // Restoring all three fields keeps the server object matching what the server still
            // holds.
            if (!await serLock.SaveAsync())
            {
                Log.Debug($"Failed to Edit {serLock}");
                serLock.Enabled = origEnabled;
                serLock.StartTime = origStart;
                serLock.EndTime = origEnd;
                return SaveBookmarkResultType.Failure;
            }

            return SaveBookmarkResultType.Success;
        }

        /// <summary>
        /// Brings the model's data source and audio bookmark up to date. Without forceRefresh, it
        /// returns early when the model holds a data source other than the embedded one and audio
        /// needs nothing: no audio, an audio bookmark already set, or an unlocked bookmark whose
        /// source already has audio. Errors are logged and swallowed.
        /// </summary>
        public async Task LoadDataSourceAsync(BookmarkModel bookmarkModel, bool forceRefresh = false)
        {
            try
            {
                if (!forceRefresh)
                {
                    if (bookmarkModel.SerDataSource != bookmarkModel.SerBookmark?.EmbeddedDataSource)
                    {
                        if (!bookmarkModel.HasAudio ||
                            bookmarkModel.AudioBookmark != null ||
                            (!bookmarkModel.IsLocked && bookmarkModel.SerDataSource.AudioDataSource != null))
                        {
                            // If we don't have audio missing in a locked bookmark then we don't need to fetch anything
                            return;
                        }
                    }
                }
                
                // forceRefresh is passed to the repository so a forced call can skip its cached
                // data source.
                var dataSource = await _securityManager.Repository.GetDataSourceAsync(bookmarkModel.DataSourceId, bookmarkModel.SystemId, forceRefresh);
                if (dataSource != null)
                {
                    if (dataSource.HasAudio)
                    {
                        // The audio data source is initialised only when it is missing or a
                        // refresh is forced.
                        if (forceRefresh || dataSource.AudioDataSource == null)
                        {
                            await dataSource.GetAudioDataSourceAsync(); // inits ISerAudioDataSource in ISerDataSource
                        }
                        
                    }

                    bookmarkModel.SerDataSource = dataSource;
                    
                    if (forceRefresh || bookmarkModel.AudioLockIsMissing)
                    {
                        // Picks the first audio bookmark in the collection with the same GroupId.
                        // It becomes null when there is none.
                        bookmarkModel.AudioBookmark = Bookmarks.FirstOrDefault(bm => bm.IsAudio && string.Equals(bookmarkModel.GroupId, bm.GroupId));
                    }

                    
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Deletes audio bookmarks in the same group as the video bookmark, excluding the video
        /// bookmark itself. With skipExistingAudioBookmark, the model's current AudioBookmark is
        /// spared and its reference kept. A null bookmark or empty GroupId returns true. The first
        /// failure returns false, and earlier deletions are not undone.
        /// </summary>
        public async Task<bool> DeleteAudioLocksAsync(BookmarkModel videoBookmark, bool skipExistingAudioBookmark = false)
        {
            if (videoBookmark == null || string.IsNullOrEmpty(videoBookmark.GroupId))
            {
                return true;
            }

            try
            {
                // ToList takes a snapshot, because DeleteBookmarkAsync removes entries from
                // Bookmarks while the loop runs.
                var audioBookmarks = Bookmarks.Where(bm => bm.IsAudio &&
                                                           string.Equals(bm.GroupId, videoBookmark.GroupId) && 
                                                           !string.Equals(bm.Id, videoBookmark.Id) &&
                                                           (!skipExistingAudioBookmark || !string.Equals(videoBookmark.AudioBookmark?.Id, bm.Id))
                                                           ).ToList();
                Log.Debug($"Found {audioBookmarks.Count} matching audio bookmarks");
                foreach (var audioLock in audioBookmarks)
                {
                    try
                    {
                        var deleted = await DeleteBookmarkAsync(audioLock);
                        if (!deleted)
                        {
                            Log.Warn($"Failed to delete audio lock \"{audioLock}\"");
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.DebugException(e);
                        return false;
                    }
                }

                // The model's audio link is cleared only when every group audio bookmark,
                // including the linked one, was deleted.
                if (!skipExistingAudioBookmark)
                {
                    videoBookmark.AudioBookmark = null;
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Falls back to the bookmark's embedded data source, and returns the cached thumbnail when
        /// no reload is needed. Otherwise it looks for clips from one minute before to one minute
        /// after the bookmark time T, that is T-1min to T+1min. The first clip that gives a
        /// snapshot at T wins. Errors are logged, and the method returns null.
        /// </summary>
        public async Task<BitmapSource> GetBookmarkThumbnailAsync(BookmarkModel bookmarkModel, ISerDataSource dataSource = null)
        {
            BitmapSource thumbnail = null;
            
            if (bookmarkModel == null)
            {
                return null;
            }

            if (dataSource == null)
            {
                dataSource = bookmarkModel.SerBookmark?.EmbeddedDataSource;
                if (dataSource == null)
                {
                    return null;
                }
            }

            if (!bookmarkModel.ThumbnailNeedsReload())
            {
                return bookmarkModel.Thumbnail;
            }
            
            var thumbnailTime = bookmarkModel.Time;
            
            try
            {
                bookmarkModel.IsLoadingThumbnail = true;
                if (dataSource != null)
                {
                    var fetchWindow = TimeSpan.FromMinutes(1);
                    var clips = await _clipManager.GetClipsAsync(dataSource,
                         thumbnailTime.Add(-fetchWindow),
                         thumbnailTime.Add( fetchWindow));

                    foreach (var clip in clips)
                    {
                        thumbnail = await clip.SerClip.GetSnapShotAsync(thumbnailTime, BOOKMARK_THUMBNAIL_WIDTH);
                        if (thumbnail != null)
                        {
                            ++NUM_CREATED;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            finally
            {
                if (thumbnail != null)
                {
                    // A frozen WPF bitmap can be read from threads other than the one that created
                    // it, so the result can be shown from the UI thread.
                    if (!thumbnail.IsFrozen && thumbnail.CanFreeze)
                    {
                        thumbnail.Freeze();
                    }
                    // The model is updated only on success, so a failed attempt keeps any earlier
                    // thumbnail.
                    bookmarkModel.Thumbnail = thumbnail;
                    bookmarkModel.ThumbnailTimestamp = thumbnailTime;
                }
                // Runs in finally, so the loading flag clears even after an exception.
                bookmarkModel.IsLoadingThumbnail = false;
            }

            return thumbnail;
        }

        /// <summary>
        /// Uses the embedded data source's ID when the bookmark's own DataSourceID is null or
        /// empty. It can still be null if neither is present.
        /// </summary>
        private BookmarkModel MapSerBookmark(ISerBookmark serBookmark)
        {
            var dataSourceId = serBookmark.DataSourceID;
            if (string.IsNullOrEmpty(dataSourceId))
            {
                dataSourceId = serBookmark.EmbeddedDataSource?.ID;
            }
            return new BookmarkModel(serBookmark, dataSourceId);
        }

        /// <summary>
        /// Dispatches a server event by Situation_Type. An event without the id key is logged, an
        /// empty id is ignored silently, and unlisted types do nothing.
        /// </summary>
        public async Task HandleBookmarkEventAsync(ISerEvent bookmarkEvent)
        {
            object bookmarkIdValue = null;
            if (bookmarkEvent == null || !bookmarkEvent.Properties.TryGetValue(BOOKMARK_ID_EVENT_KEY, out bookmarkIdValue))
            {
                Log.Warn($"Unable to update bookmark from event {bookmarkEvent}");
                return;
            }

            var bookmarkId = bookmarkIdValue?.ToString();
            if (string.IsNullOrWhiteSpace(bookmarkId))
            {
                return;
            }
            
            Log.Debug($"{bookmarkEvent.Situation_Type}: \"{bookmarkId}\"");

            switch (bookmarkEvent.Situation_Type)
            {
                // While originally coded up/assumed that lock* events would happen only when there is/was a lock on the bookmark, such
                // events are also happening whenever existing bookmarks are modified in any way, such as changing its name/description.
                // handling each individual "situation_type" event here should ensure all changes to bookmarks we care about are coming through
                // as expected.
                case "system/bookmark_added":
                    await AddOrUpdateBookmark(bookmarkId, bookmarkEvent);
                    break;
                case "system/bookmark_modified":
                case "system/bookmark_lock_enabled":
                case "system/bookmark_lock_modified":
                case "system/bookmark_lock_disabled":
                    await UpdateExistingBookmark(bookmarkId, bookmarkEvent);
                    break;
                case "system/bookmark_removed":
                    RemoveBookmark(bookmarkId);
                    break;
            }
        }

        /// <summary>
        /// Case-insensitive match, like DeleteBookmarkAsync, so the event id's casing does not
        /// matter.
        /// </summary>
        private void RemoveBookmark(string bookmarkId)
        {
            lock (_bookmarks.SynchronizeRoot)
            {
                Bookmarks.RemoveAll(b => string.Equals(b.Id, bookmarkId, StringComparison.CurrentCultureIgnoreCase));
            }
        }

        private async Task AddOrUpdateBookmark(string bookmarkId, ISerEvent bookmarkEvent)
        {
            if (string.IsNullOrWhiteSpace(bookmarkId))
            {
                return;
            }
            //delay fetching the bookmark just a bit. A bookmark event for bookmark added/etc might happen before the bookmark.
            //is put in its disk cache.
            await Task.Delay(1000);

            // The fetch runs outside the lock. The presence check and the add share one lock, so
            // two events cannot both add the same id.
            var bookmark = await Repository.Bookmarks.GetBookmarkAsync(bookmarkId, bookmarkEvent.SystemId);
            if (bookmark == null)
            {
                Log.Debug($"unable to retrieve bookmark with id {bookmarkId}");
                return;
            }

            BookmarkModel existingBookmark = null;
            lock (_bookmarks.SynchronizeRoot)
            {
                existingBookmark = Bookmarks.FirstOrDefault(b => b.Id == bookmarkId);
                if (existingBookmark == null)
                {
                    Bookmarks.Add(MapSerBookmark(bookmark));
                    return;
                }
            }

            Log.Debug($"Updating {existingBookmark} with {bookmark}");
            // An already listed bookmark only gets its server object replaced; it is not re-mapped
            // or moved.
            existingBookmark.SerBookmark = bookmark;
        }

        /// <summary>
        /// Like AddOrUpdateBookmark, including the one-second wait, but it never adds. An id that
        /// is not in the collection is ignored after the fetch.
        /// </summary>
        private async Task UpdateExistingBookmark(string bookmarkId, ISerEvent bookmarkEvent)
        {
            if (string.IsNullOrWhiteSpace(bookmarkId))
            {
                return;
            }

            await Task.Delay(1000);

            var bookmark = await Repository.Bookmarks.GetBookmarkAsync(bookmarkId, bookmarkEvent.SystemId);
            if (bookmark == null)
            {
                Log.Debug($"unable to retrieve bookmark with id {bookmarkId}");
                return;
            }

            BookmarkModel existingBookmark = null;
            lock (_bookmarks.SynchronizeRoot)
            {
                existingBookmark = Bookmarks.FirstOrDefault(bm => string.Equals(bm.Id, bookmarkId));
            }

            if (existingBookmark != null)
            {
                Log.Debug($"Updating {existingBookmark} with {bookmark}");
                existingBookmark.SerBookmark = bookmark;
            }
        }

        /// <summary>
        /// Only forwards the message; the reload is left to the throttled subscription.
        /// </summary>
        private void ReceiveSystemConnectionChangedMessage(SystemConnectionChangedMessage msg)
        {
            _connectionChangedObservable.OnNext(msg);
        }
    }
}
