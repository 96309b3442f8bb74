/*
 * Swaps two cell view models between their layout positions. Execute first runs OnBeforeSwap,
 * which writes each cell's info into the other cell's slot in its tab's Cells list, or stops the
 * whole swap when either cell cannot be found. It then runs the subclass's Swap and finally
 * OnAfterSwap, which sends tab notifications, tells video cells their new layout and sends a
 * monitor-cell data source message for both cells. IntraTabCellSwap only exchanges the two
 * CellDefinitions. InterTabCellSwap also moves the container views between their parent Borders
 * and exchanges parent tabs and tab slots. It hides video overlays during the swap and may reload
 * video cells afterward.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Controls;
using System;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Swaps two cells.
    /// </summary>
    internal abstract class CellSwap
    {
        protected CellViewModelBase CellOne { get; }
        protected CellViewModelBase CellTwo { get; }

        /// <summary>
        /// Null cells throw ArgumentNullException, and a cell without a CellDefinition throws
        /// InvalidOperationException, so every later step can rely on both being present.
        /// </summary>
        protected CellSwap(CellViewModelBase cellOne, CellViewModelBase cellTwo)
        {
            if (cellOne == null)
                throw new ArgumentNullException(nameof(cellOne));
            if (cellTwo == null)
                throw new ArgumentNullException(nameof(cellTwo));
            if (cellOne.CellDefinition == null)
                throw new InvalidOperationException("No CellDefinition.");
            if (cellTwo.CellDefinition == null)
                throw new InvalidOperationException("No CellDefinition.");

            CellOne = cellOne;
            CellTwo = cellTwo;
        }

        protected abstract void Swap();

        /// <summary>
        /// Performs the cell swap
        /// </summary>
        public void Execute()
        {
            // Swap and OnAfterSwap run only when OnBeforeSwap returns true, so a cell that cannot
            // be located leaves the tab definitions and views unchanged.
            if (OnBeforeSwap())
            {
                Swap();
                OnAfterSwap();
            }
        }

        /// <summary>
        /// Pre-pass of swap processing.  Stores off the cell configuration current
        /// to do the swap.
        /// </summary>
        /// <returns>boolean telling whether or not the swap was possibly successful</returns>
        protected virtual bool OnBeforeSwap()
        {
            var tabOne = CellOne.ParentTabViewModel.TabDefinition.Tab;
            var tabTwo = CellTwo.ParentTabViewModel.TabDefinition.Tab;

            // LayoutIndexOfCell yields -1 when the cell's info is not in its tab's layout, which
            // the next check treats as a failure.
            var cellIndexOne = CellOne.ParentTabViewModel.LayoutIndexOfCell(CellOne.CellInfo);
            var cellIndexTwo = CellTwo.ParentTabViewModel.LayoutIndexOfCell(CellTwo.CellInfo);

            if (cellIndexOne == -1 || cellIndexTwo == -1)
            {
                Log.Warn("Failed to swap cells because one of the cells could not be located.");
                return false;
            }

            // The stored tab definitions are updated before Swap runs. In an intra-tab swap tabOne
            // and tabTwo are the same object, so if the cells sit at indexes 0 and 3, index 0 gets
            // CellTwo's info and index 3 gets CellOne's.
            tabOne.Cells[cellIndexOne] = CellTwo.CellInfo;
            tabTwo.Cells[cellIndexTwo] = CellOne.CellInfo;

            return true;

        }

        /// <summary>
        /// Does post-swap processing tasks. Updates the tabs.  Also tells video cell
        /// where it's been relocated to.
        /// </summary>
        protected virtual void OnAfterSwap()
        {
            // This runs after Swap, so for an inter-tab swap each cell's ParentTabViewModel is
            // already the other cell's former tab.
            CellOne.ParentTabViewModel.ProcessSendCollabTabNotification();
            CellTwo.ParentTabViewModel.ProcessSendCollabTabNotification();
            NotifyVideoCellThatLocationChanged(CellOne as VideoCellViewModelBase);
            NotifyVideoCellThatLocationChanged(CellTwo as VideoCellViewModelBase);
            UpdateMonitorCell(CellOne);
            UpdateMonitorCell(CellTwo);
        }

        /// <summary>
        /// Handles updating the monitor cell datasource if there is a monitor cell on the current tab
        /// </summary>
        /// <param name="cellViewModelBase">The swapped cell</param>
        private void UpdateMonitorCell(CellViewModelBase cellViewModelBase)
        {
            // CellDefinition.Index is zero-based. Adding 1 gives the one-based monitor index, so
            // Index 2 is sent as 3.
            var monitorCellIndex = (int)cellViewModelBase.CellDefinition?.Index + 1; //0 based - > 1 based
            Messenger.Default.Send(new Messages.UpdateMonitorCellDataSourceMessage(cellViewModelBase.ParentTabViewModel, cellViewModelBase.CellInfo.DataSourceID, monitorCellIndex));
        }

        /// <summary>
        /// Callers pass the result of an "as" cast, so non-video cells arrive as null and are
        /// skipped.
        /// </summary>
        private void NotifyVideoCellThatLocationChanged(VideoCellViewModelBase videoCell)
        {
            if (videoCell == null)
                return;

            // CurrentLayout is read after the swap, so a cell moved to another tab reports that
            // tab's layout.
            var newLayout = videoCell.ParentTabViewModel.CurrentLayout;
            videoCell.CellLocationChanged(newLayout);
        }
    }

    /// <summary>
    /// Swaps two cells in the same tab.
    /// </summary>
    internal class IntraTabCellSwap : CellSwap
    {
        public IntraTabCellSwap(CellViewModelBase cellOne, CellViewModelBase cellTwo) : base(cellOne, cellTwo) { }

        /// <summary>
        /// Only the definitions trade places. The view models stay on the same tab and keep their
        /// views.
        /// </summary>
        protected override void Swap()
        {
            var temp = CellOne.CellDefinition;
            CellOne.CellDefinition = CellTwo.CellDefinition;
            CellTwo.CellDefinition = temp;
        }
    }

    /// <summary>
    /// Swaps two cells in different tabs.
    /// </summary>
    internal class InterTabCellSwap : CellSwap
    {
        /// <summary>
        /// Computed once in the constructor from the original parent tabs, before Swap exchanges
        /// them.
        /// </summary>
        private readonly bool _tabVideoModesDiffer;

        public InterTabCellSwap(CellViewModelBase cellOne, CellViewModelBase cellTwo) : base(cellOne, cellTwo)
        {
            var stabOne = cellOne.ParentTabViewModel;
            var stabTwo = cellTwo.ParentTabViewModel;

            // Any one of these makes a reload necessary after the swap: differing VideoQuality,
            // either tab being an investigation tab, or either video cell's data source supporting
            // edge storage.
            _tabVideoModesDiffer = stabOne.VideoQuality != stabTwo.VideoQuality
                || stabOne is Tab.Investigation.InvestigationTabViewModel
                || stabTwo is Tab.Investigation.InvestigationTabViewModel
                || (cellOne as VideoCellViewModelBase)?.DataSource?.SupportsEdgeStorage == true
                || (cellTwo as VideoCellViewModelBase)?.DataSource?.SupportsEdgeStorage == true;
        }

        protected override bool OnBeforeSwap()
        {
            // Video preparation runs only after the base pass succeeds, so overlays are not hidden
            // for an aborted swap.
            if (base.OnBeforeSwap())
            {
                VideoCellOnBeforeSwap(CellOne as VideoCellViewModelBase);
                VideoCellOnBeforeSwap(CellTwo as VideoCellViewModelBase);
                return true;
            }
            return false;
        }

        protected override void OnAfterSwap()
        {
            base.OnAfterSwap();

            VideoCellOnAfterSwap(CellOne as VideoCellViewModelBase);
            VideoCellOnAfterSwap(CellTwo as VideoCellViewModelBase);
        }

        protected override void Swap()
        {
            //reset CellContainer's View-Model's relationships simultaneously
            var stepOneVm = CellOne.ParentDetail as System.Windows.FrameworkElement;
            // Each cell's ParentDetail is treated as a FrameworkElement, and the visual tree is
            // walked up to its enclosing CellContainerView.
            var stepTwoVm = CellTwo.ParentDetail as System.Windows.FrameworkElement;
            var containerOne = stepOneVm.FindVisualParent<CellContainerView>();
            var containerTwo = stepTwoVm.FindVisualParent<CellContainerView>();

            //changed cell's parent has to change to switch the two views
            var cellOneParent = containerOne.Parent as System.Windows.Controls.Border;
            // Each container's parent is expected to be a Border, whose single Child slot is what
            // gets exchanged below.
            var cellTwoParent = containerTwo.Parent as System.Windows.Controls.Border;

            //switch the cell's view models
            containerOne.DataContext = CellOne;
            // Each container's DataContext is pinned to its own cell before the move, so the view
            // travels together with its view model.
            containerTwo.DataContext = CellTwo;

            //switch the view's container relationship
            cellOneParent.RemoveChild(containerOne);
            // Both containers are detached before either is re-added, because a WPF element can
            // have only one parent at a time.
            cellTwoParent.RemoveChild(containerTwo);
            cellOneParent.Child = containerTwo;
            cellTwoParent.Child = containerOne;

            //set up the reference map between tabs
            var tabOne = CellOne.ParentTabViewModel;
            var tabTwo = CellTwo.ParentTabViewModel;
            // The old slots are read while ParentTabViewModel still points at the original tabs.
            // After the reassignment below they could no longer be found this way.
            var oldIndexInTabOne = tabOne.CellViewModels.IndexOf(CellOne);
            var oldIndexInTabTwo = tabTwo.CellViewModels.IndexOf(CellTwo);

            // The cells exchange their parent tabs and definitions, so each one takes over the
            // other's tab and position.
            CellOne.ParentTabViewModel = tabTwo;
            CellTwo.ParentTabViewModel = tabOne;
            var temp = CellOne.CellDefinition;
            CellOne.CellDefinition = CellTwo.CellDefinition;
            CellTwo.CellDefinition = temp;

            // CellTwo takes the index CellOne held in tabOne, and CellOne takes CellTwo's former
            // index in tabTwo.
            tabOne.ReplaceCellAtIndex(CellTwo, oldIndexInTabOne);
            tabTwo.ReplaceCellAtIndex(CellOne, oldIndexInTabTwo);
        }

        private void VideoCellOnBeforeSwap(VideoCellViewModelBase videoCell)
        {
            if (videoCell == null)
                return;

            ((OverlayPanel)videoCell.Element).IsHidden = true;

            // A cell in synchronized playback has the group's current state saved as its own
            // single playback state. It then leaves the group, and that state is restored onto the
            // cell. A cell not in sync playback only backs up its single playback state.
            if (videoCell.CellPlaybackHelper.HasSyncPlaybackTriggered())
            {
                var state = videoCell.SyncPlaybackManager.GetPlaybackState();
                videoCell.CellInfo.SinglePlaybackState = state;
                videoCell.SyncPlaybackManager.LeaveSyncPlaybackGroup(videoCell, true, true);

                // This keeps us in sync w any over-writes
                videoCell.RestoreSinglePlaybackState();
            }
            else
            {
                videoCell.BackupSinglePlaybackState();
            }
        }

        private void VideoCellOnAfterSwap(VideoCellViewModelBase videoCell)
        {
            if (videoCell == null)
                return;

            ((OverlayPanel)videoCell.Element).IsHidden = false;

            // The reload happens only when the tabs' video modes were found to differ when the
            // swap was created.
            if (_tabVideoModesDiffer)
            {
                // You cannot change the video mode on a cell that in on a live tab - only works for non-live tabs.
                Log.Debug($"Reloading \"{videoCell.Name}\" to reset video mode after swap");
                // The returned task is not awaited, so OnAfterSwap finishes before the reload
                // does.
                videoCell.ReloadCellContentAsync();
            }
        }
    }
}
