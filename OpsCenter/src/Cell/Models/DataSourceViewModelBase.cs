/*
 * Shared base holding the clip and bookmark state of a playback data source. It keeps the current
 * ClipRange and a batched Clips collection that the subclass fills in RequestClipsAsync. It also
 * keeps a ListCollectionView over the bookmark manager's list, filtered to that range and to
 * HasDataSourceId. The range changes through SetClipRange, which may start an unawaited refresh,
 * or through GetClipsAsync, which awaits the fetch. Work on Clips and the bookmark view goes
 * through the shared IDispatcher.
 */
using GalaSoft.MvvmLight;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Linq;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    public abstract class DataSourceViewModelBase : SeViewModelBase
    {
        public DataSourceViewModelBase(IBookmarkManager bookmarkManager, IClipManager clipManager, IDispatcher dispatcher)
        {
            _clips = RangedBatchedObservableCollection<IClipModel>.Create(dispatcher);

            _bookmarkManager = bookmarkManager;
            _clipManager = clipManager;

            _temporaryBookmarks = SynchronizedObservableCollection<BookmarkModel>.Create(dispatcher);

            _dispatcher = dispatcher;

            // The view is built on the dispatcher, so Bookmarks can be null until this runs. A
            // null manager list gives an empty view.
            dispatcher.Dispatch(() =>
            {
                var source = (IList)_bookmarkManager.Bookmarks ?? new List<BookmarkModel>();
                _bookmarksView = new ListCollectionView(source);
                _bookmarksView.Filter = OnFilterBookmark;
            });
        }

        #region Clips
        /// <summary>
        /// Starts at DateTimeRange.MinValue. Fetching is skipped while either end equals
        /// DateTime.MinValue.
        /// </summary>
        private DateTimeRange _clipRange = DateTimeRange.MinValue;
        public DateTimeRange ClipRange
        {
            get
            {
                return _clipRange;
            }
            set
            {
                // Setting an equal range raises no notification.
                if (!_clipRange.Equals(value))
                {
                    _clipRange = value;
                    NotifyPropertyChanged(nameof(ClipRange));
                }
            }
        }

        private readonly RangedBatchedObservableCollection<IClipModel> _clips;
        public RangedBatchedObservableCollection<IClipModel> Clips
        {
            get
            {
                return _clips;
            }
        }

        public abstract Task<IReadOnlyCollection<IClipModel>> RequestClipsAsync();

        /// <summary>
        /// Awaits the subclass fetch, then refreshes bookmarks. Failures are logged rather than
        /// thrown, because SetClipRange starts this without awaiting it.
        /// </summary>
        private async Task TryUpdateRequestAsync()
        {
            if (ClipRange.Start == DateTime.MinValue ||
                ClipRange.End == DateTime.MinValue)
            {
                return;
            }

            try
            {
                await RequestClipsAsync();
                RefreshBookmarks();
            }
            catch (TaskCanceledException ex)
            {
                Log.DebugException("Task cancelled while requesting clips.", ex);
            }
            catch (Exception ex)
            {
                Log.Error("Problem updating.", ex);
            }
        }

        public async Task<IReadOnlyCollection<IClipModel>> GetClipsAsync(DateTime startTime, DateTime endTime, bool onlyIfDirty = true)
        {
            var clipRangeChanged = false;
            // Writes the field directly, then raises the same notification and refreshes bookmarks
            // so the filter uses the new range.
            if (!DateTime.Equals(_clipRange.Start, startTime) || !DateTime.Equals(_clipRange.End, endTime))
            {
                _clipRange = new DateTimeRange(startTime, endTime);
                NotifyPropertyChanged(nameof(ClipRange));
                clipRangeChanged = true;
                RefreshBookmarks();
            }

            // Example: the same range with onlyIfDirty true returns null without fetching, while
            // onlyIfDirty false refetches it.
            if (clipRangeChanged || !onlyIfDirty)
            {
                if (ClipRange.Start == DateTime.MinValue ||
                    ClipRange.End == DateTime.MinValue)
                {
                    return null;
                }

                await RequestClipsAsync();

                // Wraps the live Clips collection rather than the fetched list, so the result
                // reflects the subclass's filtering.
                return new ReadOnlyCollection<IClipModel>(Clips);
            }

            return null;
        }
        #endregion

        #region Bookmarks
        private ListCollectionView _bookmarksView;
        public ICollectionView Bookmarks
        {
            get
            {
                return _bookmarksView;
            }
        }

        private SynchronizedObservableCollection<BookmarkModel> _temporaryBookmarks;
        public ObservableCollection<BookmarkModel> TemporaryBookmarks
        {
            get
            {
                return _temporaryBookmarks;
            }
        }

        #endregion

        public override void Cleanup()
        {
            base.Cleanup();

            // Clearing the filter on the dispatcher detaches the view from this instance's
            // OnFilterBookmark.
            _dispatcher.Dispatch(() =>
            {
                if (_bookmarksView != null)
                {
                    _bookmarksView.Filter = null;
                }
            });
        }

        /// <summary>
        /// Refresh is dispatched, and any exception it throws is only logged.
        /// </summary>
        protected void RefreshBookmarks()
        {
            _dispatcher.Dispatch(() =>
            {
                try
                {
                    _bookmarksView?.Refresh();
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            });
        }

        /// <summary>
        /// Items that are not bookmarks pass. A bookmark needs a time inside the current range and
        /// a matching data source.
        /// </summary>
        protected virtual bool OnFilterBookmark(object item)
        {
            if (!(item is BookmarkModel bookmark))
            {
                return true;
            }

            if (!_clipRange.Contains(bookmark.Time))
            {
                return false;
            }

            if (!HasDataSourceId(bookmark.DataSourceId))
            {
                return false;
            }

            return true;
        }

        #region Player Controller Methods

        public void SetClipRange(DateTimeRange clipRange, bool updateClips = true)
        {
            Log.Debug($"{ClipRange} -> {clipRange}, {updateClips}");
            if (ClipRange != clipRange)
            {
                ClipRange = clipRange;

                // With updateClips false only the range moves; SyncDataSourceViewModel uses this
                // before awaiting each display's fetch itself.
                if (updateClips)
                {
                    // Runs without being awaited; its errors are logged inside
                    // TryUpdateRequestAsync.
                    TryUpdateRequestAsync().RunAsync();
                }
            }
        }
        #endregion

        private readonly IBookmarkManager _bookmarkManager;
        protected readonly IClipManager _clipManager;
        protected readonly IDispatcher _dispatcher;

        public abstract bool HasDataSourceId(string dataSourceId);
        public abstract Task<IClipModel> GetNextClipAsync(DateTime currentTime);
        public abstract Task<IClipModel> GetPreviousClipAsync(DateTime currentTime);
    }
}
