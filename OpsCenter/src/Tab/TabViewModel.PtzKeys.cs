/*
 * Routes keyboard input aimed at a tab's selected cell to PTZ camera control, playback control or
 * grid navigation. It also keeps the maximized-cell state, cell audio and sync playback state in
 * step, and sends tab-change notifications. Most handlers first check the cell's
 * WantsJoystickOrKeyboardInput. They then pick PTZ when the cell is in PTZ mode and implements
 * ICanPtz, or playback when it implements ICanDoPlayback. Key-down handlers start a pan, tilt or
 * zoom, and the matching key-up handlers send the controller's Stop to end it. Exceptions from PTZ
 * calls are handed to the cell's ExceptionCellNotificationConverter instead of leaving the
 * handler.
 */
using System.Threading;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Messages;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.FullScreen;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.Interfaces.Devices;

namespace Dranetia.Phoenix.UI.Tab
{
    public partial class TabViewModel : TabViewModelBase, IDropTarget, ICellParentTabViewModel, ICustomTabControlViewModel
    {
        /// <summary>
        /// Tilts down on key-down only when the cell takes joystick or keyboard input and is a PTZ
        /// cell in PTZ mode; otherwise the key does nothing here, and grid navigation for this key
        /// is left to ArrowDownKeyUp.
        /// </summary>
        private void ArrowDownKeyDown(CellViewModelBase currentCell)
        {
            if (currentCell.WantsJoystickOrKeyboardInput)
            {
                if (currentCell.IsInPtzMode && currentCell is ICanPtz)
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.PanTilt.TiltDown();
                    }
                    catch (Exception ex)
                    {
                        // A failing tilt command is passed to the cell's own notification
                        // converter, so the key handler itself does not throw.
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
            }
        }

        /// <summary>
        /// On key-up, a PTZ cell gets Stop, which ends any movement still running. A cell in
        /// playback mode maps modifiers in a fixed order: Alt steps one frame back, Ctrl jumps to
        /// the clip start or previous clip, Shift+B goes to the previous bookmark, and anything
        /// else starts fast reverse. Because Alt is tested first, Alt+Ctrl is treated as a frame
        /// step.
        /// </summary>
        private void ArrowLeftKeyUp(CellViewModelBase currentCell)
        {
            if (currentCell.WantsJoystickOrKeyboardInput)
            {
                if (currentCell.IsInPtzMode && currentCell is ICanPtz)
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Stop();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
                else if (currentCell is ICanDoPlayback && ((ICanDoPlayback)currentCell).IsPlaybackMode())
                {
                    var canPlaybackCell = currentCell as ICanDoPlayback;

                    // The Shift branch needs the B key to be held as well, so Shift on its own
                    // falls through to fast reverse.
                    if (KeysDown.IsAltKeyHeldDown())
                    {
                        ExecuteFrameReverseCommand();
                    }
                    else if (KeysDown.IsCtrlKeyHeldDown())
                    {
                        var playbackManager = canPlaybackCell.GetCurrentPlaybackManager() as PlaybackManagerBase;
                        if (playbackManager != null)
                        {
                            // After the jump, playback is paused, so the view rests on the new
                            // position rather than playing on from it.
                            playbackManager.ScrubberViewModel.JumpToClipStartOrPreviousClip();
                            playbackManager.Pause(true);
                        }
                    }
                    else if (KeysDown.IsShiftKeyHeldDown() && Keyboard.IsKeyDown(Key.B))
                    {
                        ExecutePreviousBookmark();
                    }
                    else
                    {
                        ExecuteFastReverseCommand();
                    }
                }

            }
            else if (currentCell.AllowNavigation())
            {
                if (currentCell is ICanDoPlayback)
                {
                    var canPlaybackCell = currentCell as ICanDoPlayback;

                    if (KeysDown.IsAltKeyHeldDown())
                    {
                        ExecuteFrameReverseCommand();
                    }
                    else if (KeysDown.IsCtrlKeyHeldDown())
                    {
                        var playbackManager = canPlaybackCell.GetCurrentPlaybackManager() as PlaybackManagerBase;
                        if (playbackManager != null)
                        {
                            playbackManager.ScrubberViewModel.JumpToClipStartOrPreviousClip();
                            playbackManager.Pause(true);
                        }
                    }
                    else if (KeysDown.IsShiftKeyHeldDown() && Keyboard.IsKeyDown(Key.B))
                    {
                        ExecutePreviousBookmark();
                    }
                    else
                    {
                        _navigationManager.NavigateLeft(false);
                    }
                }
                else
                {
                    // A cell with no playback capability always moves the selection left.
                    _navigationManager.NavigateLeft(false);
                }
            }
        }

