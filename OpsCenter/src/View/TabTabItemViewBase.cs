/*
 * A base view for a tab that can lift one cell out of its cell grid, show it alone in a separate
 * border, and later put it back. ShowHideMaximizedCell runs on the view's dispatcher and reads the
 * TabViewModel from DataContext. When CellMaximizedInfo is set, the cell's container moves from
 * its original border into the given border and the grid is hidden. When it is null, the stored
 * container returns to its border and the grid is shown again. _cellMaximizedInfo remembers what
 * to restore between the two calls, and MaximizedCellChanged changes which cell view model the
 * detached container shows.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.FullScreen;
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.View
{
    public class TabTabItemViewBase : SeViewBase
    {
        /// <summary>
        /// Non-null only while this view has a cell maximized; the restore branch depends on it to
        /// know where the container goes back.
        /// </summary>
        private CellMaximizedModel _cellMaximizedInfo;
        /// <summary>
        /// Kept so the changed-cell handler can reach the container that is currently hosted
        /// outside the grid.
        /// </summary>
        private Border _maximizedCellBorder;

        public TabTabItemViewBase()
        {
        }

        /// <summary>
        /// Hit-tests the TabCells items control at the mouse position and walks up from the hit
        /// visual to the first CellViewBase, stopping at TabCells. Returns null if nothing is hit
        /// or no cell lies under the mouse.
        /// </summary>
        private CellViewBase GetCurrentActiveCell()
        {
            var tabCells = this.FindChild<ItemsControl>("TabCells");
            var hitTestResult = VisualTreeHelper.HitTest(tabCells, Mouse.GetPosition(tabCells));
            if (hitTestResult == null)
            {
                return null;
            }

            var cellBase = hitTestResult.VisualHit.FindAncestor<DependencyObject>(
                parent => Equals(parent, tabCells),
                child => child is CellViewBase) as CellViewBase;

            if (cellBase == null)
            {
                return null;
            }

            return cellBase;
        }

        /// <summary>
        /// Shows the maximized cell of the tab on its own, or restores it to the tab cells.
        /// </summary>
        /// <param name="tabCells"></param>
        /// <param name="maximizedCellBorder"></param>
        protected void ShowHideMaximizedCell(ItemsControl tabCells, Border maximizedCellBorder)
        {
            // DispatchIfNeeded lets callers on any thread make this request, while the work
            // itself, which touches visuals, runs on the view's dispatcher.
            this.DispatchIfNeeded(() => ShowHideMaximizedCellInternal(tabCells, maximizedCellBorder));
        }

        private void ShowHideMaximizedCellInternal(ItemsControl tabCells, Border maximizedCellBorder)
        {
            // Stored before the DataContext check, so the changed-cell handler always sees the
            // most recent border.
            _maximizedCellBorder = maximizedCellBorder;
            TabViewModel tabViewModel = this.DataContext as TabViewModel;
            if (tabViewModel == null)
            {
                return;
            }

            if (tabViewModel.CellMaximizedInfo != null)
            {
                // Removing the handler before adding it keeps at most one subscription, even when
                // this branch runs repeatedly for the same tab.
                tabViewModel.MaximizedCellChanged -= ViewModel_MaximizedCellChanged;
                tabViewModel.MaximizedCellChanged += ViewModel_MaximizedCellChanged;

                var cellPresenter = tabCells.ItemContainerGenerator.ContainerFromItem(tabViewModel.CellMaximizedInfo.MaximizedCellViewModel) as ContentPresenter;
                CellContainerView maximizedCell = null;
                try
                {
                    maximizedCell = cellPresenter.FindVisualChildren<CellContainerView>().FirstOrDefault();
                    if (maximizedCell == null)
                    {
                        return;
                    }

                    // Pins the cell's view model locally, because after the move the inherited
                    // DataContext would come from the new border instead; the restore path unsets
                    // it again.
                    maximizedCell.DataContext = cellPresenter.Content;

                    tabViewModel.CellMaximizedInfo.OriginalParent = maximizedCell.Parent as Border;
                    tabViewModel.CellMaximizedInfo.CellContainer = maximizedCell;

                    // A WPF element can have only one parent, so the container must leave its
                    // border before it can become the child of maximizedCellBorder.
                    maximizedCell.Parent.RemoveChild(maximizedCell);

                    _cellMaximizedInfo = tabViewModel.CellMaximizedInfo;
                    // The grid's video and plugin sources are hidden before the single cell is
                    // shown on its own.
                    ChangeTabCellsVisibility(false, tabCells);
                    InsertBreathingRoomForUI();
                    maximizedCellBorder.Child = maximizedCell;
                }
                catch (Exception exception)
                {
                    // A failure during the move is logged at debug level and not rethrown.
                    Log.DebugException(exception);
                }

            }
            else
            {
                // Restores only if this view maximized a cell earlier; otherwise there is nothing
                // to undo.
                if (_cellMaximizedInfo != null)
                {
                    CellContainerView cellToRestore = _cellMaximizedInfo.CellContainer;
                    var originalParent = _cellMaximizedInfo.OriginalParent;

                    try
                    {
                        // The container is freed from the maximized border first, for the same
                        // single-parent rule, before it returns to its original border.
                        maximizedCellBorder.RemoveChild(maximizedCellBorder.Child);

                        originalParent.Child = cellToRestore;

                        // Need to give the UI some room to get everything hooked up, especially the images, to get the aspect ratios right, etc.
                        InsertBreathingRoomForUI();

                        // Clears the local DataContext set while maximized, so the cell inherits
                        // its view model from the grid again.
                        cellToRestore.SetValue(DataContextProperty, DependencyProperty.UnsetValue);

                        // Cleared before the grid is shown, so a repeat call with no maximized
                        // info does nothing.
                        _cellMaximizedInfo = null;

                        ChangeTabCellsVisibility(true, tabCells);
                    }
                    catch (Exception exception)
                    {
                        Log.DebugException(exception);
                    }
                }
            }
        }

        /// <summary>
        /// Invokes an empty action on this view's dispatcher at Background priority. Because
        /// Background ranks below layout and render, work already queued at those priorities gets
        /// its turn first.
        /// </summary>
        private void InsertBreathingRoomForUI()
        {
            DispatcherWrapper.Invoke(() =>
            {
            }, this.Dispatcher, DispatcherPriority.Background, true);
        }

        /// <summary>
        /// Acts only once a maximized border is known. It marks the new cell view model as
        /// activated, writes it into the stored maximized info, hands that info back to the tab
        /// view model, and then points the detached container at the new cell.
        /// </summary>
        private void ViewModel_MaximizedCellChanged(object sender, MaximizedCellChangedEventArgs e)
        {
            var cellviewmodel = e.MaximizedCellViewModel;

            if (_maximizedCellBorder != null)
            {
                cellviewmodel.IsMaximizedCellActivated = true;
                var tabviewmodel = this.DataContext as TabViewModel;
                if (tabviewmodel != null)
                {
                    _cellMaximizedInfo.MaximizedCellViewModel = cellviewmodel;
                    tabviewmodel.CellMaximizedInfo = _cellMaximizedInfo;
                }
                try
                {
                    (_maximizedCellBorder.Child as CellContainerView).DataContext = cellviewmodel;
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }
        }

        private void ChangeTabCellsVisibility(bool isVisible, ItemsControl tabCells)
        {
            // Both lists are collected before anything changes; each video and plugin cell then
            // switches its source visibility along with the grid.
            var videoCells = tabCells.FindVisualChildren<VideoCellViewBase>().ToList();

            var playbackControlCells = tabCells.FindVisualChildren<PluginCellView>().ToList();

            foreach (var videoCell in videoCells)
            {
                videoCell.ChangeVideoSourceVisibility(isVisible);
            }

            foreach (var playbackControlCell in playbackControlCells)
            {
                playbackControlCell.ChangeSourceVisibility(isVisible);
            }

            // Collapsed rather than Hidden, so the grid takes no layout space while it is not
            // shown.
            tabCells.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
