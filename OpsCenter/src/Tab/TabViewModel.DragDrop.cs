/*
 * Manages the cells of a tab. Cells can be swapped in place while selection, maximized state and
 * the saved tab definition stay in step. The sync playback bar and the MJPEG warning follow the
 * sync group, dropped data sources are spread over cells in row-then-column order, and arrow keys
 * drive PTZ cameras. A drop flows from HandleSourceListDrop through PopAndLoadDataSourceRange to
 * PopAndLoadDataSource, all drawing from one shared list of remaining sources; by default what is
 * left over is opened through OpenItems. Several user actions finish with
 * ProcessSendCollabTabNotification so other participants see the change.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Messages;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Paging;

// ReSharper disable once CheckNamespace
namespace Dranetia.Phoenix.UI.Tab
{
    public partial class TabViewModel : TabViewModelBase, IDropTarget, ICellParentTabViewModel, ICustomTabControlViewModel
    {
        /// <summary>
        /// Stops navigation, but only when a cell is selected and that cell allows navigation;
        /// otherwise the call does nothing.
        /// </summary>
        public void NavigateStop()
        {
            var selected = FindSelected();

            if (selected == null)
            {
                return;
            }

            if (selected.AllowNavigation())
            {
                _navigationManager.NavigateStop();
            }
        }


        #region CellViewModels manipulation

        /// <summary>
        /// Closes a cell by swapping it for a fresh EmptyCellViewModel at the same position. Throws
        /// if the cell is null or not in this tab. Afterwards the collaboration notification is
        /// sent.
        /// </summary>
        public virtual async Task CloseCell(CellViewModelBase closingViewModel)
        {
            if (closingViewModel == null)
            {
                throw new ArgumentNullException("closingViewModel");
            }

            if (CellViewModels.IndexOf(closingViewModel) == -1)
            {
                throw new InvalidOperationException(string.Format("Cannot close cell that is not part of this tab [{0}].", TabDefinition.Name));
            }

            // The layout slot comes from the cell definition's Index, not from the cell's position
            // in CellViewModels, so the empty cell reuses the same layout cell definition.
            int index = (int)closingViewModel.CellDefinition.Index;

            ViewModelContext vmContext = new ViewModelContext(new Dictionary<string, object>
            {
                {CellViewModelBase.CellDefinitionKey, CurrentLayout.Cells[index]},
                {CellViewModelBase.CellInfoKey, WorkspaceManager.CreateCell()},
            });

            // Read before ReplaceCell runs, because the replacement unloads and cleans up the
            // closing cell.
            bool selectNewCell = closingViewModel.IsSelected;

            EmptyCellViewModel emptyViewModel = ViewModelLocator.LocateViewModel<EmptyCellViewModel>(vmContext);
            await ReplaceCell(closingViewModel, emptyViewModel);
            // Selection moves to the empty cell only if the closed cell was selected. The message
            // lets other listeners follow the new selection by its cell id.
            if (selectNewCell)
            {
                closingViewModel.IsSelected = false;
                emptyViewModel.IsSelected = true;
                Messenger.Send(new RequestCellSelectedMessage(emptyViewModel.CellInfo.Id));
            }

            ProcessSendCollabTabNotification();
        }


        /// <summary>
        /// Swaps one cell view model for another at the same collection index. The order matters:
        /// selection is recorded first, the old cell leaves maximized mode, is unloaded and cleaned
        /// up, the new cell is inserted and written into the tab definition, and only then is its
        /// content loaded and selection restored.
        /// </summary>
        protected virtual async Task ReplaceCell(CellViewModelBase closingViewModel, CellViewModelBase replacementCell)
        {
            if (closingViewModel == null)
            {
                throw new ArgumentNullException("closingViewModel");
            }

            if (replacementCell == null)
            {
                throw new ArgumentNullException("replacementCell");
            }

            int collectionIndex = CellViewModels.IndexOf(closingViewModel);
            if (collectionIndex == -1)
            {
                throw new InvalidOperationException("Cannot close cell that is not part of this tab.");
            }

            // A cell already in the tab would appear twice after insertion, so moving cells within
            // a tab must be done by swapping.
            if (CellViewModels.IndexOf(replacementCell) != -1)
            {
                throw new InvalidOperationException("Replacement cannot already be part of tab. Swap cells instead.");
            }

            //Prepare to reselect cell if it is selected.
            bool reselectCell = false;
            // Reselection only applies when the navigation manager's selected cell belongs to this
            // tab and sits at the replaced index; a negative CellIndex never matches.
            SelectedCellModel selectedCell = _navigationManager.SelectedCell;
            if (selectedCell != null && selectedCell.TabViewModel == this)
            {
                reselectCell = selectedCell.CellIndex >= 0 && collectionIndex == selectedCell.CellIndex;
            }

            // The maximized view is exited before removal so the view is not left showing a cell
            // that is no longer in the tab.
            if (closingViewModel.IsMaximizedCellActivated)
            {
                closingViewModel.ExitMaximizedCellCommand.Execute(null);
            }

            // The replacement remembers which data source the old cell showed; with no CellInfo
            // this becomes null.
            replacementCell.CellInfo.PreviousDataSourceID = closingViewModel.CellInfo?.DataSourceID;
            await closingViewModel.UnloadCellContentAsync(true);
            closingViewModel.Cleanup();
            // Removing and then inserting at the same index keeps the new cell in the old cell's
            // position; AddCellViewModel also links it to this tab.
            RemoveCellViewModelAt(collectionIndex);
            AddCellViewModel(replacementCell, collectionIndex);
            // The tab definition is updated so the saved tab matches the visible cells. If the
            // definition has fewer cells than the index, only a warning is logged and the
            // collection and definition differ.
            if (collectionIndex < TabDefinition.Tab.Cells.Count)
            {
                // ReSharper disable once PossibleNullReferenceException
                TabDefinition.Tab.Cells[collectionIndex] = replacementCell.CellInfo;
            }
            else
            {
                Log.Warn("Tab Definition has less cells than current index");
            }

            await replacementCell.LoadCellContentAsync();

            // Cells that take part in shutdown are told they are ready, now that they are unloaded
            // and out of the tab.
            if (closingViewModel is ICanShutdown)
            {
                ((ICanShutdown)closingViewModel).RaiseReadyForShutdown();
            }

            if (reselectCell)
            {
                _navigationManager.SelectCell((uint)collectionIndex, this, false);
            }
        }

        /// <summary>
        /// Overwrites the slot in place with no checks, without unloading the old cell, setting
        /// ParentTabViewModel or updating the tab definition as ReplaceCell does.
        /// </summary>
        public void ReplaceCellAtIndex(CellViewModelBase replacementCell, int index)
        {
            CellViewModelsInternal[index] = replacementCell;
        }

        /// <summary>
        /// An index of -1 appends; any other value inserts and shifts later cells up by one. Either
        /// way the cell's ParentTabViewModel is set to this tab.
        /// </summary>
        protected virtual void AddCellViewModel(CellViewModelBase cellViewModel, int index = -1)
        {
            if (-1 == index)
            {
                CellViewModelsInternal.Add(cellViewModel);
            }
            else
            {
                CellViewModelsInternal.Insert(index, cellViewModel);
            }

            cellViewModel.ParentTabViewModel = this;
        }

        protected virtual void RemoveCellViewModelAt(int index, bool backupSyncPlaybackState = true)
        {
            CellViewModelsInternal.RemoveAt(index);
        }

        protected virtual void ClearCellViewModels()
        {
            CellViewModelsInternal.Clear();
        }
        #endregion

        #region SyncPlaybackManager
        public ISyncPlaybackManager CurrentSyncPlaybackManager { get; }

        /// <summary>
        /// Gets the sync playback manager for this tab, keyed by the tab's id. It subscribes so
        /// that each executed sync command updates the stored sync state.
        /// </summary>
        protected virtual ISyncPlaybackManager CreateSyncPlaybackManagerInstance()
        {
            var tabId = TabViewModelId.ToString();
            var syncPlaybackManager = PlaybackManagerFactory.Get(tabId, PlaybackManagerType.SYNC_PLAYBACK);
            syncPlaybackManager.SyncPlaybackCommandExecuted += SyncPlaybackManager_SyncPlaybackCommandExecuted;
            return syncPlaybackManager;
        }

        /// <summary>
        /// Copies the latest sync playback state into the tab definition. Events that arrive while
        /// the tab is constructing, unloading, not finished loading or without a definition are
        /// ignored, so passing states are not stored.
        /// </summary>
        private void SyncPlaybackManager_SyncPlaybackCommandExecuted(object sender, Dranetia.Phoenix.Common.Events.EventArgs<ISerPlaybackState> args)
        {
            if (TabDefinition == null || !IsFinishedLoading || _isConstructing || _isUnloading) return;

            ISerPlaybackState playbackState = args.Parameter;
            TabDefinition.CurrentSyncPlaybackState = playbackState;
        }

        /// <summary>
        /// Runs before the layout changes. If sync mode is on and at least one video cell has
        /// triggered sync playback, the sync state is backed up. Then any maximized cell is
        /// restored, since the maximized view belongs to the old layout.
        /// </summary>
        private void PreCurrentLayoutChanged()
        {
            if (CurrentSyncPlaybackManager?.IsSyncModeEnabled ?? false)
            {
                if (CellViewModels.OfType<VideoCellViewModelBase>().Count(t => t.CellPlaybackHelper.HasSyncPlaybackTriggered()) > 0)
                {
                    if (CurrentSyncPlaybackManager != null)
                    {
                        CurrentSyncPlaybackManager.BackupSyncPlaybackState(true);
                    }
                }
            }

            // if we are changing the layout, make sure no maximized cell is active
            if (CheckIsMaximizedCellActivated())
            {
                GetMaximizedCellViewModel().MaximizeCellCommand.Execute(null);
            }
        }

        /// <summary>
        /// Shows the sync playback bar only when sync mode is on and at least one video cell of
        /// this tab is in the sync group. A cell counts as a member when both its CellInfo and its
        /// CellDefinition compare equal with == to a group entry.
        /// </summary>
        private void AdjustSyncPlaybackBarVisibility()
        {
            if (CurrentSyncPlaybackManager != null && CurrentSyncPlaybackManager.IsSyncModeEnabled)
            {
                bool hasSyncCell = false;
                foreach (var viewModel in CellViewModels)
                {
                    var vmodel = viewModel as VideoCellViewModelBase;
                    if (vmodel != null)
                    {
                        foreach (var v in CurrentSyncPlaybackManager.SyncPlaybackGroup)
                        {
                            var sv = v as VideoCellViewModelBase;
                            if (sv != null)
                            {
                                if (sv.CellInfo == vmodel.CellInfo && sv.CellDefinition == vmodel.CellDefinition)
                                {
                                    hasSyncCell = true;
                                    break;
                                }
                            }
                        }
                    }

                    // The outer loop stops at the first match; the inner break only leaves the
                    // group scan.
                    if (hasSyncCell)
                    {
                        break;
                    }
                }

                if (!hasSyncCell)
                {
                    CurrentSyncPlaybackManager.IsSyncPlaybackBarHidden = true;
                }
                else
                {
                    CurrentSyncPlaybackManager.IsSyncPlaybackBarHidden = false;
                }
            }
            else
            {
                CurrentSyncPlaybackManager.IsSyncPlaybackBarHidden = true;
            }
        }

        /// <summary>
        /// The bar visibility and the MJPEG warning both depend on group membership, so both are
        /// refreshed on every group change.
        /// </summary>
        protected virtual void CurrentSyncPlaybackManager_SyncPlaybackGroupChanged(IReadOnlyList<ICanDoPlayback> syncPlaybackGroup)
        {
            AdjustSyncPlaybackBarVisibility();
            CheckStreamProtocolsInSyncGroup();
        }
        /// <summary>
        /// Warns when MJPEG cells are in the sync group. For example, 2 MJPEG cameras in a group of
        /// 5 format the tooltip with 2 and 5. With no MJPEG members, or with sync mode off, the
        /// notification is hidden.
        /// </summary>
        private void CheckStreamProtocolsInSyncGroup()
        {
            if (CurrentSyncPlaybackManager != null && CurrentSyncPlaybackManager.IsSyncModeEnabled)
            {
                var cameraNames = new List<string>();
                // Only video cells with a data interface whose protocol is MJPEG are checked;
                // membership uses the same CellInfo and CellDefinition match as the bar
                // visibility.
                var cells = CellViewModels.OfType<VideoCellViewModelBase>().Where(v => v.DataInterface != null && v.DataInterface.Protocol == StreamProtocol.MJPEG);
                foreach (var videoCellViewModel in cells)
                {
                    if (CurrentSyncPlaybackManager.SyncPlaybackGroup.OfType<VideoCellViewModelBase>().Where(t => t.CellInfo == videoCellViewModel.CellInfo && t.CellDefinition == videoCellViewModel.CellDefinition).Any())
                    {
                        cameraNames.Add(videoCellViewModel.DataSource.Name);
                    }
                }

                if (!cameraNames.Any())
                {
                    CurrentSyncPlaybackManager.HideNotification();
                }
                else
                {
                    var notificationText = string.Format(Dranetia.Phoenix.Common.Resources.PhoenixStrings.MJPEGSource_SyncPlaybackMayNotBeAccurateTooltip, cameraNames.Count(), CurrentSyncPlaybackManager.SyncPlaybackGroup.Count());
                    CurrentSyncPlaybackManager.DisplayNotification(string.Empty, notificationText);
                }
            }
            else
            {
                CurrentSyncPlaybackManager.HideNotification();
            }
        }

        /// <summary>
        /// Saves a snapshot from the selected cell; nothing happens when the selection is missing
        /// or is not a video cell.
        /// </summary>
        public void ExecuteSnapshot()
        {
            var selectedViewModel = FindSelected();
            if(selectedViewModel != null && selectedViewModel is VideoCellViewModelBase)
            {
                var viewModel = (VideoCellViewModelBase)selectedViewModel;
                viewModel?.SnapshotViewModel.SaveSnapShotCommand();
            }
        }

        /// <summary>
        /// Toggles the bookmark editing view on the selected video cell; other cell types are
        /// ignored.
        /// </summary>
        public void ExecuteAddBookmark()
        {
            var selectedViewModel = FindSelected();
            if (selectedViewModel != null && selectedViewModel is VideoCellViewModelBase)
            {
                var viewModel = (VideoCellViewModelBase)selectedViewModel;
                viewModel?.ToggleEditBookmarkView();
            }
        }

        /// <summary>
        /// Jumps the selected video cell to its next bookmark. With nothing selected and auto sync
        /// enabled, the first video cell in collection order is used instead. A collaboration
        /// notification follows only when a jump was made.
        /// </summary>
        public void ExecuteNextBookmark()
        {
            var selected = FindSelected();
            if (selected == null && CurrentSyncPlaybackManager != null && CurrentSyncPlaybackManager.IsAutoSyncModeEnabled)
            {
                selected = CellViewModels.OfType<VideoCellViewModelBase>().FirstOrDefault();
            }

            if (selected is VideoCellViewModelBase)
            {
                ((VideoCellViewModelBase)selected).JumpToNextBookmark();
                ProcessSendCollabTabNotification();
            }
        }

        /// <summary>
        /// Mirror of ExecuteNextBookmark, moving to the previous bookmark, with the same fallback
        /// to the first video cell under auto sync.
        /// </summary>
        public void ExecutePreviousBookmark()
        {
            var selected = FindSelected();

            if (selected == null && CurrentSyncPlaybackManager != null && CurrentSyncPlaybackManager.IsAutoSyncModeEnabled)
            {
                selected = CellViewModels.OfType<VideoCellViewModelBase>().FirstOrDefault();
            }

            if (selected is VideoCellViewModelBase)
            {
                ((VideoCellViewModelBase)selected).JumpToPreviousBookmark();
                ProcessSendCollabTabNotification();
            }
        }
        #endregion

        #region Drag and Drop
        /// <summary>
        /// Entry point for a drop from the source list. The target cell is turned into its position
        /// in row-then-column order, and loading is started without being awaited.
        /// </summary>
        public virtual void HandleSourceListDrop(IList<IDataSourceStartInfo> droppedDataSources, CellViewModelBase cellDroppedOn)
        {
            //If a cell is maximized, first jump back to the workspace before loading the datasources.
            if (cellDroppedOn.IsMaximizedCellActivated && droppedDataSources != null && droppedDataSources.Count > 1)
            {
                // With more than one source the drop must reach several cells, so the maximized
                // view is left first. This is done by executing MaximizeCellCommand on the
                // maximized cell, as PreCurrentLayoutChanged does.
                cellDroppedOn.MaximizeCellCommand.Execute(null);
            }

            //Identify where in the CellViewModels the drop happened on which cell
            int cellDroppedOnIndex = GetViewModelsInRowColumnOrder().IndexOf(cellDroppedOn);

            HandleSourceListDrop(droppedDataSources, cellDroppedOnIndex).RunAsync();
        }

        /// <summary>
        /// Fills cells from the dropped-on position to the end of the row-then-column order, then
        /// wraps to the first cell. What still does not fit goes to ExtraDataSourcesDropped.
        /// Sources in cancelledDrops are used up without being loaded. For example, with 4 cells, a
        /// drop on index 2, 6 sources and the Together option, cells 2 and 3 get the first two,
        /// cells 0 and 1 the next two, and the last two are passed on.
        /// </summary>
        protected internal async Task HandleSourceListDrop(IList<IDataSourceStartInfo> droppedDataSources, int cellDroppedOnIndex, List<IDataSourceStartInfo> cancelledDrops = null)
        {
            Log.Debug("SourceList Dropped");
#region Filter out non-droppable operations
            
            // If this is an Alarm tab, then we don't allow anyone to drop anything into it.
            if (TabModeViewModel != null && TabModeViewModel.IsLocked)
            {
                return;
            }
#endregion

            // Set before the try so that the finally always clears it again, even when loading
            // throws.
            IgnoreCellSelectedMessages = true; //Ignore cell selected messages so cells can't continually reselect themselves when loading multiple datasources
            try
            {
                var cellViewModelsInRowColumnOrder = GetViewModelsInRowColumnOrder();

                //Handle case where no cells exist in layout.
                if (cellViewModelsInRowColumnOrder.Count == 0 || cellDroppedOnIndex == -1)
                {
                    return;
                }
                
                //Enforce max limit of datasources to drop in case someone somehow really goes hog wild trying to do this.
                // Also create thread-safe list for remaining datasources available to load into cells
                ThreadSafeListWrapper<IDataSourceStartInfo> dataSources = new ThreadSafeListWrapper<IDataSourceStartInfo>(droppedDataSources.Take(MAX_DROPPED_SOURCES).ToList());

                //If only one datasource is in the dataSources list, then cell context menu, alarm delegate
                //and UI must have all been displayed before PopAndLoadDataSourceRange method is called.
                //This indicates that the only datasource is being dragged into cell.
                bool oneOnlyDataSource = dataSources.Count == 1;

                //All tasks for loading multiple datasources into cells will be added to this collection
                var pendingDataSourceLoadTasks = new List<Task>();

                //First load datasources in cells after the dropped on cell.
                pendingDataSourceLoadTasks.Add(
                    PopAndLoadDataSourceRange(cellDroppedOnIndex, cellViewModelsInRowColumnOrder.Count - 1, dataSources, cancelledDrops, replacePlugins: oneOnlyDataSource));

                //Now load datasources before the dropped on cell. These cells get overwritten.
                if (dataSources.Count > 0)
                {
                    // The wrapped range is loaded with startFromBeginning set, so under
                    // FromFirstEmptyCell its first cell is filled only when it is empty.
                    pendingDataSourceLoadTasks.Add(
                        PopAndLoadDataSourceRange(0, cellDroppedOnIndex - 1, dataSources, cancelledDrops, true, replacePlugins: oneOnlyDataSource));
                }

                if (dataSources.Count > 0)
                {
                    ExtraDataSourcesDropped(dataSources.WrappedList as List<IDataSourceStartInfo>);
                }

                // Both ranges are awaited together. If a load fails, the exception surfaces here
                // after the finally block has run.
                await Task.WhenAll(pendingDataSourceLoadTasks);
            }
            finally
            {
                IgnoreCellSelectedMessages = false;
                // Selection goes back to the dropped-on cell after loading, since cell-selected
                // messages were ignored during the load. The index is in row-then-column order,
                // which can differ from collection order.
                if (cellDroppedOnIndex >= 0)
                {
                    _navigationManager.SelectCell((uint)cellDroppedOnIndex, this, true);
                }
            }
        }

        /// <summary>
        /// By default, sources that did not fit in the tab's cells are opened through OpenItems;
        /// derived tabs can handle them in another way.
        /// </summary>
        protected internal virtual void ExtraDataSourcesDropped(List<IDataSourceStartInfo> extraDataSources)
        {
            OpenItems(extraDataSources);
        }

        public override void OpenItems(List<IDataSourceStartInfo> launchContents, bool isSelected = false)
        {
            OpenItemsInternal(launchContents, isSelected, TabDefinition.Layout);
        }

        public override void OpenPlugin(IPluginStartInfo plugin, bool isSelected = false)
        {
            OpenPluginInternal(plugin, isSelected, TabDefinition.Layout);
        }

        /// <summary>
        /// Returns false when there is no tab mode; otherwise the tab mode decides whether it takes
        /// over the data source for the cell.
        /// </summary>
        internal bool HandleDataSource(CellViewModelBase cell, ISerDataSource serDataSource)
        {
            return TabModeViewModel != null && TabModeViewModel.HandleDataSource(cell, serDataSource);
        }

        /// <summary>
        /// Loads the bookmark's data source at the bookmark's time into the target cell, without
        /// awaiting it.
        /// </summary>
        public virtual void HandleBookmarkListDrop(BookmarkModel bookmark, CellViewModelBase cellDroppedOn)
        {
            cellDroppedOn.LoadDataSourceAtTime(bookmark.DataSourceId, bookmark.Time).RunAsync();
        }

        /// <summary>
        /// Cells without a definition are left out, so the positions here can differ from
        /// CellViewModels indexes and the list can be shorter.
        /// </summary>
        protected List<CellViewModelBase> GetViewModelsInRowColumnOrder()
        {
            var cellViewModelsInRowColumnOrder = CellViewModels
                .Where(vm => vm != null && vm.CellDefinition != null)
                .OrderBy(vm => vm.CellDefinition.Row)
                .ThenBy(vm => vm.CellDefinition.Column)
                .ToList();

            return cellViewModelsInRowColumnOrder;
        }

        /// <summary>
        /// Visits the cells from startIndex to endIndex, clamped to the last cell, and starts one
        /// load per cell the placement option allows. It returns at once for an empty range or when
        /// no sources remain, and stops early once the shared list is empty.
        /// </summary>
        private async Task PopAndLoadDataSourceRange(int startIndex, int endIndex,
            ThreadSafeListWrapper<IDataSourceStartInfo> remainingDataSources,
            List<IDataSourceStartInfo> cancelledDrops = null,
            bool startFromBeginning = false, bool replacePlugins = false)
        {
            var cellViewModelsInRowColumnOrder = GetViewModelsInRowColumnOrder();
            endIndex = Math.Min(endIndex, cellViewModelsInRowColumnOrder.Count - 1);

            //No datasources to grab or bad indexes
            if (startIndex > endIndex || remainingDataSources == null || remainingDataSources.Count == 0)
            {
                return;
            }

            List<Task> pendingDataSourceLoadTasks = new List<Task>();

            for (int cellIndex = startIndex; cellIndex <= endIndex; cellIndex++)
            {
                // Together fills every cell in the range in turn. FromFirstEmptyCell fills the
                // first cell of a range that is not a wrap-around, then only EmptyCellViewModel
                // cells. Any other option loads nothing.
                if (WorkspaceManager.UserPreferences.PlacingMultipleCamerasOption == PlacingMultipleCamerasOptions.Together)
                {
                    pendingDataSourceLoadTasks.Add(PopAndLoadDataSource(cellViewModelsInRowColumnOrder[cellIndex], remainingDataSources, cancelledDrops, replacePlugins));
                }
                else if (WorkspaceManager.UserPreferences.PlacingMultipleCamerasOption == PlacingMultipleCamerasOptions.FromFirstEmptyCell)
                {
                    if (cellIndex == startIndex && startFromBeginning == false || cellViewModelsInRowColumnOrder[cellIndex] is EmptyCellViewModel)
                    {
                        pendingDataSourceLoadTasks.Add(PopAndLoadDataSource(cellViewModelsInRowColumnOrder[cellIndex], remainingDataSources, cancelledDrops, replacePlugins));
                    }
                }

                // Checked after each cell, because the pop in PopAndLoadDataSource happens before
                // that method's first await.
                if (remainingDataSources.Count == 0) { break; }
            }

            if (pendingDataSourceLoadTasks.Count > 0)
            {
                await Task.WhenAll(pendingDataSourceLoadTasks);
            }
        }

        /// <summary>
        /// Takes the next source from the shared list and loads it into the given cell. A plugin
        /// cell is skipped before taking anything, so its source goes to the next cell; it is
        /// replaced only when replacePlugins is set, which happens for single-source drops.
        /// </summary>
        protected async Task PopAndLoadDataSource(CellViewModelBase cellViewModelBase, ThreadSafeListWrapper<IDataSourceStartInfo> remainingDataSources, List<IDataSourceStartInfo> cancelledDrops = null, bool replacePlugins = false)
        {
            // Plugins cannot be synched - skip them unless replacePlugins is true
            if (replacePlugins == false && cellViewModelBase is PluginCellViewModel)
            {
                return;
            }

            // The range loader's stop check and the leftover handling both rely on this call
            // taking the front entry out of the shared list.
            IDataSourceStartInfo nextDataSource = remainingDataSources.Take(0);

            if (nextDataSource != null)
            {
                // A cancelled source has already been taken from the list, so it is neither loaded
                // here nor offered to a later cell.
                if (cancelledDrops != null && cancelledDrops.Contains(nextDataSource))
                {
                    return;
                }

                // A live source starts with no time. A recorded one starts at its current playback
                // position, taken from the system clock and converted to UTC.
                var startTime = nextDataSource.PlayParameter.IsLive() ? (DateTime?)null : nextDataSource.PlayParameter.GetCurrentPlaybackTime(NodaTime.SystemClock.Instance).ToDateTimeUtc();

                await cellViewModelBase.LoadDataSourceAtTime(nextDataSource.ID, startTime);
            }
        }

        /// <summary>
        /// A locked tab mode refuses every drop; otherwise any data object is accepted.
        /// </summary>
        public virtual bool CanDrop(IDataObject dragObject)
        {
            if (TabModeViewModel != null && TabModeViewModel.IsLocked)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Always returns false; data-source drops go through HandleSourceListDrop.
        /// </summary>
        public virtual bool Drop(IDataObject dragObject)
        {
            return false;
        }

        /// <summary>
        /// Scans the cells in a circle from startIndex and returns the first index that qualifies,
        /// or -1 after a full lap. A start at or past the cell count is reset to 0. For example,
        /// with 4 cells, start 2 and only cell 0 empty, it checks 2, 3, then 0 and returns 0.
        /// </summary>
        protected virtual int GetNextDropCellIndex(int startIndex = 0, bool emptyOnly = true, IList<CellDropStatus> cellDropStatusList = null)
        {
            int cellCount = CellViewModels.Count;
            if (startIndex >= cellCount)
            {
                startIndex = 0;
            }

            int nextCellIndex = startIndex;
            do
            {
                // With a status list, a Vacant cell always qualifies, and when emptyOnly is false
                // any cell not yet Dropped also qualifies. Without a list, emptyOnly means the
                // cell must be an EmptyCellViewModel.
                if (cellDropStatusList != null)
                {
                    if (cellDropStatusList[nextCellIndex] == CellDropStatus.Vacant ||
                        (!emptyOnly && cellDropStatusList[nextCellIndex] != CellDropStatus.Dropped))
                    {
                        return nextCellIndex;
                    }
                }
                else if (!emptyOnly || CellViewModels[nextCellIndex] is EmptyCellViewModel)
                {
                    return nextCellIndex;
                }

                nextCellIndex = (nextCellIndex + 1) % cellCount;
            } while (nextCellIndex != startIndex);

            return -1;
        }
        #endregion

        #region Arrow Key Control

        /// <summary>
        /// Sends arrow keys to the selected cell. A message that is already handled is ignored. The
        /// keys are left to the cell call-up dialog or the jump-to-time popup when one is open.
        /// </summary>
        private void ReceiveArrowKeyMessage(ArrowKeyMessage message)
        {
            if (message.Handled)
            {
                return;
            }

            // get current selected cell
            var currentCell = FindSelected();
            if (currentCell == null)
            {
                return;
            }

            if (currentCell.IsCellCallUpDialogVisible)
            {
                return;
            }

            var videoCell = currentCell as VideoCellViewModelBase;
            if ((videoCell != null) && videoCell.CellVcrControlsViewModel.JumpToTimePopupIsOpen)
            {
                return;
            }

            // The message is marked handled before dispatch, so other receivers skip it even when
            // the cell does not react.
            message.Handled = true;

            switch (message.Direction)
            {
                case ArrowKeyMessage.DIRECTION.LEFT:
                    if (message.PressType == ArrowKeyMessage.KeyPressType.Down)
                    {
                        ArrowLeftKeyDown(currentCell);
                    }
                    else
                    {
                        ArrowLeftKeyUp(currentCell);
                    }
                    break;
                case ArrowKeyMessage.DIRECTION.RIGHT:
                    if (message.PressType == ArrowKeyMessage.KeyPressType.Down)
                    {
                        ArrowRightKeyDown(currentCell);
                    }
                    else
                    {
                        ArrowRightKeyUp(currentCell);
                    }
                    break;
                case ArrowKeyMessage.DIRECTION.UP:
                    if (message.PressType == ArrowKeyMessage.KeyPressType.Down)
                    {
                        ArrowUpKeyDown(currentCell);
                    }
                    else
                    {
                        ArrowUpKeyUp(currentCell);
                    }
                    break;
                case ArrowKeyMessage.DIRECTION.DOWN:
                    if (message.PressType == ArrowKeyMessage.KeyPressType.Down)
                    {
                        ArrowDownKeyDown(currentCell);
                    }
                    else
                    {
                        ArrowDownKeyUp(currentCell);
                    }
                    break;
                // The LEFT and RIGHT combination falls through to default and does nothing.
                case ArrowKeyMessage.DIRECTION.LEFT | ArrowKeyMessage.DIRECTION.RIGHT:
                // no default action needed here
                default:
                    break;
            }
        }

        /// <summary>
        /// Pans left only when the cell wants keyboard or joystick input, is in PTZ mode and
        /// supports PTZ. Controller errors are shown as a cell notification instead of propagating.
        /// </summary>
        private void ArrowLeftKeyDown(CellViewModelBase currentCell)
        {
            if (currentCell.WantsJoystickOrKeyboardInput && currentCell.IsInPtzMode && currentCell is ICanPtz)
            {
                var vm = currentCell as ICanPtz;
                try
                {
                    vm.PtzController.PanTilt.PanLeft();
                }
                catch (Exception e)
                {
                    currentCell.ExceptionCellNotificationConverter(e);
                }
            }
        }

        /// <summary>
        /// Same conditions as the left key, panning right.
        /// </summary>
        private void ArrowRightKeyDown(CellViewModelBase currentCell)
        {
            if (currentCell.WantsJoystickOrKeyboardInput && currentCell.IsInPtzMode && currentCell is ICanPtz)
            {
                var vm = currentCell as ICanPtz;
                try
                {
                    vm.PtzController.PanTilt.PanRight();
                }
                catch (Exception e)
                {
                    currentCell.ExceptionCellNotificationConverter(e);
                }
            }
        }

        /// <summary>
        /// Same conditions as the left key, tilting the camera up.
        /// </summary>
        private void ArrowUpKeyDown(CellViewModelBase currentCell)
        {
            if (currentCell.WantsJoystickOrKeyboardInput && currentCell.IsInPtzMode && currentCell is ICanPtz)
            {
                var vm = currentCell as ICanPtz;
                try
                {
                    vm.PtzController.PanTilt.TiltUp();
                }
                catch (Exception e)
                {
                    currentCell.ExceptionCellNotificationConverter(e);
                }
            }
        }

        #endregion
    }
}
