/*
 * Menu and keyboard command handlers for a tab that act on the cell returned by FindSelected, or
 * on every video cell in CellViewModels. Most playback actions first ask
 * OnPerformingUserPlaybackAction for permission and, after acting, call
 * ProcessSendCollabTabNotification so the remote side sees the new tab state. RunCommand is the
 * shared path for many of them: it runs a lambda against the cell's current playback manager. Sync
 * playback is switched on and off through CurrentSyncPlaybackManager.IsSyncModeEnabled and
 * SyncPlaybackChangeMessage broadcasts. Disconnect-all goes through a confirmation dialog and a
 * DisconnectAllMessage rather than disconnecting directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;
using NodaTime;
using Keys = System.Windows.Forms.Keys;

namespace Dranetia.Phoenix.UI.Tab
{
    public partial class TabViewModel : TabViewModelBase, IDropTarget, ICellParentTabViewModel, ICustomTabControlViewModel
    {
        #region Menu commands

        /// <summary>
        /// The selected cell may be null when it is passed to the permission check; the
        /// null-conditional call then skips maximizing, so nothing happens when no cell is
        /// selected.
        /// </summary>
        private void ToggleMaximizeSelectedCell()
        {
            var currentCell = FindSelected();
            if (OnPerformingUserPlaybackAction(currentCell, UserPlaybackAction.TogglingMaximizeCell))
            {
                currentCell?.MaximizeCellCommand.Execute(null);
            }
        }

        /// <summary>
        /// Only cells that match VideoCellViewModel, including subclasses, can be disconnected. The
        /// disconnect task is started with RunAsync and not awaited, so this returns before the
        /// disconnect finishes.
        /// </summary>
        private void ExecuteDisconnectCommand()
        {
            if (!(FindSelected() is VideoCellViewModel currentCell))
            {
                return;
            }

            if (OnPerformingUserPlaybackAction(currentCell, UserPlaybackAction.DisconnectingCell))
            {
                currentCell.ExecuteDisconnectCommand().RunAsync();
            }
        }

        /// <summary>
        /// The dialog is owned by the window that holds this tab. Cancel carries no command. OK
        /// only broadcasts DisconnectAllMessage, so the actual disconnect happens wherever that
        /// message is handled.
        /// </summary>
        void ExecuteDisconnectAllCommand()
        {
            var window = WorkspaceManager.GetWindow(TabDefinition.Tab);
            _globalWindowManager.ShowConfirmationDialog(
               new ConfirmationDialogViewModel(PhoenixStrings.DisconnectAllResourcesWarningTitle,
                  PhoenixStrings.DisconnectAllResourcesWarningText,
               new DialogButtonModel(PhoenixStrings.CancelButton),
               new DialogButtonModel(PhoenixStrings.OkButton,
                  new RelayCommand(() =>
                  {
                     Messenger.Send<DisconnectAllMessage>(new DisconnectAllMessage());
                  })
               )), window);
        }

        /// <summary>
        /// When the tab has no video cell view models, the tab definition's video cells are reset
        /// to empty cell info directly, and no disconnect is awaited. Otherwise _isTabChanging is
        /// held true while the cells are disconnected in order and cleared just before the last
        /// one. For example, with 3 cells the flag is true for indexes 0 and 1 and false before
        /// awaiting index 2. With 1 cell the flag is set and cleared before its only disconnect.
        /// </summary>
        async Task DisconnectAll()
        {
            var videoSources = CellViewModels.OfType<VideoCellViewModel>().ToList();

            if (!videoSources.Any())
            {
                TabDefinition.Tab.Cells
                    .Where(c => c.ContentType == CellContentType.Video)
                    .ForEach(c => c.ResetToEmptyCellInfo());
                return;
            }

            _isTabChanging = true;
            for (var i = 0; i < videoSources.Count; i++)
            {
                if (i == videoSources.Count - 1)
                {
                    _isTabChanging = false;
                }
                var vcvm = videoSources[i];
                if (vcvm != null) { await vcvm.ExecuteDisconnectCommand(); }
            }
        }

        /// <summary>
        /// PTZ lock is refused when there is no selection, when the cell is not in PTZ mode, when
        /// it cannot do playback, or when it is currently in playback mode. Only a live PTZ cell
        /// gets past these checks.
        /// </summary>
        private void ExecuteLockPtzCommand()
        {
            var currentCell = FindSelected();
            if (currentCell == null || !currentCell.IsInPtzMode ||
                !(currentCell is ICanDoPlayback) || ((ICanDoPlayback)currentCell).IsPlaybackMode())
            {
                return;
            }

            VideoCellViewModelBase vcv = currentCell as VideoCellViewModelBase;
            if (!OnPerformingUserPlaybackAction(vcv, UserPlaybackAction.LockingPtz))
            {
                return;
            }

            vcv.LockPtzCommand.Execute(null);
        }

        /// <summary>
        /// The exact-type comparison excludes subclasses of VideoCellViewModel, unlike the pattern
        /// match used for disconnect.
        /// </summary>
        private void ExecuteToggleSyncPlaybackGroupCommand()
        {
            var selectedCell = FindSelected();
            if (selectedCell == null || selectedCell.GetType() != typeof(VideoCellViewModel))
            {
                return;
            }

            if (OnPerformingUserPlaybackAction(selectedCell, UserPlaybackAction.TogglingSyncPlayback))
            {
                ((VideoCellViewModel)selectedCell).ToggleSyncPlaybackGroup();
                ProcessSendCollabTabNotification();
            }
        }

        /// <summary>
        /// This acts as a toggle. If sync mode is on, the stop is started without awaiting and the
        /// method returns. Otherwise the broadcast enables sync, then at most the first nine video
        /// cells by CellDefinition.Index are toggled into the group. For example, cells with
        /// indexes 0 to 11 toggle 0 through 8 only.
        /// </summary>
        public virtual void ExecuteToggleSyncAllPlaybackGroupCommand()
        {
            if (CurrentSyncPlaybackManager.IsSyncModeEnabled)
            {
                StopSyncPlaybackAll().RunAsync();
                return;
            }

            Messenger.Send(new SyncPlaybackChangeMessage(true));
            foreach (var cell in CellViewModels.OfType<VideoCellViewModelBase>().OrderBy(c => c.CellDefinition.Index).Take(9))
            {
                cell.ToggleSyncPlaybackGroup();
            }

            ProcessSendCollabTabNotification();
        }

        /// <summary>
        /// Does nothing unless sync mode is enabled. The manager is taken from the first video cell
        /// whose helper reports that sync playback was triggered.
        /// </summary>
        internal async Task StopSyncPlaybackAll()
        {
            if (!CurrentSyncPlaybackManager.IsSyncModeEnabled)
            {
                return;
            }

            Messenger.Send(new SyncPlaybackChangeMessage(false));

            var playbackManager= CellViewModels.OfType<VideoCellViewModelBase>().FirstOrDefault(c => c.CellPlaybackHelper.HasSyncPlaybackTriggered())?.GetCurrentPlaybackManager();

            var tasks = new List<Task>();

            var syncPlaybackManager = playbackManager as ISyncPlaybackManager;
            if (syncPlaybackManager != null)
            {
                // The group membership is copied before StopSyncPlayback, so the loop below visits
                // the cells as they were grouped at the moment of stopping.
                var oldSyncPlaybackGroup = syncPlaybackManager.SyncPlaybackGroup.ToList();
                syncPlaybackManager.StopSyncPlayback();
                foreach (var cell in oldSyncPlaybackGroup)
                {
                    // Each former member restores its own single playback state, and its manager
                    // regains control via IsInControl. The restore tasks are collected and awaited
                    // together at the end.
                    if (!(cell is VideoCellViewModelBase videoCell)) continue;
                    tasks.Add(videoCell.RestoreSinglePlaybackState());
                    if (videoCell.PlaybackManager != null)
                    {
                        videoCell.PlaybackManager.IsInControl = true;
                    }
                }

                // This sends the disable message a second time, after the group's cells have been
                // restored.
                Messenger.Send(new SyncPlaybackChangeMessage(false));
            }
            else
            {
                // When no sync manager is found, each triggered cell is toggled on its own. The
                // query is materialized first so toggling, which may change the filter result,
                // does not alter the sequence being enumerated.
                foreach (var cell in CellViewModels.OfType<VideoCellViewModelBase>()
                    .Where(c => c.CellPlaybackHelper.HasSyncPlaybackTriggered()).ToList())
                {
                    cell.ToggleSyncPlaybackGroup();
                }
            }

            // The notification is sent before the restore tasks are awaited, so it may go out
            // while cells are still restoring.
            ProcessSendCollabTabNotification();

            if (tasks.Count > 0)
                await Task.WhenAll(tasks);
        }

        /// <summary>
        /// A null cell yields false rather than throwing.
        /// </summary>
        private bool GetPlaybackPermission(ICanDoPlayback playbackCell)
        {
            return playbackCell != null && playbackCell.PlaybackPermission;
        }

        /// <summary>
        /// VCR commands are enabled only when the selected cell supports playback and its
        /// PlaybackPermission is true. With no selection, or a non-playback cell, the result is
        /// false.
        /// </summary>
        private bool CanExecuteVcrCommand()
        {
            var currentCell = FindSelected();
            if (currentCell is ICanDoPlayback)
            {
                ICanDoPlayback playbackCell = currentCell as ICanDoPlayback;
                return GetPlaybackPermission(playbackCell);
            }
            return false;
        }

        /// <summary>
        /// This overload serves commands that take an int parameter. The argument is ignored.
        /// </summary>
        private bool CanExecuteVcrCommand(int arg)
        {
            return CanExecuteVcrCommand();
        }

        /// <summary>
        /// Reverse proceeds in live mode regardless of input focus. In playback mode it proceeds
        /// only when the cell already takes joystick or keyboard input. Holding Shift is passed as
        /// the first argument to DecrementSpeed.
        /// </summary>
        private async void ExecuteFastReverseCommand()
        {
            var currentCell = FindSelected();

            if (!(currentCell is ICanDoPlayback playbackCell) ||
                (!currentCell.WantsJoystickOrKeyboardInput && playbackCell.IsPlaybackMode()))
            {
                return;
            }

            await RunCommand(p => p.DecrementSpeed(KeysDown.IsShiftKeyHeldDown(), true, true),
                                UserPlaybackAction.FastReverse, playbackCell, currentCell);
        }

        /// <summary>
        /// Unlike fast reverse, this requires both playback mode and input focus, so it does
        /// nothing on a live cell.
        /// </summary>
        private async void ExecuteFastForwardCommand()
        {
            var currentCell = FindSelected();

            if (!(currentCell is ICanDoPlayback playbackCell) || !currentCell.WantsJoystickOrKeyboardInput ||
                !playbackCell.IsPlaybackMode())
            {
                return;
            }

            await RunCommand(p => p.IncrementSpeed(KeysDown.IsShiftKeyHeldDown(), true, true), UserPlaybackAction.FastForward, playbackCell, currentCell);
        }

        /// <summary>
        /// This does not go through RunCommand, so it performs its own permission check and
        /// notification, and a TaskCanceledException is not caught here. Stepping is skipped when
        /// the current manager disallows frame stepping.
        /// </summary>
        private async void ExecuteFrameReverseCommand()
        {
            var currentCell = FindSelected();

            if (!(currentCell is ICanDoPlayback playbackCell))
            {
                return;
            }

            if (!currentCell.WantsJoystickOrKeyboardInput && playbackCell.IsPlaybackMode())
            {
                return;
            }

            var ipm = playbackCell.GetCurrentPlaybackManager();
            if (!ipm.AllowFrameStepping)
            {
                return;
            }

            if (!OnPerformingUserPlaybackAction(currentCell, UserPlaybackAction.FrameReverse))
            {
                return;
            }

            await ipm.UICommands.StepBackCommand.ExecuteAsync(true);

            // Now inform the remote app of the tab change.
            ProcessSendCollabTabNotification();
        }

        /// <summary>
        /// Frame forward, like fast forward, needs playback mode with input focus. It is skipped on
        /// live cells and when frame stepping is disallowed.
        /// </summary>
        private async void ExecuteFrameForwardCommand()
        {
            var currentCell = FindSelected();

            if (!(currentCell is ICanDoPlayback playbackCell))
            {
                return;
            }

            if (!currentCell.WantsJoystickOrKeyboardInput || !playbackCell.IsPlaybackMode())
            {
                return;
            }

            var ipm = playbackCell.GetCurrentPlaybackManager();
            if (!ipm.AllowFrameStepping)
            {
                return;
            }

            if (!OnPerformingUserPlaybackAction(currentCell, UserPlaybackAction.FrameForward))
            {
                return;
            }

            await ipm.UICommands.StepForwardCommand.ExecuteAsync(true);

            // Now inform the remote app of the tab change.
            ProcessSendCollabTabNotification();
        }

        /// <summary>
        /// The guard matches fast reverse: a live cell always proceeds, and a cell in playback mode
        /// needs input focus.
        /// </summary>
        private async void ExecuteSkipBackCommand()
        {
            var currentCell = FindSelected();

            if (!(currentCell is ICanDoPlayback playbackCell))
            {
                return;
            }

            if (!currentCell.WantsJoystickOrKeyboardInput && playbackCell.IsPlaybackMode())
            {
                return;
            }

            await RunCommand(p => p.SkipBack(true), UserPlaybackAction.SkipBack,
                              playbackCell, currentCell);
        }

        /// <summary>
        /// The sign picks the permission action. For example, -5 is checked as SkipBack and 5 as
        /// SkipForward. Zero is treated as SkipForward.
        /// </summary>
        private async void ExecuteSkipMinutesCommand(int minutesToSkip)
        {
            var cell = FindSelected();

            if (!(cell is ICanDoPlayback playbackCell))
            {
                return;
            }

            if (!cell.WantsJoystickOrKeyboardInput && playbackCell.IsPlaybackMode())
            {
                return;
            }

            var action = minutesToSkip < 0 ? UserPlaybackAction.SkipBack : UserPlaybackAction.SkipForward;

            await RunCommand(p => p.SkipMinutes(minutesToSkip, true), action,
                             playbackCell, cell);
        }

        /// <summary>
        /// The same sign rule applies to seconds: negative values are checked as SkipBack, and zero
        /// or positive values as SkipForward.
        /// </summary>
        private async void ExecuteSkipSecondsCommand(int secondsToSkip)
        {
            var cell = FindSelected();

            if (!(cell is ICanDoPlayback playbackCell))
            {
                return;
            }

            if (!cell.WantsJoystickOrKeyboardInput && playbackCell.IsPlaybackMode())
            {
                return;
            }

            var action = secondsToSkip < 0 ? UserPlaybackAction.SkipBack : UserPlaybackAction.SkipForward;

            await RunCommand(p => p.SkipSeconds(secondsToSkip, true), action,
                              playbackCell, cell);
        }

        /// <summary>
        /// Play/pause is ignored while the jump-to-time popup is open.
        /// </summary>
        private async void ExecutePlayPauseCommand()
        {
            var currentCell = FindSelected();
            if (!(currentCell is ICanDoPlayback))
            {
                return;
            }

            if (currentCell is VideoCellViewModelBase videoCell && videoCell.CellVcrControlsViewModel.JumpToTimePopupIsOpen)
            {
                return;
            }

            var playbackCell = currentCell as ICanDoPlayback;
            var playbackManager = playbackCell.GetCurrentPlaybackManager();

            // The action is fixed before the command runs. A paused manager yields Play, and any
            // other VCR mode yields Pause.
            var userAction = playbackManager.CurrentVcrMode == VcrMode.Pause
                ? UserPlaybackAction.Play
                : UserPlaybackAction.Pause;

            await RunCommand(async p =>
            {
                // On a playback-mode cell without input focus, the first press only claims focus
                // and does not change play state. A later press then plays or pauses.
                if (playbackCell.IsPlaybackMode() && !currentCell.WantsJoystickOrKeyboardInput)
                {
                    currentCell.WantsJoystickOrKeyboardInput = true;
                }
                else
                {
                    currentCell.WantsJoystickOrKeyboardInput = true;
                    if (userAction == UserPlaybackAction.Play)
                    {
                        await playbackManager.Play(true);
                    }
                    else
                    {
                        await playbackManager.Pause(true);
                    }
                }

            }, userAction, playbackCell, currentCell);
        }

        /// <summary>
        /// A paused cell starts reverse playback, and any other mode pauses. Reverse play is
        /// reported to the permission check as Play.
        /// </summary>
        private async void ExecuteReversePlayPauseCommand()
        {
            var currentCell = FindSelected();

            if (!(currentCell is ICanDoPlayback playbackCell) ||
                (!currentCell.WantsJoystickOrKeyboardInput && playbackCell.IsPlaybackMode()))
            {
                return;
            }

            var playbackManager = playbackCell.GetCurrentPlaybackManager();

            if (playbackManager.CurrentVcrMode == VcrMode.Pause)
            {
                await RunCommand(p => p.PlayReverse(true), UserPlaybackAction.Play, playbackCell, currentCell);
            }
            else
            {
                await RunCommand(p => p.Pause(true), UserPlaybackAction.Pause, playbackCell, currentCell);
            }
        }

        /// <summary>
        /// Requires a selected cell with a DataSourceID. The data source is fetched asynchronously,
        /// and its ID and Number, converted to a string, are broadcast for the map. Any failure is
        /// logged at debug level and otherwise ignored.
        /// </summary>
        private async void ExecuteCenterOnMapCommand()
        {
            var currentCell = FindSelected();
            if (currentCell?.CellInfo.DataSourceID == null)
            {
                return;
            }

            try
            {
                var dataSource = await _securityManager.Repository.GetDataSourceAsync(currentCell.CellInfo.DataSourceID, false);
                Messenger.Send(new CenterCameraOnMapMessage(
                    dataSource.ID, Convert.ToString(dataSource.Number)));
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// This affects only the current video cell and does nothing when there is none.
        /// </summary>
        private void ExecuteToggleCellStatsOverlay()
        {
            var cell = GetCurrentVideoCellViewModel();
            cell?.ToggleStatsViewVisibility();
        }

        /// <summary>
        /// Any cell with visible stats hides them on all cells; otherwise all cells show them. For
        /// example, with three cells and one visible, show is false and all three are hidden. With
        /// no video cells, show is true but there is nothing to set.
        /// </summary>
        private void ExecuteToggleStatsOverlay()
        {
            var cellsToToggle = CellViewModels?.OfType<VideoCellViewModelBase>();
            if (cellsToToggle == null)
            {
                return;
            }

            bool show = !cellsToToggle.Any(p => p.VideoStatsViewModel.IsVisible);
            cellsToToggle.ForEach(cell => cell.ShowVideoStatsOverlay = show);
        }

        /// <summary>
        /// This flips the simple motion overlay on the current video cell only.
        /// </summary>
        private void ExecuteToggleCellMotionOverlay()
        {
            var cell = GetCurrentVideoCellViewModel();
            if (cell != null)
            {
                cell.ShowSimpleMotionOverlay = !cell.ShowSimpleMotionOverlay;
            }
        }

        /// <summary>
        /// The same rule applies to the simple motion overlay: if any cell shows it, all cells turn
        /// it off; otherwise all cells turn it on.
        /// </summary>
        private void ExecuteToggleMotionOverlay()
        {
            var cellsToToggle = CellViewModels?.OfType<VideoCellViewModelBase>();
            if (cellsToToggle == null)
            {
                return;
            }

            bool show = !cellsToToggle.Any(p => p.ShowSimpleMotionOverlay);
            cellsToToggle.ForEach(cell => cell.ShowSimpleMotionOverlay = show);
        }

        /// <summary>
        /// This flips the analytics drawing overlay on the current video cell only.
        /// </summary>
        private void ExecuteToggleCellAnalyticsOverlay()
        {
            var cell = GetCurrentVideoCellViewModel();
            if (cell != null)
            {
                cell.ShowAnalyticsDrawingDataOverlay = !cell.ShowAnalyticsDrawingDataOverlay;
            }
        }

        /// <summary>
        /// The same rule applies to the analytics drawing overlay: if any cell shows it, all cells
        /// hide it; otherwise all cells show it.
        /// </summary>
        private void ExecuteToggleAnalyticsOverlay()
        {
            var cellsToToggle = CellViewModels?.OfType<VideoCellViewModelBase>();
            if (cellsToToggle == null)
            {
                return;
            }

            bool show = !cellsToToggle.Any(p => p.ShowAnalyticsDrawingDataOverlay);
            cellsToToggle.ForEach(cell => cell.ShowAnalyticsDrawingDataOverlay = show);
        }

        /// <summary>
        /// RunCommand returns quietly when permission is refused, so the cell still gives up input
        /// focus and switches to navigation input mode afterwards.
        /// </summary>
        private async void ExecuteGoLiveCommand()
        {
            var currentCell = FindSelected();
            if (!(currentCell is ICanDoPlayback))
            {
                return;
            }

            var playbackCell = currentCell as ICanDoPlayback;
            await RunCommand(p => p.GoLive(true), UserPlaybackAction.GoLive, playbackCell, currentCell);
            currentCell.WantsJoystickOrKeyboardInput = false;
            currentCell.LastInputMode = CellInputMode.NavigationInputMode;
        }

        /// <summary>
        /// Nothing runs if permission is refused. The notification is sent only after the command
        /// completes. A TaskCanceledException is logged, and any other exception propagates to the
        /// awaiting caller.
        /// </summary>
        private async Task RunCommand(Func<IPlaybackManager, Task> command, UserPlaybackAction action, ICanDoPlayback cell, CellViewModelBase cellBase)
        {
            if (!OnPerformingUserPlaybackAction(cellBase, action))
            {
                return;
            }

            try
            {
                await command.Invoke(cell.GetCurrentPlaybackManager());

                // Now inform the remote app of the tab change.
                ProcessSendCollabTabNotification();
            }
            catch (TaskCanceledException)
            {
                Log.Debug($"Playback command {action} cancelled.");
            }
        }

        /// <summary>
        /// Loading the next or previous source is handled entirely by the helper.
        /// </summary>
        private void ExecuteNextSourceCommand()
        {
            _tabCellNextPreviousHelper.LoadNextDataSource();
        }

        private void ExecutePreviousSourceCommand()
        {
            _tabCellNextPreviousHelper.LoadPreviousDataSource();
        }

        /// <summary>
        /// Returns a completed task when no cell is self-downgraded. Otherwise it runs
        /// RemoveSelfDowngradeCommand on each self-downgraded video cell via ForEachTask and
        /// returns the resulting task.
        /// </summary>
        private Task ExecuteRemoveSelfDowngradeCommand()
        {
            if (!IsAnyCellSelfDowngraded)
            {
                return Task.CompletedTask;
            }

            return CellViewModels.OfType<VideoCellViewModelBase>().Where(p => p.IsSelfDowngraded).ForEachTask(p => p.RemoveSelfDowngradeCommand.ExecuteAsync(null));
        }

        private void ExecuteSetThinCellBorderCommand(bool collapseSpaceBetweenCells)
        {
            CollapseSpaceBetweenCells = collapseSpaceBetweenCells;
        }

        private void ExecuteSetAspectRationCommand(VideoAspectRatioMode aspectRatioMode)
        {
            VideoAspectRatio = aspectRatioMode;
        }

        #endregion
    }
}
