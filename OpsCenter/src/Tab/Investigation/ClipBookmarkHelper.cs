/*
 * Adapts bookmark editing to the investigation tab's clip cells. When the add-bookmark popup is
 * requested, it picks a data source from the clip under the context menu, or else from the
 * selected video cell if that cell is in the current sync playback group. It then creates a
 * bookmark at the latest mouse time and shows it as a temporary bookmark on the matching cell.
 * Thumbnails for temporary bookmarks load against that cell's data source, and a click on a clip
 * timeline is hit-tested to find the nearby bookmark icon.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    public class ClipBookmarkHelper : EditBookmarkHelperBase
    {
        /// <summary>
        /// Same object given to the base as its view model, kept here with its concrete type for
        /// access to cells and playback managers.
        /// </summary>
        readonly InvestigationTabViewModel _tabViewModel;

        public ClipBookmarkHelper(IBookmarkManager bookmarkManager, InvestigationTabViewModel viewModel)
            : base(bookmarkManager, viewModel)
        {
            _tabViewModel = viewModel;

            // The permission check is started without being awaited, so the constructor returns
            // before permissions are known.
            SetHasBookmarkPermissionsAsync(null).RunAsync();
        }

        protected override async Task ExecuteShowAddBookmarkPopupCommand(System.Windows.Controls.ContextMenu contextMenu)
        {
            ISerDataSource dataSource = null;

            if (contextMenu != null)
            {
                var grid = contextMenu.PlacementTarget as System.Windows.Controls.Grid;
                if (grid != null)
                {
                    var clipModel = grid.DataContext as IClipModel;
                    if (clipModel != null)
                    {
                        dataSource = clipModel.SerDataSource;
                    }
                }
            }

            // Used when there is no context menu or no clip under it; the selected cell counts
            // only if it belongs to the current sync playback group.
            if (dataSource == null)
            {
                var currentVmCell = _tabViewModel.FindSelected() as VideoCellViewModelBase;
                if (currentVmCell != null
                    && _tabViewModel.CurrentSyncPlaybackManager != null
                    && _tabViewModel.CurrentSyncPlaybackManager.SyncPlaybackGroup.Contains(currentVmCell))
                {
                    dataSource = currentVmCell.DataSource;
                }
            }

            if (dataSource == null)
            {
                Log.Warn($"null DataSource");
                return;
            }

            var bookmark = await CreateNewBookmarkAsync(dataSource, _tabViewModel.GetLatestMouseTime());
            AddTemporaryBookmark(bookmark);
        }

        protected override void AddTemporaryBookmark(BookmarkModel bookmark)
        {
            // The bookmark goes only to the first video cell whose data source ID matches; if none
            // matches, the existing temporary bookmarks are left in place.
            var cvm = _tabViewModel.CellViewModels.OfType<VideoCellViewModelBase>().FirstOrDefault(c => string.Equals(c.DataSource?.ID, bookmark.DataSourceId));
            if (cvm == null)
            {
                return;
            }

            // Clearing every cell first keeps a single temporary bookmark visible across the whole
            // tab.
            RemoveTemporaryBookmarks();
            cvm.DataSourceViewModel.TemporaryBookmarks.Add(bookmark);
        }

        protected override void RemoveTemporaryBookmarks()
        {
            _tabViewModel.CellViewModels.OfType<VideoCellViewModelBase>().Select(vcvm => vcvm.DataSourceViewModel).ForEach(dsm =>
            {
                dsm.TemporaryBookmarks.Clear();
            });
        }

        protected override Task<BitmapSource> LoadThumbnailAsync()
        {
            ISerDataSource dataSource = null;

            // Only a temporary bookmark gets an explicit data source looked up from the cells;
            // otherwise null is passed to the manager.
            if (_viewModel.EditBookmark != null && _viewModel.EditBookmark.IsTemporary)
            {
                dataSource = _tabViewModel.CellViewModels.OfType<VideoCellViewModelBase>().Select(vcvm => vcvm.DataSource)
                        .FirstOrDefault(ds => ds?.ID == _viewModel.EditBookmark.DataSourceId);
            }

            return _bookmarkManager.GetBookmarkThumbnailAsync(_viewModel.EditBookmark, dataSource);
        }

        public BookmarkIcon GetBookmarkIconAtTime(IDataSourceViewModel dataSource, DateTime clickTime, MouseButtonEventArgs e)
        {
            BookmarkIcon icon = null;

            // The tolerance is one fiftieth of the clip duration on each side of the click. For
            // example, a 100-second clip gives 2 seconds either way, a 4-second window.
            var divisor = (dataSource.ClipRange.Duration.Ticks / 50);
            var dateRange = new DateTimeRange(clickTime.AddTicks(-divisor), clickTime.AddTicks(divisor));

            Log.Debug($"{dataSource.SerDataSource.Name}: clickTime={clickTime} range={dateRange}");

            // The first bookmark whose time falls in the window wins, as does a locked bookmark
            // whose lock range overlaps it.
            var bookmark = dataSource.Bookmarks.Cast<BookmarkModel>().ToList().FirstOrDefault(bm => dateRange.Contains(bm.Time) || (bm.IsLocked && bm.Lock.TimeRange.Intersects(dateRange)));
            if (bookmark == null)
            {
                return icon;
            }

            try
            {
                // Walks up from the click source to the enclosing ItemsControl and then to its
                // Grid. Any exception in this visual lookup is logged at debug level and null is
                // returned.
                var grid = (e.Source as FrameworkElement).FindVisualParent<System.Windows.Controls.ItemsControl>().FindVisualParent<System.Windows.Controls.Grid>(); //get the clip grid
                if (grid != null)
                {
                    var clipBookmarksItemsControl = grid.Children.OfType<System.Windows.Controls.ItemsControl>().FirstOrDefault(ic => ic.Name == "PART_ClipBookmarksItemsControl");
                    if (clipBookmarksItemsControl != null)
                    {
                        for (var i = 0; i < clipBookmarksItemsControl.Items.Count; i++)
                        {
                            var container = clipBookmarksItemsControl.ItemContainerGenerator.ContainerFromIndex(i) as System.Windows.Controls.ContentPresenter;
                            var bi = container.FindChild<BookmarkIcon>("bookmarkIcon");
                            // Icons are matched by bookmark Id through their view model, not by
                            // reference.
                            if (bookmark.Id == (bi?.DataContext as BookmarkIconViewModel)?.Bookmark.Id)
                            {
                                icon = bi;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            return icon;
        }
    }
}
