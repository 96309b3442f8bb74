/*
 * Compares a tab definition that is on screen with an incoming one and builds the list of
 * TabControlOrder objects needed to move the display from one to the other. BuildOrders validates
 * both models, then appends orders in a fixed sequence: layout change, tab definition change,
 * per-cell orders, sync playback, then maximize. Per-cell work picks a handler by the current
 * cell's content type, and each handler switches on the new cell's content type. Plugin start info
 * comes from the injected plugin factory, and a plugin it cannot find raises an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.UI.ControlOrder;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Functional.Option;


namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    public class CollabTabOrderFactory
    {
        /// <summary>
        /// Turns a cell's PluginID and PluginKey into the start info that plugin load orders carry.
        /// </summary>
        private readonly IPluginFactory _pluginFactory;


        public CollabTabOrderFactory(IPluginFactory pluginFactory)
        {
            _pluginFactory = pluginFactory;
        }


        /// <summary>
        /// Null models throw ArgumentNullException, and a missing Tab or Layout on either model
        /// throws InvalidOperationException, before any order is built.
        /// </summary>
        public List<TabControlOrder> BuildOrders(ITabDefinitionModel currentTab, ITabDefinitionModel newTab, int countOfVisibleViewModels)
        {
            if (currentTab == null)
            {
                throw new ArgumentNullException(nameof(currentTab));
            }
            if (newTab == null)
            {
                throw new ArgumentNullException(nameof(newTab));
            }
            if (currentTab.Tab == null)
            {
                throw new InvalidOperationException($"{nameof(currentTab)}.{nameof(currentTab.Tab)} cannot be null.");
            }
            if (newTab.Tab == null)
            {
                throw new InvalidOperationException($"{nameof(newTab)}.{nameof(newTab.Tab)} cannot be null.");
            }
            if (currentTab.Layout == null)
            {
                throw new InvalidOperationException("Current tab has no layout defined.");
            }
            if (newTab.Layout == null)
            {
                throw new InvalidOperationException("New tab has no layout defined.");
            }

            var orders = new List<TabControlOrder>();

            if (currentTab.LayoutID != newTab.LayoutID)
            {
                // If the layout ID cannot be parsed, the failure is only logged and the
                // still-empty list is returned, so no other order is produced for this change.
                try
                {
                    var changeLayoutOrder = CreateChangeLayoutOrder(newTab.LayoutID);
                    orders.Add(changeLayoutOrder);
                }
                catch (Exception e)
                {
                    Log.DebugException($"Could not add {nameof(ChangeLayoutOrder)} due to an exception.", e);
                    return orders;
                }
            }

            // A change to the collaborative flag or the name yields one definition order that
            // carries the whole new model.
            if (currentTab.IsCollaborative != newTab.IsCollaborative || currentTab.Name != newTab.Name)
            {
                orders.Add(new ChangeTabDefinitionOrder(newTab));
            }

            // With zero visible view models no cell orders are made; instead currentTab.Tab is
            // replaced by the new Tab after it takes the current instance ID and video quality.
            // Both maximize indexes below then come from the same object, so no MaximizeCellOrder
            // follows.
            if (countOfVisibleViewModels == 0)
            {
                newTab.Tab.Id = currentTab.TabInstanceId;
                newTab.Tab.VideoQuality = currentTab.VideoQuality;
                currentTab.Tab = newTab.Tab;
            }
            else
            {
                ProcessCellOrders(orders, currentTab, newTab, countOfVisibleViewModels);
            }

            // Sync playback is only examined when at least one new cell is in a sync group; a null
            // cell list counts as none.
            if (newTab.Tab.Cells?.Any(cell => cell.IsInSyncGroup) == true)
            {
                ProcessSyncPlayback(orders, currentTab, newTab);
            }

            // A missing maximized index maps to -1, so null on both sides counts as equal. For
            // example, current 2 and new null gives MaximizeCellOrder(-1, 2), which un-maximizes.
            var newMaximizedCellIndex = newTab.Tab.MaximizedCellIndex ?? -1;
            var currentMaximizedCellIndex = currentTab.Tab.MaximizedCellIndex ?? -1;
            if (newMaximizedCellIndex != currentMaximizedCellIndex)
            {
                orders.Add(new MaximizeCellOrder(newMaximizedCellIndex, currentMaximizedCellIndex));
            }

            return orders;
        }


        private void ProcessCellOrders(ICollection<TabControlOrder> orders, ITabDefinitionModel currentTab,
            ITabDefinitionModel newTab, int countOfVisibleViewModels)
        {
            // Only the first min(new cell count, visible count) cells are compared. For example, 4
            // new cells with 2 visible view models handles indices 0 and 1 only.
            var maxCellCount = Math.Min(newTab.Tab.Cells?.Count ?? 0, countOfVisibleViewModels);
            for (var i = 0; i < maxCellCount; i++)
            {
                var newCell = newTab.Tab.Cells[i];
                // A null current cell list gives a null currentCell, which matches none of the
                // branches below, so that index gets no order.
                var currentCell = currentTab.Tab.Cells?[i];
                
                //Handle a special case where the current cell is non-empty but the new cell is
                if (currentCell != null && currentCell.ContentType != CellContentType.Empty &&
                    newCell.ContentType == CellContentType.Empty)
                {
                    // The continue makes the close the only order for this cell, skipping the
                    // type-specific handlers.
                    orders.Add(new CloseCellOrder(i));
                    continue;
                }
                
                //Maximize if the cell we're on is the maximized cell
                var newMaximizedCellIndex = newTab.Tab.MaximizedCellIndex ?? -1;
                // autoMaximize only reaches LoadVideoOrder; plugin orders and overlay-to-video
                // orders ignore it.
                var autoMaximize = i == newMaximizedCellIndex;

                // A current cell of type ExplorerTrigger matches none of these branches and
                // produces no order.
                if (currentCell != null && currentCell.ContentType == CellContentType.Empty)
                {
                    ProcessEmptyCurrentCell(orders, i, newCell, autoMaximize);
                }
                else if (currentCell != null && currentCell.ContentType == CellContentType.Video)
                {
                    ProcessVideoCurrentCell(orders, i, currentCell, newCell, autoMaximize);
                }
                else if (currentCell != null && currentCell.ContentType == CellContentType.ContentPlugin)
                {
                    ProcessPluginCurrentCell(orders, i, currentCell, newCell, autoMaximize);
                }
                else if (currentCell != null && currentCell.ContentType == CellContentType.OverlayPlugin)
                {
                    ProcessOverlayPluginCurrentCell(orders, i, currentCell, newCell, autoMaximize);
                }
            }
        }


        /// <summary>
        /// Adds at most one order, and only when the new state has a play parameter that differs by
        /// Equals from the current one. The current parameter is null when the current state is
        /// missing.
        /// </summary>
        private void ProcessSyncPlayback(ICollection<TabControlOrder> orders, ITabDefinitionModel currentTab, ITabDefinitionModel newTab)
        {
            var currentSyncPlaybackState = currentTab.CurrentSyncPlaybackState;
            var newSyncPlaybackState = newTab.CurrentSyncPlaybackState;

            if (newSyncPlaybackState == null)
            {
                Log.Debug("No sync playback orders.");
                return;
            }

            var currentPlayParam = currentSyncPlaybackState?.PlayParameter;
            var newPlayParam = newSyncPlaybackState.PlayParameter;

            if (newPlayParam != null && !newPlayParam.Equals(currentPlayParam))
            {
                orders.Add(new SyncPlaybackVideoControlOrder(newSyncPlaybackState.PlayParameter, newSyncPlaybackState));
            }
        }


        /// <summary>
        /// From an empty cell, any content gets a full load. Empty and ExplorerTrigger add nothing,
        /// and any other enum value throws ArgumentOutOfRangeException.
        /// </summary>
        private void ProcessEmptyCurrentCell(ICollection<TabControlOrder> orders, int cellIndex, ISerCell newCell, bool autoMaximize)
        {
            switch (newCell.ContentType)
            {
                case CellContentType.Video:
                    orders.Add(CreateLaunchVideoOrder(cellIndex, newCell.DataSourceID, newCell.CollaborativePlaybackState, autoMaximize, (VideoRotation)newCell.VideoRotation));
                    break;
                case CellContentType.ContentPlugin:
                    orders.Add(CreateLoadContentPluginOrder(cellIndex, GetPluginStartInfo(newCell), newCell.PluginState));
                    break;
                case CellContentType.OverlayPlugin:
                    orders.Add(CreateLoadOverlayPluginOrder(cellIndex, GetPluginStartInfo(newCell), newCell.PluginState));
                    break;
                case CellContentType.Empty:
                case CellContentType.ExplorerTrigger:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// Video to video is diffed in detail by AddOrdersForVideo; switching to a plugin replaces
        /// the cell's content with a load order.
        /// </summary>
        private void ProcessVideoCurrentCell(ICollection<TabControlOrder> orders, int cellIndex, ISerCell currentCell,
            ISerCell newCell, bool autoMaximize)
        {
            switch (newCell.ContentType)
            {
                case CellContentType.Video:
                    AddOrdersForVideo(orders, cellIndex, currentCell, newCell, autoMaximize);
                    break;
                case CellContentType.ContentPlugin:
                    orders.Add(CreateLoadContentPluginOrder(cellIndex, GetPluginStartInfo(newCell), newCell.PluginState));
                    break;
                case CellContentType.OverlayPlugin:
                    orders.Add(CreateLoadOverlayPluginOrder(cellIndex, GetPluginStartInfo(newCell), newCell.PluginState));
                    break;
                case CellContentType.Empty:
                case CellContentType.ExplorerTrigger:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// One cell can receive several orders here, added in this sequence: sync toggle, playback
        /// control or relaunch, PTZ, rotation.
        /// </summary>
        private void AddOrdersForVideo(ICollection<TabControlOrder> orders, int cellIndex, ISerCell currentCell, ISerCell newCell, bool autoMaximize)
        {
            if (newCell.IsInSyncGroup != currentCell.IsInSyncGroup)
            {
                orders.Add(new ToggleSyncPlaybackOrder(cellIndex, newCell.IsInSyncGroup));
            }

            // With the same source and no sync group, a control order is added only when the new
            // play parameter exists and differs; a null new parameter makes the comparison null,
            // not false. With the same source inside a sync group, neither branch fires, because
            // playback is then handled by ProcessSyncPlayback.
            if (currentCell?.DataSourceID == newCell.DataSourceID && !newCell.IsInSyncGroup)
            {
                var newPlaybackState = newCell?.CollaborativePlaybackState?.PlayParameter;
                var currentPlaybackState = currentCell?.CollaborativePlaybackState?.PlayParameter;

                if (newPlaybackState?.Equals(currentPlaybackState) == false)
                {
                    orders.Add(CreateVideoControlOrder(cellIndex, newCell.CollaborativePlaybackState));
                }
            }
            else if (currentCell?.DataSourceID != newCell.DataSourceID)
            {
                orders.Add(CreateLaunchVideoOrder(cellIndex, newCell.DataSourceID, newCell.CollaborativePlaybackState, autoMaximize, (VideoRotation)newCell.VideoRotation));
            }

            // PTZ state is compared with a tolerance from Constants.SerPtzStateCollabTabPrecision,
            // so differences below that precision do not produce a DigitalPTZOrder; a status
            // change always does.
            if (currentCell != null && newCell != null &&
                (currentCell?.PreviousPtzStatus != newCell?.PreviousPtzStatus || !SerPtzState.AlmostEqual(currentCell?.PreviousPtzState, newCell?.PreviousPtzState, Constants.SerPtzStateCollabTabPrecision)))
            {
                orders.Add(new DigitalPTZOrder(cellIndex, newCell.PreviousPtzState, newCell.PreviousPtzStatus));
            }

            if (currentCell?.VideoRotation != newCell.VideoRotation)
            {
                orders.Add(new VideoRotateOrder(cellIndex, newCell.VideoRotation));
            }
        }


        /// <summary>
        /// Moving between plugins or to video replaces the content. The plugin state string is not
        /// compared, so the same plugin ID and key produce no order even when the state differs.
        /// </summary>
        private void ProcessPluginCurrentCell(ICollection<TabControlOrder> orders, int cellIndex, ISerCell currentCell,
            ISerCell newCell, bool autoMaximize)
        {
            switch (newCell.ContentType)
            {
                case CellContentType.Video:
                    orders.Add(CreateLaunchVideoOrder(cellIndex, newCell.DataSourceID, newCell.CollaborativePlaybackState, autoMaximize, (VideoRotation)newCell.VideoRotation));
                    break;
                case CellContentType.ContentPlugin:
                    if (newCell.PluginID != currentCell.PluginID || newCell.PluginKey != currentCell.PluginKey)
                    {
                        orders.Add(CreateLoadContentPluginOrder(cellIndex, GetPluginStartInfo(newCell), newCell.PluginState));
                    }
                    break;
                case CellContentType.OverlayPlugin:
                    orders.Add(CreateLoadOverlayPluginOrder(cellIndex, GetPluginStartInfo(newCell), newCell.PluginState));
                    break;
                case CellContentType.Empty:
                case CellContentType.ExplorerTrigger:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// Video in place of an overlay uses OverlayPluginToVideoCellOrder, which takes no
        /// autoMaximize flag. If the same overlay plugin remains, the cell's underlying video is
        /// diffed by AddOrdersForVideo.
        /// </summary>
        private void ProcessOverlayPluginCurrentCell(ICollection<TabControlOrder> orders, int cellIndex,
            ISerCell currentCell, ISerCell newCell, bool autoMaximize)
        {
            switch (newCell.ContentType)
            {
                case CellContentType.Video:
                    orders.Add(CreateOverlayPluginToVideoCellOrder(cellIndex, newCell.DataSourceID, newCell.CollaborativePlaybackState));
                    break;
                case CellContentType.ContentPlugin:
                    orders.Add(CreateLoadContentPluginOrder(cellIndex, GetPluginStartInfo(newCell), newCell.PluginState));
                    break;
                case CellContentType.OverlayPlugin:
                    if (newCell.PluginID != currentCell.PluginID || newCell.PluginKey != currentCell.PluginKey)
                    {
                        orders.Add(CreateLoadOverlayPluginOrder(cellIndex, GetPluginStartInfo(newCell), newCell.PluginState));
                    }
                    else
                    {
                        AddOrdersForVideo(orders, cellIndex, currentCell, newCell, autoMaximize);
                    }
                    break;
                case CellContentType.Empty:
                case CellContentType.ExplorerTrigger:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        private LoadVideoOrder CreateLaunchVideoOrder(int cellIndex, string dataSourceId, ISerPlaybackState playbackState, bool autoMaximize, VideoRotation rotation)
        {
            return new LoadVideoOrder(cellIndex, dataSourceId, playbackState, autoMaximize, rotation);
        }


        private VideoControlOrder CreateVideoControlOrder(int cellIndex, ISerPlaybackState playbackState)
        {
            // playbackState must be non-null. The only caller reaches this after finding a
            // non-null new play parameter, which implies the state exists.
            return new VideoControlOrder(cellIndex, playbackState.PlayParameter, playbackState);
        }


        private ChangeLayoutOrder CreateChangeLayoutOrder(string layoutId)
        {
            // Enum.Parse is case-sensitive here and throws for a null or unknown name; BuildOrders
            // catches that and stops building orders.
            return new ChangeLayoutOrder((LayoutType)Enum.Parse(typeof(LayoutType), layoutId));
        }


        private LoadContentPluginOrder CreateLoadContentPluginOrder(int cellIndex, IPluginStartInfo startInfo, string pluginState)
        {
            return new LoadContentPluginOrder(cellIndex, startInfo, pluginState);
        }


        private LoadOverlayPluginOrder CreateLoadOverlayPluginOrder(int cellIndex, IPluginStartInfo startInfo, string pluginState)
        {
            return new LoadOverlayPluginOrder(cellIndex, startInfo, pluginState);
        }


        private OverlayPluginToVideoCellOrder CreateOverlayPluginToVideoCellOrder(int cellIndex, string dataSourceId,
            ISerPlaybackState playbackState)
        {
            return new OverlayPluginToVideoCellOrder(cellIndex, dataSourceId, playbackState);
        }


        private IPluginStartInfo GetPluginStartInfo(ISerCell cell)
        {
            // The first lambda handles the no-plugin case by throwing, and the second returns the
            // found start info unchanged.
            return _pluginFactory.Get(cell.PluginID, cell.PluginKey).Match(() =>
                {
                    throw new InvalidOperationException($"Plugin ID={cell.PluginID},Key={cell.PluginKey} not found.");
                },
                p => p);
        }
    }
}