        /// <summary>
        /// Mirrors ArrowLeftKeyUp in the forward direction: PTZ Stop, then Alt steps a frame
        /// forward, Ctrl jumps to the clip end or next clip, Shift+B goes to the next bookmark, and
        /// anything else fast-forwards or navigates right. Unlike the left key, the Ctrl jump here
        /// is not followed by a pause.
        /// </summary>
        private void ArrowRightKeyUp(CellViewModelBase currentCell)
        {
            if (currentCell.WantsJoystickOrKeyboardInput)
            {
                if (currentCell.IsInPtzMode && currentCell is ICanPtz)
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Stop();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
                else if (currentCell is ICanDoPlayback && ((ICanDoPlayback)currentCell).IsPlaybackMode())
                {
                    var canPlaybackCell = currentCell as ICanDoPlayback;

                    if (KeysDown.IsAltKeyHeldDown())
                    {
                        ExecuteFrameForwardCommand();
                    }
                    else if (KeysDown.IsCtrlKeyHeldDown())
                    {
                        var playbackManager = canPlaybackCell.GetCurrentPlaybackManager() as PlaybackManagerBase;
                        if (playbackManager != null)
                        {
                            // No Pause follows this jump, so the playback state after it is
                            // whatever the scrubber leaves.
                            playbackManager.ScrubberViewModel.JumpToClipEndOrNextClip();
                        }
                    }
                    else if (KeysDown.IsShiftKeyHeldDown() && Keyboard.IsKeyDown(Key.B))
                    {
                        ExecuteNextBookmark();
                    }
                    else
                    {
                        ExecuteFastForwardCommand();
                    }
                }
            }
            else if (currentCell.AllowNavigation())
            {
                if (currentCell is ICanDoPlayback)
                {
                    var canPlaybackCell = currentCell as ICanDoPlayback;

                    if (KeysDown.IsAltKeyHeldDown())
                    {
                        ExecuteFrameForwardCommand();
                    }
                    else if (KeysDown.IsCtrlKeyHeldDown())
                    {
                        var playbackManager = canPlaybackCell.GetCurrentPlaybackManager() as PlaybackManagerBase;
                        if (playbackManager != null)
                        {
                            playbackManager.ScrubberViewModel.JumpToClipEndOrNextClip();
                        }
                    }
                    else if (KeysDown.IsShiftKeyHeldDown() && Keyboard.IsKeyDown(Key.B))
                    {
                        ExecuteNextBookmark();
                    }
                    else
                    {
                        _navigationManager.NavigateRight(false);
                    }
                }
                else
                {
                    _navigationManager.NavigateRight(false);
                }
            }
        }

        /// <summary>
        /// The handler is async void so it can await the PTZ Stop and playback Play. In playback
        /// mode, up resumes play; when the cell does not take keyboard input, the key navigates up
        /// instead.
        /// </summary>
        private async void ArrowUpKeyUp(CellViewModelBase currentCell)
        {
            if (currentCell.WantsJoystickOrKeyboardInput)
            {
                if (currentCell.IsInPtzMode && currentCell is ICanPtz)
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        await canPtzCell.PtzController.Stop();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
                else if (currentCell is ICanDoPlayback && ((ICanDoPlayback)currentCell).IsPlaybackMode())
                {
                    var playbackManager = (currentCell as ICanDoPlayback).GetCurrentPlaybackManager() as IPlaybackManager;
                    try
                    {
                        // Only TaskCanceledException is caught around Play, and it is only logged
                        // at debug level.
                        await playbackManager.Play(true);
                    }
                    catch (TaskCanceledException)
                    {
                        Log.Debug("Play command cancelled.");
                    }

                    // The collaboration notification is sent after Play completes or is cancelled,
                    // so the shared tab data reflects the new playback state either way.
                    ProcessSendCollabTabNotification();
                }
            }
            else if (currentCell.AllowNavigation())
            {
                _navigationManager.NavigateUp(false);
            }
        }

