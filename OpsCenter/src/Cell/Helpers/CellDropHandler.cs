/*
 * Handles a drop onto a cell by trying each kind of payload in turn. The parent tab gets the first
 * chance. Next, plugin and data source start infos from the drop payload are loaded into the cell.
 * Finally, a dragged cell is swapped with this one, either across tabs or within one tab.
 * IsDropTarget gates the whole handler. When a drop counts as done, the flag is cleared, the event
 * is marked handled and the cursor override is removed. A drop without a cell is left unhandled,
 * although the source-list helpers may already have acted on it.
 */
using System;
using Dranetia.Phoenix.Common.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using NodaTime;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime.PluginsList;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    public class CellDropHandler
    {
        private readonly CellViewModelBase _cell;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IBookmarkManager _bookmarkManager;
        private readonly INavigationManager _navigationManager;

        public CellDropHandler(
            CellViewModelBase cell,
            IWorkspaceManager workspaceManager,
            IBookmarkManager bookmarkManager,
            INavigationManager navigationManager)
        {
            _cell = cell;
            _workspaceManager = workspaceManager;
            _bookmarkManager = bookmarkManager;
            _navigationManager = navigationManager;
        }

        public void CellBase_Drop(DragEventArgs e)
        {
            if (_cell.IsDropTarget)
            {
                // Starts true so that early returns still run the cleanup in finally. These
                // include the tab taking the drop, a sequence-tab load and two empty cells. Only
                // the branch with no dragged cell sets it false.
                var successfulDropOccurred = true;

                try
                {
                    // if the Tab handled this drag event and dropped content deal with it and return
                    if (_cell?.ParentTabViewModel.Drop(e.Data) == true)
                    {
                        return;
                    }

                    var dropPayload = e.Data.GetDropPayload();

                    // Both overloads run on every drop and do nothing for empty lists. Any is
                    // called on each list, so both must be non-null.
                    HandleDropFromSourceList(dropPayload.Plugins);
                    HandleDropFromSourceList(dropPayload.DataSources);

                    if (e.Data.GetDataPresent(typeof(CellViewModelBase)))
                    {
                        var tabViewModel = _cell.ParentTabViewModel as TabViewModelBase;

                        // handle dragging from another cell
                        var sourceVideoCell = (CellViewModelBase)e.Data.GetData(typeof(CellViewModelBase));
                        // Dropping a cell onto itself changes nothing but still counts as a
                        // successful drop.
                        if (sourceVideoCell != null && sourceVideoCell != _cell)
                        {
                            //Sequence Player Tab Cannot be reordered 
                            var sourceVideoCellViewModelBase = sourceVideoCell as VideoCellViewModelBase;
                            // Sequence tab cells are not reordered; the target just loads the
                            // source cell's data source and storage source.
                            if (sourceVideoCellViewModelBase != null && _cell.IsPartOfSequenceTab(sourceVideoCellViewModelBase))
                            {
                                _cell.LoadDataSource(sourceVideoCellViewModelBase.DataSource, sourceVideoCellViewModelBase.SelectedDataStorageSource);
                                return;
                            }

                            // When the target is an empty cell, the maximize command is run on
                            // whichever of the two cells has maximized mode active.
                            if (sourceVideoCell.IsMaximizedCellActivated && _cell is EmptyCellViewModel)
                            {
                                sourceVideoCell.MaximizeCellCommand.Execute(null);
                            }

                            if (_cell.IsMaximizedCellActivated && _cell is EmptyCellViewModel)
                            {
                                _cell.MaximizeCellCommand.Execute(null);
                            }

                            sourceVideoCellViewModelBase?.ExecuteCloseSourceTooltip();

                            // Two empty cells have nothing to exchange.
                            if (_cell is EmptyCellViewModel && sourceVideoCell is EmptyCellViewModel)
                            {
                                return;
                            }

                            CellSwap cellSwap;
                            // Cells under different parent tabs use the inter-tab swap; cells
                            // under the same parent use the intra-tab swap.
                            if (_cell.ParentTabViewModel != sourceVideoCell.ParentTabViewModel)
                            {
                                cellSwap = new InterTabCellSwap(_cell, sourceVideoCell);
                            }
                            else
                            {
                                cellSwap = new IntraTabCellSwap(_cell, sourceVideoCell);
                            }

                            cellSwap.Execute();

                            if (tabViewModel != null)
                            {
                                // Selects, in the target's tab, the cell at the source cell's
                                // CellDefinition index as read after the swap. Selection is
                                // skipped when the parent tab is not a TabViewModelBase.
                                _navigationManager.SelectCell(sourceVideoCell.CellDefinition.Index, tabViewModel, false);
                            }
                        }
                    }
                    else
                    {
                        successfulDropOccurred = false;
                    }
                }
                finally
                {
                    if (successfulDropOccurred)
                    {
                        _cell.IsDropTarget = false;
                        e.Handled = true;
                        CursorHelper.OverrideCursor(null);
                    }
                }
            }
        }

        /// <summary>
        /// Uses only the first plugin. A cell that already holds a plugin asks the shutdown manager
        /// to close it, passing the new plugin along. An empty cell is sent a load message.
        /// IsDropTarget is cleared only when the list has items.
        /// </summary>
        private void HandleDropFromSourceList(IList<IPluginStartInfo> plugins)
        {
            if (plugins.Any())
            {
                var plugin = plugins.First();
                if (_cell.HasPlugin())
                {
                    // Show the confirm dialog asking to close the previous plugin before we load a new one.
                    ViewModelLocator.Container.Resolve<IShutdownManager>().RequestClose(_cell, plugin);
                }
                else
                {
                    Messenger.Default.Send(new LoadPluginMessage(plugin, _cell));
                }
                _cell.IsDropTarget = false;
            }
        }

        /// <summary>
        /// Sends dropped data sources to the current workspace when it supports cells; otherwise
        /// loads the first one into this cell. The finally block clears IsDropTarget on every path,
        /// including an empty list.
        /// </summary>
        private void HandleDropFromSourceList(IList<IDataSourceStartInfo> dataSources)
        {
            try
            {
                if (!dataSources.Any())
                {
                    return;
                }

                if (_cell.ParentDetail != null)
                {
                    var workspaceViewModel = _workspaceManager.GetCurrentSelectedTabViewModel(_cell.ParentDetail.ParentWindow);

                    if (workspaceViewModel?.Capabilities.Cells.IsSupported == true)
                    {
                        // If more than one cell is dropped we just pass through to the workspace.
                        var firstStartInfo = dataSources.First();
                        // One non-live item whose ID and UTC anchor time exactly match an existing
                        // bookmark is sent to the bookmark handler. For example, a recorded item
                        // whose anchor equals a bookmark's Time takes this path. Several items,
                        // live items and unmatched items go to HandleSourceListDrop.
                        if (dataSources.Count == 1 && !firstStartInfo.PlayParameter.IsLive())
                        {
                            // If a single data source is dragged and dropped from My Assets list, pass it to the workspace to be opened at a cell or workspace level
                            var dtStartTime = firstStartInfo.PlayParameter.Anchor.ToDateTimeUtc();
                            var bookmark = _bookmarkManager.Bookmarks.FirstOrDefault(
                                bm => string.Equals(bm.DataSourceId, firstStartInfo.ID) && bm.Time == dtStartTime);

                            if (bookmark != null)
                            {
                                workspaceViewModel.Capabilities.Cells.HandleBookmarkListDrop(bookmark, _cell);
                                return;
                            }
                        }

                        workspaceViewModel.Capabilities.Cells.HandleSourceListDrop(dataSources, _cell);

                        return;
                    }
                }

                // Reached when the cell has no parent detail or the workspace lacks cell support;
                // only the first data source is loaded.
                var dataSource = dataSources.First();

                if (dataSource != null)
                {
                    DateTime? playbackTime = null;

                    // Live play leaves the time null. Otherwise the playback time is derived from
                    // the play parameter at the current system clock, in UTC.
                    if (!dataSource.PlayParameter.IsLive())
                    {
                        playbackTime = dataSource.PlayParameter.GetCurrentPlaybackTime(SystemClock.Instance).ToDateTimeUtc();
                    }

                    _cell.LoadDataSourceAtTime(dataSource.ID, playbackTime);
                }
            }
            finally
            {
                _cell.IsDropTarget = false;
            }
        }
    }
}
