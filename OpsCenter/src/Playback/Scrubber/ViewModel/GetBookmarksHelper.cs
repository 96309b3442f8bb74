/*
 * Keeps the view model's Bookmarks dictionary in step with the bookmark manager's collection,
 * narrowed to the scrubber's current time range and data source. Setup wraps the manager's
 * Bookmarks in a ListCollectionView whose filter is OnFilter and subscribes to that view and to
 * the data source's TemporaryBookmarks. Range, visibility and data-source changes go through
 * RefreshBookmarks, which records the range bounds in fields that OnFilter reads and then
 * refreshes the view on the dispatcher. The view's CollectionChanged events are copied into
 * ViewModel.Bookmarks keyed by Id, followed by a delayed BookmarksCollectionChanged notification.
 * Setup and Cleanup are guarded by _setup, so repeating either call does nothing until the other
 * has run.
 */
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using System;
using System.Collections.Specialized;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Logging;
using System.Collections.Generic;
using System.Threading;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel
{
    /// <summary>
    /// Helper for getting bookmarks.
    /// </summary>
    public class GetBookmarksHelper : ScrubberViewModelUIHelper
    {
        /// <summary>
        /// Range, visibility and data-source refreshes are handed to this 500 ms delayer instead of
        /// running at once.
        /// </summary>
        private readonly ActionDelayer _requestBookmarksForCurrentRangeDelayer = new ActionDelayer(TimeSpan.FromMilliseconds(500), false, true);
        /// <summary>
        /// Every mirrored change ends with ViewModel.BookmarksCollectionChanged routed through this
        /// 1 s delayer.
        /// </summary>
        private readonly ActionDelayer _notifyCollectionChangedDelayer = new ActionDelayer(TimeSpan.FromMilliseconds(1000), true, true);

        private bool _setup;

        private readonly IBookmarkManager _bookmarkManager;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Range bounds read by OnFilter; they hold their default value until the first
        /// RequestBookmarksForCurrentRange call.
        /// </summary>
        private DateTime _currentStartRange;
        private DateTime _currentEndRange;

        /// <summary>
        /// Kept so Cleanup and DataSourceModelChanged can unsubscribe from the same instance they
        /// subscribed to.
        /// </summary>
        private Cell.Models.DataSourceViewModelBase _dataSourceViewModel;

        private ListCollectionView _bookmarksView;

        public GetBookmarksHelper(Scrubber.ViewModel.PlaybackScrubberV2ViewModel viewModel, IBookmarkManager bookmarkManager, IDispatcher dispatcher) : base(viewModel)
        {
            _dispatcher = dispatcher;
            _bookmarkManager = bookmarkManager;
        }

        public void Setup()
        {
            if (!_setup)
            {
                // The view and its handlers are created through the dispatcher, and Cleanup
                // removes them the same way.
                _dispatcher.Dispatch(() =>
                {
                    _bookmarksView = new ListCollectionView(_bookmarkManager.Bookmarks);
                    _bookmarksView.Filter = OnFilter;
                    ((System.Collections.Specialized.INotifyCollectionChanged)_bookmarksView).CollectionChanged += BookmarksView_CollectionChanged;
                });

                // A null data source leaves temporary bookmarks unwatched until
                // DataSourceModelChanged supplies one.
                _dataSourceViewModel = ViewModel.DataSourceViewModel;
                if (_dataSourceViewModel != null)
                {
                    _dataSourceViewModel.TemporaryBookmarks.CollectionChanged += TemporaryBookmarks_CollectionChanged;
                }

                _setup = true;
            }
        }

        public override void Cleanup()
        {
            if (_setup)
            {
                _requestBookmarksForCurrentRangeDelayer.Stop();
                _notifyCollectionChangedDelayer.Stop();

                if (_dataSourceViewModel != null)
                {
                    _dataSourceViewModel.TemporaryBookmarks.CollectionChanged -= TemporaryBookmarks_CollectionChanged;
                    _dataSourceViewModel = null;
                }

                _dispatcher.Dispatch(() =>
                {
                    if (_bookmarksView != null)
                    {
                        ((System.Collections.Specialized.INotifyCollectionChanged)_bookmarksView).CollectionChanged -= BookmarksView_CollectionChanged;
                        _bookmarksView.Filter = null;
                    }
                });

                _setup = false;
            }
        }

        /// <summary>
        /// Does nothing while the scrubber is hidden; IsVisibleChanged calls this again, so the
        /// refresh happens once it becomes visible.
        /// </summary>
        private void RefreshBookmarks(bool delay = true)
        {
            if (ViewModel.IsVisible)
            {
                if (delay)
                {
                    _requestBookmarksForCurrentRangeDelayer.Execute(() =>
                    {
                        RequestBookmarksForCurrentRange();
                    });
                }
                else
                {
                    RequestBookmarksForCurrentRange();
                }
            }
        }

        private void RequestBookmarksForCurrentRange()
        {
            try
            {
                // The fields must be set before the view refresh below, because OnFilter compares
                // every bookmark against them.
                _currentStartRange = ViewModel.StartRange;
                if (ViewModel.IsLiveAreaWithinViewPort)
                {
                    // With the live area in the viewport the range ends at the live time instead
                    // of EndRange.
                    _currentEndRange = ViewModel.LiveTime;
                }
                else
                {
                    _currentEndRange = ViewModel.EndRange;
                }

                _dispatcher.InvokeAsync(() =>
                {
                    try
                    {
                        // A ListCollectionView refresh re-runs OnFilter and raises a Reset, which
                        // BookmarksView_CollectionChanged handles by rebuilding
                        // ViewModel.Bookmarks.
                        _bookmarksView?.Refresh();
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        public void RangeChanged()
        {
            RefreshBookmarks();
        }

        /// <summary>
        /// Unsubscribes from the old data source before subscribing to the new one, then refreshes
        /// because OnFilter depends on the data source id.
        /// </summary>
        public void DataSourceModelChanged()
        {
            if (_dataSourceViewModel != null)
            {
                _dataSourceViewModel.TemporaryBookmarks.CollectionChanged -= TemporaryBookmarks_CollectionChanged;
            }

            _dataSourceViewModel = ViewModel.DataSourceViewModel;
            if (_dataSourceViewModel != null)
            {
                _dataSourceViewModel.TemporaryBookmarks.CollectionChanged += TemporaryBookmarks_CollectionChanged;
            }

            RefreshBookmarks();
        }

        public void IsVisibleChanged()
        {
            RefreshBookmarks();
        }

        private void TemporaryBookmarks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Temporary bookmark changes skip the delayer, though RefreshBookmarks still ignores
            // them while the scrubber is hidden.
            RefreshBookmarks(false);
        }

        private void BookmarksView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (BookmarkModel bookmarkModel in e.NewItems)
                    {
                        // When the Id is already present, the existing entry is overwritten with
                        // the new model.
                        if (!ViewModel.Bookmarks.TryAdd(bookmarkModel.Id, bookmarkModel))
                        {
                            Log.DebugFormat("failed to add bookmark with Id {0}", bookmarkModel.Id);
                            if (ViewModel.Bookmarks.ContainsKey(bookmarkModel.Id))
                            {
                                ViewModel.Bookmarks[bookmarkModel.Id] = bookmarkModel;
                            }
                        }
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (BookmarkModel bookmarkModel in e.OldItems)
                    {
                        if (!ViewModel.Bookmarks.TryRemove(bookmarkModel.Id, out _))
                        {
                            Log.DebugFormat("failed to remove bookmark with Id {0}", bookmarkModel.Id);
                        }
                    }

                    break;

                case NotifyCollectionChangedAction.Reset:
                    // A Reset rebuilds the dictionary from the view, which enumerates only the
                    // bookmarks that pass OnFilter.
                    ViewModel.Bookmarks.Clear();
                    foreach (BookmarkModel bookmarkModel in _bookmarksView)
                    {
                        if (!ViewModel.Bookmarks.TryAdd(bookmarkModel.Id, bookmarkModel))
                        {
                            Log.DebugFormat("failed to add bookmark with Id {0}", bookmarkModel.Id);
                        }
                    }

                    break;

                default:
                    // Move and Replace are only logged, yet the delayed notification below is
                    // still sent.
                    Log.WarnFormat("Unhandled case: {0}", e.Action);
                    break;
            }

            _notifyCollectionChangedDelayer.Execute(() =>
            {
                ViewModel.BookmarksCollectionChanged();
            });
        }

        /// <summary>
        /// Items that are not BookmarkModel pass. A bookmark outside the range passes only when it
        /// has a valid lock whose time range overlaps the range. Example: range 10:00–10:05,
        /// bookmark at 09:58 locked 09:55–10:01; the lock end 10:01 is not before 10:00 and its
        /// start is not after 10:05, so it is kept. Every bookmark must also belong to the current
        /// data source.
        /// </summary>
        private bool OnFilter(object item)
        {
            BookmarkModel bookmarkModel = item as BookmarkModel;
            if (bookmarkModel == null)
            {
                return true;
            }

            // Check the different time cases
            if (bookmarkModel.Time < _currentStartRange || bookmarkModel.Time > _currentEndRange)
            {
                bool lockOverlapsRange = bookmarkModel.IsLocked && bookmarkModel.Lock?.TimeRange?.IsValid == true &&
                    !(bookmarkModel.Lock.TimeRange.End < _currentStartRange || bookmarkModel.Lock.TimeRange.Start > _currentEndRange);
                if (!lockOverlapsRange)
                {
                    return false;
                }
            }

            // Check the data source Id
            if (ViewModel.DataSourceViewModel == null || !ViewModel.DataSourceViewModel.HasDataSourceId(bookmarkModel.DataSourceId))
            {
                return false;
            }

            return true;
        }
    }
}