        /// <summary>
        /// Counterpart of ArrowUpKeyUp. A PTZ cell gets Stop, which ends the tilt started by
        /// ArrowDownKeyDown. A playback cell is paused, and any other cell navigates down when
        /// navigation is allowed.
        /// </summary>
        private async void ArrowDownKeyUp(CellViewModelBase currentCell)
        {
            if (currentCell.WantsJoystickOrKeyboardInput)
            {
                if (currentCell.IsInPtzMode && currentCell is ICanPtz)
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        await canPtzCell.PtzController.Stop();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
                else if (currentCell is ICanDoPlayback && ((ICanDoPlayback)currentCell).IsPlaybackMode())
                {
                    var playbackManager = (currentCell as ICanDoPlayback).GetCurrentPlaybackManager() as IPlaybackManager;
                    try
                    {
                        await playbackManager.Pause(true);
                    }
                    catch (TaskCanceledException)
                    {
                        Log.Debug("Pause command cancelled.");
                    }

                    // Sent whether the pause finished or was cancelled, as in ArrowUpKeyUp.
                    ProcessSendCollabTabNotification();
                }
            }
            else if (currentCell.AllowNavigation())
            {
                _navigationManager.NavigateDown(false);
            }
        }

        /// <summary>
        /// Starts focusing in on the selected cell's camera.
        /// </summary>
        public void ExecuteFocusIn()
        {
            // FindSelected may return null, in which case focus commands are silently ignored.
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                // A PTZ cell in PTZ mode qualifies first. Otherwise a fixed encoder whose embedded
                // controller reports a focus limit also qualifies.
                if ((currentCell.IsInPtzMode && currentCell is ICanPtz)
                    || IsFixedCameraAndCapableOfFocus(currentCell))
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Focus.FocusIn();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Starts focusing out on the selected cell's camera.
        /// </summary>
        public void ExecuteFocusOut()
        {
            // Same selection rule as ExecuteFocusIn, but the lens is driven the other way.
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if ((currentCell.IsInPtzMode && currentCell is ICanPtz)
                    || IsFixedCameraAndCapableOfFocus(currentCell))
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Focus.FocusOut();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Stops focusing on the selected cell's camera.
        /// </summary>
        public void ExecuteFocusStop()
        {
            // Ends a focus movement started by ExecuteFocusIn or ExecuteFocusOut under the same
            // selection rule.
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if ((currentCell.IsInPtzMode && currentCell is ICanPtz)
                    || IsFixedCameraAndCapableOfFocus(currentCell))
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Focus.Stop();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
            }
        }

        /// <summary>
        /// This is used to see if we have a camera that doesn't support ptz, for the focus functions above.
        /// In case of the existence of both, PTZ takes precedence in these functions.
        /// </summary>
        private bool IsFixedCameraAndCapableOfFocus(CellViewModelBase currentCell)
        {
            // Returns true only for a video cell whose data source reports the FixedEncoder device
            // type and whose embedded controller has a non-null vfocus limit. A null anywhere
            // along DataSource, DeviceInfo, EmbeddedPtzController or Limits gives false.
            var cell = currentCell as VideoCellViewModelBase;
            if (cell != null
                && cell.DataSource?.DeviceInfo?.DeviceType == StreamingDeviceType.FixedEncoder)
            {
                return cell?.DataSource?.EmbeddedPtzController?.Limits?.vfocus != null;
            }
            return false;
        }

        /// <summary>
        /// Opens the iris of the selected cell's camera.
        /// </summary>
        public void ExecuteIrisOpen()
        {
            // Uses the same PTZ-first rule as the focus commands, with
            // IsFixedCameraAndCapableOfIris as the fixed-camera alternative.
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if ((currentCell.IsInPtzMode && currentCell is ICanPtz)
                    || IsFixedCameraAndCapableOfIris(currentCell))
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Iris.Open();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Closes the iris of the selected cell's camera.
        /// </summary>
        public void ExecuteIrisClose()
        {
            // Iris close, under the same selection rule as ExecuteIrisOpen.
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if ((currentCell.IsInPtzMode && currentCell is ICanPtz)
                    || IsFixedCameraAndCapableOfIris(currentCell))
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Iris.Close();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the iris movement of the selected cell's camera.
        /// </summary>
        public void ExecuteIrisStop()
        {
            // Ends an iris movement started by ExecuteIrisOpen or ExecuteIrisClose.
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if ((currentCell.IsInPtzMode && currentCell is ICanPtz)
                    || IsFixedCameraAndCapableOfIris(currentCell))
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Iris.Stop();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
            }
        }

        /// <summary>
        /// This is used to see if we have a camera that doesn't support ptz, for the iris functions above.
        /// In case of the existence of both, PTZ takes precedence in these functions.
        /// </summary>
        private bool IsFixedCameraAndCapableOfIris(CellViewModelBase currentCell)
        {
            // Same checks as IsFixedCameraAndCapableOfFocus, but it tests the viris limit instead
            // of vfocus.
            var cell = currentCell as VideoCellViewModelBase;
            if (cell != null
                && cell.DataSource?.DeviceInfo?.DeviceType == StreamingDeviceType.FixedEncoder)
            {
                return cell?.DataSource?.EmbeddedPtzController?.Limits?.viris != null;
            }
            return false;
        }

        /// <summary>
        /// The side effects in CellMaximizedInfoChanged run only when the new value differs from
        /// the stored one. PropertyChanged is raised on every set, even when the value is the same.
        /// </summary>
        public CellMaximizedModel CellMaximizedInfo
        {
            get => _cellMaximizedInfo;
            set
            {
                if (_cellMaximizedInfo != value)
                {
                    // The old model is captured before the field is overwritten, so the change
                    // handler can update both the previously maximized cell and the new one.
                    var oldMaximizedModel = _cellMaximizedInfo;
                    _cellMaximizedInfo = value;

                    CellMaximizedInfoChanged(oldMaximizedModel, _cellMaximizedInfo);
                }

                NotifyPropertyChanged(nameof(CellMaximizedInfo));
            }
        }

        /// <summary>
        /// Event for when maximized cell is changed.
        /// </summary>
        private void CellMaximizedInfoChanged(CellMaximizedModel oldMaximizedModel, CellMaximizedModel newMaximizedModel)
        {
            // Both the old and new maximized cells are told the layout changed. Either may be
            // null: null old means nothing was maximized, and null new means the tab is being
            // unmaximized.
            oldMaximizedModel?.MaximizedCellViewModel.CellLocationChanged(CurrentLayout);
            newMaximizedModel?.MaximizedCellViewModel.CellLocationChanged(CurrentLayout);
            bool maximizedCellExists = newMaximizedModel != null;
            // The tab definition stores the maximized cell's position in CellViewModels, or null
            // when no cell is maximized. This lets the maximized state persist with the tab.
            TabDefinition.Tab.MaximizedCellIndex = maximizedCellExists ? CellViewModels.IndexOf(newMaximizedModel.MaximizedCellViewModel) : (int?)null;
            UpdateAudioOnMaximimzeUnmaximize(newMaximizedModel, maximizedCellExists);
            ProcessSendCollabTabNotification();
        }

        private void UpdateAudioOnMaximimzeUnmaximize(CellMaximizedModel newMaximizedModel, bool maximizedCellExists)
        {
            // The video cells are copied to a list once, so both branches work on the same set of
            // cells.
            var videoCellVMs = CellViewModels.OfType<VideoCellViewModelBase>().ToList();

            if (maximizedCellExists)
            {
                //Mute audio on all except new maximized cell
                foreach (var videoCell in videoCellVMs.Where(cvm => cvm != newMaximizedModel.MaximizedCellViewModel))
                {
                    // While a cell is maximized, every other video cell's audio is stopped,
                    // leaving only the maximized cell playing sound.
                    videoCell.AudioViewModel.Stop();
                }
            }
            else
            {
                //Refresh audio on all cell when unmaximized 
                foreach (var cell in videoCellVMs)
                {
                    // On unmaximize, each cell's RestoreAudio task is started through RunAsync
                    // without being awaited, so this method returns before audio is back.
                    Dranetia.Phoenix.Common.Extensions.TaskExtensions.RunAsync(cell.RestoreAudio());
                }
            }
        }

        private VideoCellViewModelBase GetCurrentVideoCellViewModel()
        {
            // Null when nothing is selected or the selected cell is not a video cell.
            return FindSelected() as VideoCellViewModelBase;
        }

        private void ExecuteToggleSourceTooltip()
        {
            // Does nothing when the selection is not a video cell.
            var currentVideoCell = GetCurrentVideoCellViewModel();
            if (currentVideoCell != null)
            {
                currentVideoCell.ExecuteToggleSourceTooltip();
            }
        }

        private void ExecuteCloseSourceTooltip()
        {
            // Closes the tooltip by the key used when keyboard navigation opened it, so tooltips
            // opened in other ways are not closed here.
            _tooltipManager.CloseTooltip(CellCameraNameLabel.KEYBOARD_NAV_OPENED_TOOLTIP_INSTANCE_KEY);
        }

        /// <summary>
        /// Sends a notification for collaborative Tab data.
        /// </summary>
        public void ProcessSendCollabTabNotification()
        {
            // The dirty check runs before either gate, so the tab's dirty state updates even when
            // no collaboration update is sent.
            CheckIsDirty();

            if (!isCollabTabUpdateAllowed)
            {
                return;
            }

            // Don't send a tab update when changes are being applied locally to the UI.
            if (_collabTabChangeProcessor.IsProcessing)
            {
                Log.Debug("Tab update not sent, because changes are being applied.");
                return;
            }
            _collabTabManager.NotifyTabChanged(this);
        }

        /// <summary>
        /// Sends a notification of tab changes to the monitor manager.
        /// </summary>
        public void ProcessSendMonitorNotification()
        {
            // Does nothing when no monitor manager is set.
            _monitorManager?.NotifyTabChanged(this);
        }

        /// <summary>
        /// Callers can use this before GetSyncPlaybackState and RestoreSyncPlaybackState, which
        /// dereference CurrentSyncPlaybackManager without a null check.
        /// </summary>
        public bool HasCurrentSyncPlaybackManager()
        {
            return CurrentSyncPlaybackManager != null;
        }

        /// <summary>
        /// Falls back to the base representation when no tab definition is set.
        /// </summary>
        public override string ToString()
        {
            if (TabDefinition != null)
                return TabDefinition.Name;
            return base.ToString();
        }

        /// <summary>
        /// Raises TabSaveAs with the view model wrapped in event args; with no subscribers nothing
        /// happens.
        /// </summary>
        protected virtual void OnTabSaveAs(TabSaveAsWindowViewModel viewModel)
        {
            TabSaveAs?.Invoke(this, new EventArgs<TabSaveAsWindowViewModel>(viewModel));
        }

        /// <summary>
        /// Converts the current layout's ID to a CellLayout through the ToCellLayout extension.
        /// </summary>
        public override CellLayout GetCellLayout()
        {
            return CurrentLayout.ID.ToCellLayout();
        }

        /// <summary>
        /// Only Escape is handled, and any other key is ignored.
        /// </summary>
        public override void HandleKeyStroke(Key key)
        {
            if (key == Key.Escape)
                ExecuteEscapeCommand(null);
        }

        public int LayoutIndexOfCell(ISerCell cellInfo)
        {
            // Cells are matched on CellInfo with object.Equals, which also copes with null values.
            CellViewModelBase cvm = this.CellViewModels?.FirstOrDefault(vm => object.Equals(vm.CellInfo, cellInfo));
            if (cvm != null)
                return (int)cvm.CellDefinition.Index;

            // Returns -1 when there are no cell view models or no cell holds the given cell info.
            return -1;
        }

        public ISerPlaybackState GetSyncPlaybackState()
        {
            // sync playback state will include the base time but rejoinsync is
            // set on each cell here rather than being left to the value inside the
            // sync state for each tab.
            var result = CurrentSyncPlaybackManager.GetPlaybackState();

            foreach (var cvm in CellViewModels)
            {
                var vcvm = cvm as VideoCellViewModelBase;
                if (vcvm != null)
                {
                    // Flags are only ever set to true here and never cleared, so a RejoinSync
                    // already set on a cell stays set.
                    if (vcvm.CellPlaybackHelper.HasSyncPlaybackTriggered())
                    {
                        vcvm.CellInfo.RejoinSync = true;
                    }
                }
            }
            return result;
        }

        public void BackupSyncPlaybackState()
        {
            // Saves the current sync state into the tab definition. This also sets RejoinSync on
            // triggered cells as a side effect of GetSyncPlaybackState.
            TabDefinition.Tab.SyncPlaybackState = GetSyncPlaybackState();
        }

        public void RestoreSyncPlaybackState(ISerPlaybackState syncPlaybackState)
        {
            // A null state is ignored, so the manager keeps its current state.
            if (syncPlaybackState == null)
            {
                return;
            }

            // The state is applied first and then kept as the manager's SyncPlaybackState.
            CurrentSyncPlaybackManager.RestorePlaybackState(syncPlaybackState);
            CurrentSyncPlaybackManager.SyncPlaybackState = syncPlaybackState;
        }

        #region PTZ

        /// <summary>
        /// Starts a continuous zoom in when the selected cell is in PTZ mode.
        /// </summary>
        public void PageUpKeyDown()
        {
            // Only the PTZ-mode check is made here. ExecutePageUpKeyDown fetches the selection
            // again and also checks for ICanPtz before zooming.
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if (currentCell.IsInPtzMode)
                {
                    _ = (DrawingImage)Application.Current.FindResource("PtzClickZoomIn");

                    this.ExecutePageUpKeyDown();
                }
            }
        }

        /// <summary>
        /// Issues the PTZ stop command, or navigates up when the cell is not in PTZ mode.
        /// </summary>
        public void PageUpKeyUp()
        {
            // On key-up, a PTZ cell gets the stop command. Any other selected cell moves the
            // selection up in the grid, so Page Up doubles as navigation outside PTZ mode.
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if (currentCell.IsInPtzMode && currentCell is ICanPtz)
                {
                    this.ExecutePageUpKeyUp();
                }
                else
                {
                    _navigationManager.NavigateUp(false);
                }
            }
        }

