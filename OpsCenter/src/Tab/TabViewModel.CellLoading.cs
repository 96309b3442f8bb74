using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Audio;
using Dranetia.Phoenix.UI.Cell.Audio.Messages;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.FullScreen;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime.PluginsList;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Tab View Model
    /// </summary>
    public partial class TabViewModel : TabViewModelBase, IDropTarget, ICellParentTabViewModel, ICustomTabControlViewModel
    {
        /// <summary>
        /// If one is available -- gets the selected cell (if in this tab).
        /// </summary>
        /// <returns>Selected cell or null if none is selected</returns>
        public CellViewModelBase FindSelected()
        {
            var tab = WorkspaceManager.GetWindow(TabDefinition.Tab);
            TabWindow window = WorkspaceManager.GetWindow(tab);
            // While the tab's window is minimized, no cell counts as selected. The window state is
            // read on the window's dispatcher.
            if (null != window && DispatchHelper.DispatchIfNeeded(window, () => window.WindowState == System.Windows.WindowState.Minimized))
            {
                return null;
            }

            return CellViewModels?.FirstOrDefault(x => x.IsSelected);
        }

        /// <summary>
        /// Finds a cell based on its index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private CellViewModelBase FindByIndex(uint index)
        {
            return CellViewModels.FirstOrDefault(c => c.CellDefinition.Index == index);
        }

        /// <summary>
        /// Loads (or ReLoads) a given video cell with a given data (video) source
        /// </summary>
        /// <remarks>In some cases, a cell's video may need to be reloaded if a new source is added to the same tab.</remarks>
        /// <param name="cell">Cell instance to load</param>
        /// <param name="dataSourceId">Data source that should be assigned to the cell</param>
        /// <param name="autoMaximizeMode">Whether cell should be maximized automatically after loading/reloading</param>
        /// <param name="autoPtzMode">Whether cell should go directly into PTZ mode after loading/reloading</param>
        /// <param name="singlePlaybackStateToRestore">The playback state to use when loading a video from the sourcelist dragged this time, or if null, playback will start in real time</param>
        /// <param name="sendCollabTabNotification">Whether to send a notification to collaborate that a tab changed or not (defaults to true for most, but false in cases where we load the initial set of cells)</param>
        /// <param name="rotation">Video rotation</param>
        /// <param name="selectCell">Whether or not to select (and move navigation to) a cell after its new source has been initialized (default is true)</param>
        public async Task LoadVideo(CellViewModelBase cell, string dataSourceId, bool autoMaximizeMode = false, bool autoPtzMode = false, ISerPlaybackState singlePlaybackStateToRestore = null, bool sendCollabTabNotification = true, VideoRotation rotation = VideoRotation.Rotation0, bool selectCell = true, StorageSource dataStorageSource = StorageSource.CameraEdge)
        {
            // A cell that is not in this tab's collection is ignored. Its index is later used for
            // navigation, and -1 would turn into a very large uint.
            var cellIndex = CellViewModels.IndexOf(cell);
            if (cellIndex == -1)
            {
                return;
            }

            // A null playback state becomes the default state, so both branches below can read
            // PlayParameter without a null check.
            singlePlaybackStateToRestore = singlePlaybackStateToRestore ?? SerPlaybackState.GetDefault();

            // if the cell is empty or holds a plugin, replace it with a new video cell
            if (cell is EmptyCellViewModel || cell is PluginCellViewModel)
            {
                // Empty and plugin cells cannot switch sources in place. A new video view model is
                // built on the same cell info and definition and then swapped in. If the swap
                // throws InvalidOperationException, the new cell's player is unloaded and cleaned
                // up before the exception is rethrown, so no orphaned player stays alive.
                var videoVm = await CreateNewVideoCell(cell.CellInfo, cell.CellDefinition, dataSourceId, rotation, dataStorageSource);

                videoVm.AddVideoPlayParameter = singlePlaybackStateToRestore.PlayParameter;
                videoVm.CellInfo.SinglePlaybackState = singlePlaybackStateToRestore;
                videoVm.AutoPtzMode = autoPtzMode;
                try
                {
                    await ReplaceCell(cell, videoVm);
                }
                catch (InvalidOperationException)
                {
                    // Cleanup video player resources.
                    await videoVm.UnloadCellContentAsync(true);
                    videoVm.Cleanup();
                    throw;
                }

                if (selectCell)
                {
                    _navigationManager.SelectCell((uint)cellIndex, this);
                }

                if (sendCollabTabNotification)
                {
                    ProcessSendCollabTabNotification();
                }

                return;
            }

            // if cell being set is video -- reload
            var videoOrOverlayPlugin = cell as VideoCellViewModelBase;
            if (videoOrOverlayPlugin != null)
            {
                videoOrOverlayPlugin.IsMaximizedCellRefreshActivated = autoMaximizeMode;
                // Sync-group membership is read before the reload because ResetVideoInfo inside
                // the callback may clear it. If the cell was in a group, the callback puts it back
                // and sets RejoinSync.
                var rejoinSync = videoOrOverlayPlugin.CellInfo.IsInSyncGroup;
                await videoOrOverlayPlugin.ReloadCellContentAsync(() =>
                {
                    // The callback runs inside ReloadCellContentAsync, between unloading the old
                    // content and loading the new. So the previous source id must be captured
                    // here, before ResetVideoInfo replaces it with dataSourceId.
                    videoOrOverlayPlugin.CellInfo.PreviousDataSourceID = videoOrOverlayPlugin.CellInfo.DataSourceID;
                    videoOrOverlayPlugin.CellInfo.ResetVideoInfo(dataSourceId);
                    // Restore storage source.
                    videoOrOverlayPlugin.CellInfo.DataStorageSource = dataStorageSource;

                    videoOrOverlayPlugin.AddVideoPlayParameter = singlePlaybackStateToRestore.PlayParameter;
                    videoOrOverlayPlugin.CellInfo.SinglePlaybackState = singlePlaybackStateToRestore;
                    videoOrOverlayPlugin.AutoPtzMode = autoPtzMode;
                    // SWARM-2214: If 'Play Audio on Select (This tab only)' preference is enabled, the
                    // underlying (Rialto) state needs to be synchronized with the global preference.
                    videoOrOverlayPlugin.CellInfo.IsMuted = (!WorkspaceManager?.UserPreferences?.AutoStartAudio) ?? videoOrOverlayPlugin.CellInfo.IsMuted;

                    if (rejoinSync)
                    {
                        videoOrOverlayPlugin.CellInfo.IsInSyncGroup = true;
                        videoOrOverlayPlugin.CellInfo.RejoinSync = true;
                    }

                    videoOrOverlayPlugin.PixelSearchViewModel.IsEnabled = false;
                    return videoOrOverlayPlugin.PixelSearchViewModel.Reset();
                }, false);

                if (selectCell)
                {
                    _navigationManager.SelectCell((uint)cellIndex, this);
                }

                if (sendCollabTabNotification)
                {
                    ProcessSendCollabTabNotification();
                }
            }
        }

        private async Task<VideoCellViewModel> CreateNewVideoCell(ISerCell cellInfo, ISerCellDefinition cellDefinition, string dataSourceId, VideoRotation rotation, StorageSource dataStorageSource)
        {
            // The cell info is rewritten for video. Both playback states are cleared, and callers
            // set a new single playback state after creation.
            cellInfo.ContentType = CellContentType.Video;
            cellInfo.PreviousDataSourceID = cellInfo.DataSourceID;
            cellInfo.DataSourceID = dataSourceId;
            cellInfo.VideoRotation = (int)rotation;
            // SWARM-2214: If 'Play Audio on Select (This tab only)' preference is enabled, the
            // underlying (Rialto) state needs to be synchronized with the global preference.
            cellInfo.IsMuted = !WorkspaceManager.UserPreferences.AutoStartAudio;
            cellInfo.DataStorageSource = dataStorageSource;
            cellInfo.CollaborativePlaybackState = null;
            cellInfo.SinglePlaybackState = null;

            var context = new ViewModelContext(
                new Dictionary<string, object> {
                    {CellViewModelBase.CellDefinitionKey, cellDefinition},
                    {CellViewModelBase.CellInfoKey, cellInfo}
                });

            VideoCellViewModel videoVm = null;

            // The video view model has to be located on the UI thread. The await returns once the
            // locator has run, so videoVm is set before it is returned.
            await Dispatcher.InvokeAsync(() =>
            {
                // This code is executed on the UI thread.
                videoVm = ViewModelLocator.LocateViewModel<VideoCellViewModel>(context);
            }, DispatcherPriority.Normal);

            return videoVm;
        }

        /// <summary>
        /// Loads a given plugin into a given cell
        /// </summary>
        /// <param name="cell">Cell instance to load the plugin into</param>
        /// <param name="plugin">IPluginStart info that represents what should be loaded</param>
        public void LoadPlugin(CellViewModelBase cell, IPluginStartInfo plugin)
        {
            if (null == cell || null == plugin)
            {
                return;
            }

            var cellIndex = CellViewModels.IndexOf(cell);
            if (cellIndex == -1)
            {
                return;
            }

            // Plugin identity is written into the shared cell info before the new view model is
            // located, because the new view model is built from that same info. PluginState is
            // reset so no state from an earlier plugin is carried over.
            cell.CellInfo.PluginID = plugin.ID;
            cell.CellInfo.PluginKey = plugin.Key;
            cell.CellInfo.PluginState = string.Empty;

            //if this is an overlay plugin add that into the cell
            if (plugin.Type == PluginType.Overlay)
            {
                cell.CellInfo.ContentType = CellContentType.Overlay;

                var context = new ViewModelContext(
                        new Dictionary<string, object> {
                            {CellViewModelBase.CellDefinitionKey, cell.CellDefinition},
                            {CellViewModelBase.CellInfoKey, cell.CellInfo}
                        });

                var overlayPluginVm = ViewModelLocator.LocateViewModel<OverlayPluginCellViewModel>(context);
                // An overlay plugin wraps the existing video, so the old cell is cleaned up only
                // when it is not a VideoCellViewModel. That keeps a running video from being torn
                // down. A generic plugin replaces the cell fully, so the old cell is always
                // cleaned up.
                SwapCellContents(cellIndex, overlayPluginVm, !(cell is VideoCellViewModel));
            }
            //if it's a generic plugin replace the entire cell with the plugin view
            else if (plugin.Type == PluginType.Generic)
            {
                cell.CellInfo.ContentType = CellContentType.Plugin;

                var context = new ViewModelContext(
                        new Dictionary<string, object> {
                            {CellViewModelBase.CellDefinitionKey, cell.CellDefinition},
                            {CellViewModelBase.CellInfoKey, cell.CellInfo}
                        });

                var pluginVm = ViewModelLocator.LocateViewModel<PluginCellViewModel>(context);

                SwapCellContents(cellIndex, pluginVm, true);
            }
            else
            {
                // Only Overlay and Generic plugin types are handled. Any other type throws before
                // the selection changes.
                throw new NotImplementedException($"Unsupported plugin type {plugin.Type}.");
            }

            _navigationManager.SelectCell((uint)cellIndex, this);
        }

        /// <summary>
        /// Loads a specific video source into a specific cell
        /// </summary>
        public virtual Task LoadVideo(LoadVideoParameter parameter)
        {
            CellViewModelBase cell = parameter.Cell;

            if (null == cell)
            {
                return Task.CompletedTask;
            }

            var cellIndex = CellViewModels.IndexOf(cell);
            if (cellIndex == -1)
            {
                return Task.CompletedTask;
            }

            // only allow investigation tabs to load archived video
            if (!(this is InvestigationTabViewModel) && parameter.DataStorageSource != StorageSource.SmartStore)
            {
                parameter.DataStorageSource = StorageSource.SmartStore;
            }

            // Note: parameter.DataSource can be null, and that's ok.  That's the way we auto-stop video (by not specifying a new video to play)
            var dataSourceId = parameter.DataSource?.ID;

            return LoadVideo(cell, dataSourceId, parameter.AutoMaximizeMode, parameter.AutoPtzMode, parameter.ToPlaybackState(), true, VideoRotation.Rotation0, parameter.SelectCell, parameter.DataStorageSource);
        }

        private void ReceiveLoadPluginMessage(LoadPluginMessage message)
        {
            Log.DebugFormat2("Cell={0}, Plugin={1}", message.Cell, message.Plugin);

            var cell = message.Cell;
            var plugin = message.Plugin;
            LoadPlugin(cell, plugin);
        }

        /// <summary>
        /// Converts cell view model inside a given message into a video cell preserving cell's index and other properties.
        /// </summary>
        private void ReceiveSwapCellTypeMessage(SwapCellTypeMessage<VideoCellViewModel> message)
        {
            SwapCellTypeForVideoCell(message.Cell);
        }

        /// <summary>
        /// Converts cell view model inside a given message into a video cell preserving cell's index and other properties.
        /// </summary>
        public void SwapCellTypeForVideoCell(CellViewModelBase cell, ISerPlaybackState singlePlaybackStateToRestore = null)
        {
            // If we're a null cell, then never mind.
            if (null == cell)
            {
                return;
            }

            var cellIndex = CellViewModels.IndexOf(cell);
            if (cellIndex == -1)
            {
                return;
            }

            cell.CellInfo.ContentType = CellContentType.Video;
            cell.CellInfo.DataSourceID = cell.CellInfo.DataSourceID;

            var context = new ViewModelContext(
                // load a video cell with the same info as provided by the specified cell
                new Dictionary<string, object> {
                    {CellViewModelBase.CellDefinitionKey, cell.CellDefinition},
                    {CellViewModelBase.CellInfoKey, cell.CellInfo}
                });

            var videoVm = ViewModelLocator.LocateViewModel<VideoCellViewModel>(context);

            // If we have a playback state that we want to restore, then use it.
            if (null != singlePlaybackStateToRestore)
            {
                videoVm.AddVideoPlayParameter = singlePlaybackStateToRestore.PlayParameter;
                videoVm.CellInfo.SinglePlaybackState = singlePlaybackStateToRestore;
            }

            //replace the old cell position with the new one

            // NOTE : This code originally did not include xTab / Overlay Plugin logical merging code in
            // SwapCellContents.  The changed behavior will render any plugin created when switching from
            // video to Plugin in its canonical place in the xTab / Overlay logical structure.  The no-arg version
            // of LoadVideo processes the same logic (and is called via the LoadVideoRequestContainer), but this
            // code was not reached when converting a plugin back to video using the mouse right-click menu. The
            // change was made to maintain logical consistency for the cell swap and clean up resources created
            // by the plugin (e.g. external UI) that are not automatically released.
            SwapCellContents(cellIndex, videoVm, true);

            // The old cell is told it is ready for shutdown only after the swap, so listeners
            // release it once it has left the collection.
            if (cell is ICanShutdown shutdown)
            {
                // Note: We need to raise the ready for shutdown event to notify any listeners that the current cell
                // is ready for cleanup.
                shutdown.RaiseReadyForShutdown();
            }
        }

        private void OnMaximizedCellChangedEventReceived(CellViewModelBase maximizedCellViewModel)
        {
            MaximizedCellChanged?.Invoke(this, new MaximizedCellChangedEventArgs(maximizedCellViewModel));
        }

        /// <summary>
        /// We need to add a new cell at the existing location and remove the existing cell.
        /// </summary>
        /// <param name="index">Cell index</param>
        /// <param name="newCell">Cell info of the new cell</param>
        /// <param name="cleanupOldCell">
        /// If true, will also clean up the source ViewModel in async. if false it will just unsubscribe the
        /// events and let the garbage collector to get rid of the cell.
        /// Don't pass 'true' for context-swapping operations as it will kill the video playback.
        /// </param>
        /// <param name="doReload">Whether or not function should call reload cell after swap</param>
        /// <param name="unloadOldCell">Whether or not function should unload old cell after swap</param>
        /// <param name="backupSyncPlaybackState">Should backup the (synchronous) playback state</param>
        /// <param name="sendCollabTabNotification">Wether to send a notification immediately when the cell content is updated in order to start collaboration or not (defaults to true)</param>
        internal void SwapCellContents(int index,
            CellViewModelBase newCell,
            bool cleanupOldCell = false,
            bool doReload = true,
            bool unloadOldCell = true,
            bool backupSyncPlaybackState = true,
            bool sendCollabTabNotification = true)
        {
            // Only the upper bound is checked; callers pass indexes that come from IndexOf after a
            // -1 check.
            if (index >= CellViewModels.Count)
            {
                Log.Error($"Incorrect cell view model index '{index}'. " +
                          $"Only {CellViewModels.Count} in the collection.");
                return;
            }

            // A cleaned-up view model cannot be reused, so the swap is refused and logged instead
            // of inserting a dead cell.
            if (newCell == null || newCell.IsCleanedUp)
            {
                Log.Error("Cannot swap a cell where IsCleanedUp is true.");
                return;
            }

            var oldCell = CellViewModels[index];
            if (oldCell == null)
            {
                Log.Error($"Null cell at index {index}");
                return;
            }

            bool isOldCellMaximized = oldCell.IsMaximizedCellActivated;
            bool isNewCellMaximized = newCell.IsMaximizedCellActivated;

            // If either cell is maximized, both need their maximized state refreshed.
            if (isOldCellMaximized || isNewCellMaximized)
            {
                newCell.IsMaximizedCellRefreshActivated = true;
                oldCell.IsMaximizedCellRefreshActivated = true;
            }

            // If the outgoing cell was selected, make sure the incoming one is.
            if (oldCell.IsSelected)
            {
                oldCell.IsSelected = false;
                newCell.IsSelected = true;
            }

            // PTZ memory on the outgoing cell is cleared only when that cell is being cleaned up.
            // On context-swapping swaps, it is kept so the PTZ state can carry over.
            if (oldCell.CellInfo.PreviousPtzStatus != PtzStatus.Off && cleanupOldCell)
            {
                oldCell.CellInfo.PreviousPtzStatus = PtzStatus.Off;
                oldCell.CellInfo.PreviousPtzState = null;
                oldCell.CellInfo.IsInLinkedPtzMode = false;
            }

            if (newCell is VideoCellViewModelBase swapVideo)
            {
                // Storage source rules for incoming video: non-investigation tabs always use
                // SmartStore. Investigation tabs also move to SmartStore when the source supports
                // edge storage and CameraEdge is currently selected.
                if (swapVideo.SelectedDataStorageSource != StorageSource.SmartStore &&
                    !(this is InvestigationTabViewModel))
                {
                    swapVideo.SelectedDataStorageSource = StorageSource.SmartStore;
                }
                else if (this is InvestigationTabViewModel
                         && swapVideo.DataSource != null
                         && swapVideo.DataSource.SupportsEdgeStorage
                         && swapVideo.SelectedDataStorageSource == StorageSource.CameraEdge)
                {
                    swapVideo.SelectedDataStorageSource = StorageSource.SmartStore;
                }
            }

            // At this point, it's safe to switch from the old cell to the new one and "make it live".  We need
            // to make sure that new cell release the old cell before any sync request causes the former tab/
            // with the old cell to become visible.
            var swapRequest = new SwapCellRequest(newCell, oldCell, this);
            // The swap request is registered before the collections change so that the cell swap
            // manager can tie the old and new cells together before any sync request makes the old
            // cell's tab visible again. RunSwapRequest and ReloadAsync below both run this
            // request.
            _cellSwapManager.RegisterSwapRequest(swapRequest);

            // Record the cell context (definition) and keep them safe for a moment
            var cellDefinition = CellViewModelsInternal[index].CellDefinition;
            // The definition is read before RemoveCellViewModelAt because after the removal and
            // the insert at the same index, CellViewModelsInternal[index] holds the new cell. The
            // new cell then takes over the old slot's definition on the next step.
            RemoveCellViewModelAt(index, backupSyncPlaybackState);
            AddCellViewModel(newCell, index);

            // Raise the swapped event for children containers to be notified that this cell has been swapped
            // so that it can dispose properly its registered resources
            oldCell.RaiseSwappedEvent();

            newCell.CellDefinition = cellDefinition;

            // Set the cell in the tab definition
            while (TabDefinition.Tab.Cells.Count <= index)
            {
                TabDefinition.Tab.Cells.Add(WorkspaceManager.CreateCell());
            }

            try
            {
                // A failed write to the tab definition is only logged at debug level. The
                // view-model swap above has already happened and is not undone.
                TabDefinition.Tab.Cells[index] = newCell.CellInfo;
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }

            // Let's re-load the cell with the new content
            if (doReload)
            {
                // Run on main thread to ensure ordering with LoadVideo requests.
                Dispatcher.InvokeAsync<Task>(swapRequest.ReloadAsync, DispatcherPriority.Input);
                return;
            }

            _cellSwapManager.RunSwapRequest(newCell);

            if (sendCollabTabNotification)
            {
                ProcessSendCollabTabNotification();
            }
        }

        private void ReceiveTabSavedMessage(TabSavedMessage msg)
        {
            if (msg.Tab == this)
            {
                OnSaved();
            }
            else
            {
                // Another tab saved with the same TabID: a clone of its saved definition is copied
                // so that this tab's baseline matches without sharing the instance.
                if (SavedDefinition != null && msg != null && msg.Tab != null && msg.Tab.SavedDefinition != null)
                {
                    if (SavedDefinition.TabID == msg.Tab.SavedDefinition.TabID)
                    {
                        SavedDefinition = msg.Tab.SavedDefinition.Clone() as TabDefinitionModel;
                    }
                }
            }
        }

        /// <summary>
        /// Cancel an in-progress tab save.
        /// </summary>
        public void CancelTabSave()
        {
            SaveStatus = InvestigationSaveStatus.None;
        }

        private void ReceiveCellSelectedMessage(CellSelectedMessage cellSelectedMessage)
        {
            if (IgnoreCellSelectedMessages)
            {
                return;
            }

            try
            {
                // Focus is applied only when this tab took the selection and the message asks for
                // it. Exceptions are logged so that one failing tab does not break selection for
                // the others.
                if (SelectNewCell(cellSelectedMessage) && cellSelectedMessage.FocusCell)
                {
                    FocusSelectedCell();
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception while selecting cell.", e);
            }
        }

        /// <summary>
        /// Sets (if one is available) focus the selected cell.
        /// </summary>
        private void FocusSelectedCell()
        {
            var selectedCell = _navigationManager.SelectedCell;
            if (null != selectedCell && selectedCell.TabViewModel == this)
            {
                (((selectedCell.CellViewModel).ParentDetail as CellViewBase))?.SetKeyboardFocus();
            }
        }

        private bool SelectNewCell(CellSelectedMessage cellSelectedMessage)
        {
            var tabViewModel = cellSelectedMessage.ActiveTabViewModel;
            var selectedCellIndex = cellSelectedMessage.SelectedCellIndex;

            // A pending next/previous source change is cancelled when selection moves to a
            // different cell index.
            _tabCellNextPreviousHelper.CancelIfCellChanged((int)selectedCellIndex);

            var wantsJoystickOrKeyboardInput = false;

            // The previous selection is read before any change. Its joystick/keyboard flag is kept
            // so it can be restored if the same cell is selected again.
            var currentSelectedCellViewModel = FindSelected();
            if (null != currentSelectedCellViewModel)
            {
                wantsJoystickOrKeyboardInput = currentSelectedCellViewModel.WantsJoystickOrKeyboardInput;

                currentSelectedCellViewModel.IfType<VideoCellViewModelBase>(vb => vb.JumpToJoystickHandler.StopMovement());
                currentSelectedCellViewModel.IfType<VideoCellViewModelBase>(vb =>
                {
                    // Leaving a cell that had joystick or keyboard input in PTZ or playback mode
                    // hands the global PTZ controller back to the null controller and returns the
                    // cell to navigation input.
                    if (vb.WantsJoystickOrKeyboardInput && (vb.IsInPtzMode || vb.IsPlaybackMode()))
                    {
                        // Turn off PTZ and Playback
                        CurrentPtzController.PtzController = NullPtzController.Instance;
                        currentSelectedCellViewModel.WantsJoystickOrKeyboardInput = false;
                        currentSelectedCellViewModel.LastInputMode = CellInputMode.NavigationInputMode;
                    }
                });
                Messenger.Send(new CloseJumpToTimePopupMessage());
                Log.Debug("Tab:" + DisplayName + "  IsSelected:FALSE");
                currentSelectedCellViewModel.IsSelected = false;
            }

            // If we're on a new tab, we out.
            if (tabViewModel != null && !tabViewModel.Equals(this))
            {
                if (null != currentSelectedCellViewModel)
                {
                    //Clear the preview dialog if tab switched
                    currentSelectedCellViewModel.HideCellCallUpDialog();
                    UpdateCellRefreshRate(currentSelectedCellViewModel as VideoCellViewModelBase);
                }

                return false;
            }
            // Mark the correct cell as selected.
            var cellViewModel = FindByIndex(selectedCellIndex);

            if (cellViewModel != null)
            {
                TabDefinition.Tab.ActiveCellIndex = selectedCellIndex;

                Log.Debug("Tab:" + DisplayName + "  IsSelected:TRUE  Cell:" + selectedCellIndex);

                cellViewModel.IsSelected = true;

                if (currentSelectedCellViewModel != null && !ReferenceEquals(currentSelectedCellViewModel, cellViewModel))
                {
                    //Clear the preview dialog if cell is changing
                    currentSelectedCellViewModel.HideCellCallUpDialog();
                    UpdateCellRefreshRate(currentSelectedCellViewModel as VideoCellViewModelBase);
                }
                if (ReferenceEquals(currentSelectedCellViewModel, cellViewModel))
                {
                    cellViewModel.WantsJoystickOrKeyboardInput = wantsJoystickOrKeyboardInput;
                }
                // The global PTZ controller goes to the new cell only when it is in PTZ mode and
                // wants joystick or keyboard input.
                if (cellViewModel.IsInPtzMode && cellViewModel.WantsJoystickOrKeyboardInput)
                {
                    var ptzSubject = cellViewModel as ICanPtz;
                    if (ptzSubject != null)
                    {
                        CurrentPtzController.PtzController = ptzSubject.PtzController;
                    }
                }

                // With auto-start audio set to the selected tile, every other tile is muted, using
                // this cell's id as the exception.
                if (WorkspaceManager?.UserPreferences?.AutoStartAudio == true
                    && WorkspaceManager?.UserPreferences?.AutoPlayAudioOption == AutoPlayAudioOptions.ThisSelectedTile)
                {
                    // SWARM-2214: If the 'This Selected Tile' option is set for the 'Play Audio' setting,
                    // all other selected tiles audio need to be muted.
                    Messenger.Send((new MuteAllMessage(cellViewModel.CellInfo.Id)));
                }
            }

            return true;
        }

        private void ReceiveRequestCellSelectedMessage(RequestCellSelectedMessage requestCellSelectedMessage)
        {
            // Requests that arrive before the cells collection exists are dropped.
            if (null == CellViewModels)
            {
                // Tab not initialized yet.
                return;
            }

            var cellViewModel = CellViewModels.FirstOrDefault(x => Guid.Equals(x.CellInfo.Id, requestCellSelectedMessage.CellId));
            if (null != cellViewModel)
            {
                // Find the cell index and send the message to select the cell.
                var index = CellViewModels.IndexOf(cellViewModel);
                if (index >= 0)
                {
                    _navigationManager.SelectCell((uint)index, this);
                }
            }
        }

        /// <summary>
        /// Receive a message to close a cell.
        /// </summary>
        /// <param name="cellCloseMessage">Message to process.</param>
        protected async Task ReceiveCellCloseMessage(CellCloseMessage cellCloseMessage)
        {
            // Validate message input.
            var cell = cellCloseMessage.Cell;
            // Only cells owned by this tab are closed. Maximized mode is exited first so the view
            // is not left showing a closed cell.
            if (null == cell || !CellViewModels.Contains(cell))
            {
                return;
            }

            // If it's the current maximized cell, then exit the maximized mode (for this client).
            if (cell.IsMaximizedCellActivated)
            {
                cell.ExitMaximizedCellCommand.Execute(null);
            }

            // Close the cell content and release the resources needed to support the cell.
            try
            {
                await CloseCell(cell);
            }
            catch (Exception e)
            {
                // Close failures are logged at info level and not rethrown, because the message
                // handler has no caller to report them to.
                Log.InfoException(e);
            }
        }

        /// <summary>
        /// Process the DisconnectAllMessage.
        /// </summary>
        /// <param name="msg">Command message</param>
        private async void ReceiveDisconnectAllMessage(DisconnectAllMessage msg)
        {
            await DisconnectAll();
        }

        /// <summary>
        /// Load next data source for currently selected cell
        /// </summary>
        public void LoadNextDataSource()
        {
            // The helper runs on the dispatcher, so it touches cells from the UI thread.
            Dispatcher.Dispatch(() => _tabCellNextPreviousHelper.LoadNextDataSource());
        }

        /// <summary>
        /// Load previous data source for currently selected cell
        /// </summary>
        public void LoadPreviousDataSource()
        {
            Dispatcher.Dispatch(() => _tabCellNextPreviousHelper.LoadPreviousDataSource());
        }

        /// <summary>
        /// Navigate left
        /// </summary>
        public void NavigateLeft()
        {
            // Navigation needs a selected cell in this tab, and the cell can block it through
            // AllowNavigation, for example while it is using input itself.
            var cell = FindSelected();
            if (null == cell)
            {
                return;
            }

            if (cell.AllowNavigation())
            {
                _navigationManager.NavigateLeft();
            }
        }
        /// <summary>
        /// Navigate right
        /// </summary>
        public void NavigateRight()
        {
            var cell = FindSelected();
            if (null == cell)
            {
                return;
            }

            if (cell.AllowNavigation())
            {
                _navigationManager.NavigateRight();

            }
        }

        /// <summary>
        /// Navigate up
        /// </summary>
        public void NavigateUp()
        {
            var cell = FindSelected();
            if (null == cell)
            {
                return;
            }

            if (cell.AllowNavigation())
            {
                _navigationManager.NavigateUp();

            }
        }

        /// <summary>
        /// Navigate down
        /// </summary>
        public void NavigateDown()
        {
            var cell = FindSelected();
            if (null == cell)
            {
                return;
            }

            if (cell.AllowNavigation())
            {
                _navigationManager.NavigateDown();

            }
        }
    }
}