        /// <summary>
        /// Starts a continuous zoom out when the selected cell is in PTZ mode.
        /// </summary>
        public void PageDownKeyDown()
        {
            // Counterpart of PageUpKeyDown for zooming out.
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if (currentCell.IsInPtzMode)
                {
                    _ = (DrawingImage)Application.Current.FindResource("PtzClickZoomOut");

                    this.ExecutePageDownKeyDown();
                }
            }
        }

        /// <summary>
        /// Issues the PTZ stop command, or navigates down when the cell is not in PTZ mode.
        /// </summary>
        public void PageDownKeyUp()
        {
            // Stops the zoom for a PTZ cell; otherwise navigates down.
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if (currentCell.IsInPtzMode && currentCell is ICanPtz)
                {
                    this.ExecutePageDownKeyUp();
                }
                else
                {
                    _navigationManager.NavigateDown(false);
                }
            }
        }

        /// <summary>
        /// Starts a continuous zoom that keeps going until a Stop is sent, normally by
        /// ExecutePageUpKeyUp.
        /// </summary>
        public void ExecutePageUpKeyDown()
        {
            var currentCell = FindSelected();
            if (currentCell != null
                && currentCell.IsInPtzMode && currentCell is ICanPtz)
            {
                var canPtzCell = currentCell as ICanPtz;
                try
                {
                    canPtzCell.PtzController.Zoom.ZoomInContinuous();
                }
                catch (Exception ex)
                {
                    currentCell.ExceptionCellNotificationConverter(ex);
                }
            }
        }

        /// <summary>
        /// Its own else branch navigates up, so calling it directly behaves like PageUpKeyUp.
        /// </summary>
        public void ExecutePageUpKeyUp()
        {
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if (currentCell.IsInPtzMode && currentCell is ICanPtz)
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Stop();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
                else
                {
                    _navigationManager.NavigateUp(false);
                }
            }
        }

        /// <summary>
        /// Starts a continuous zoom out that runs until ExecutePageDownKeyUp or StopPtz sends Stop.
        /// </summary>
        public void ExecutePageDownKeyDown()
        {
            var currentCell = FindSelected();
            if (currentCell != null
                && currentCell.IsInPtzMode && currentCell is ICanPtz)
            {
                var canPtzCell = currentCell as ICanPtz;
                try
                {
                    canPtzCell.PtzController.Zoom.ZoomOutContinuous();
                }
                catch (Exception ex)
                {
                    currentCell.ExceptionCellNotificationConverter(ex);
                }
            }
        }

        /// <summary>
        /// Stops a PTZ cell, or navigates down for any other selected cell.
        /// </summary>
        public void ExecutePageDownKeyUp()
        {
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if (currentCell.IsInPtzMode && currentCell is ICanPtz)
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Stop();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
                else
                {
                    _navigationManager.NavigateDown(false);
                }
            }
        }

        /// <summary>
        /// Unlike the Page key-up handlers, this also requires WantsJoystickOrKeyboardInput, and it
        /// never navigates.
        /// </summary>
        public void StopPtz()
        {
            var currentCell = FindSelected();
            if (currentCell != null)
            {
                if (currentCell.WantsJoystickOrKeyboardInput && currentCell.IsInPtzMode
                    && currentCell is ICanPtz)
                {
                    var canPtzCell = currentCell as ICanPtz;
                    try
                    {
                        canPtzCell.PtzController.Stop();
                    }
                    catch (Exception ex)
                    {
                        currentCell.ExceptionCellNotificationConverter(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the selected cell's controller to its home position when the cell is in PTZ mode.
        /// </summary>
        public void ExecuteHomeKeyUp()
        {
            var currentCell = FindSelected();
            if (currentCell != null && currentCell.IsInPtzMode)
            {
                var canPtzCell = currentCell as ICanPtz;
                try
                {
                    canPtzCell.PtzController.GoToHome();
                }
                catch (Exception ex)
                {
                    currentCell.ExceptionCellNotificationConverter(ex);
                }
            }
        }


        #endregion

        /// <summary>
        /// Loading the tab is delegated entirely to LoadTabDefinitionContentAsync.
        /// </summary>
        protected override Task LoadTabAsyncInternal(CancellationToken cancellationToken) => LoadTabDefinitionContentAsync();

        public virtual async Task LoadTabDefinitionContentAsync()
        {
            if (TabDefinition != null)
            {
                // Export-playlist mode is switched off and the tab mode cleared before the reload,
                // so the cells are rebuilt without either mode applied.
                await TabDefinition.SetExportPlaylistAsync(false);
                await TabDefinition.SetTabModeAsync(null);

                // The cells come back as a reload builds them from the tab (UnloadTabAsync cleared them; a sequence
                // mode gets fresh ones there, which its sequencer fills).
                await ReloadTabAsyncInternal();
            }

            // The mode's view model loads with the tab, as UnloadTabAsync unloads it (a sequence starts or resumes playing).
            if (TabModeViewModel != null)
            {
                await TabModeViewModel.LoadTabModeAsync();
            }
        }

        /// <summary>
        /// Setting this raises the change for DisplayName rather than for CustomDisplayName, so
        /// bindings to DisplayName refresh.
        /// </summary>
        public string CustomDisplayName
        {
            get { return _customDisplayName; }
            internal set
            {
                _customDisplayName = value;
                NotifyPropertyChanged(nameof(DisplayName));
            }
        }

        public bool IsConstructing
        {
            get { return _isConstructing; }
        }

        /// <summary>
        /// False when there is no sync playback manager.
        /// </summary>
        public bool IsSyncModeEnabled => CurrentSyncPlaybackManager?.IsSyncModeEnabled ?? false;

        /// <summary>
        /// Publishes a DisconnectAllMessage on the MVVM Light messenger to whatever recipients are
        /// registered for it.
        /// </summary>
        void SendDisconnectAllMessage() =>
            Messenger.Send(new DisconnectAllMessage());

        public override bool HasPlugin
        {
            get => _hasPlugin;
            // Set raises PropertyChanged only when the value actually changes.
            set => Set(ref _hasPlugin, value);
        }

        public int PluginCount
        {
            get => _pluginCount;
            set => Set(ref _pluginCount, value);
        }

        public bool IsAnyCellSelfDowngraded
        {
            get => _isAnyCellSelfDowngraded;
            set
            {
                // Set returns true only on an actual change, and only then is
                // RemoveSelfDowngradeCommand asked to re-evaluate whether it can execute.
                if (Set(ref _isAnyCellSelfDowngraded, value))
                {
                    RemoveSelfDowngradeCommand.RaiseCanExecuteChanged();
                }
            }
        }
    }
}
