/*
 * Builds the bindable playback commands and sends each execution through RunCommand. RunCommand
 * first asks every target in the playback group whether the user action may go ahead, then calls
 * the matching IPlaybackManager method and then notifies the collaboration watcher. The VCR
 * commands are enabled only while the manager reports playback permission; the clip navigation
 * commands are always enabled. A cancelled command is logged at debug level and does not reach the
 * caller.
 */
using Common.Command;
using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Util.Keyboard;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Core;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class PlaybackCommandManager : NotifyPropertyChangedBase, IPlaybackCommands
    {
        private readonly IPlaybackManager _playbackManager;

        public PlaybackCommandManager(IPlaybackManager playbackManager, BindingCollaborationWatcher collaborationWatcher)
        {
            _playbackManager = playbackManager;
            CollaborationWatcher = collaborationWatcher;

            FastReverseCommand = new AsyncDelegateCommand<bool>(
                ExecuteFastReverseCommand, CanExecuteVcrCommand);

            FastForwardCommand = new AsyncDelegateCommand<bool>(
                ExecuteFastForwardCommand, CanExecuteVcrCommand);

            StepBackCommand = new AsyncOneAtATimeCommand(
                ExecuteStepBackCommand, CanExecuteVcrCommand);

            StepForwardCommand = new AsyncOneAtATimeCommand(
                ExecuteStepForwardCommand, CanExecuteVcrCommand);

            PlayPauseCommand = new AsyncDelegateCommand<bool>(
                ExecutePlayPauseCommand, CanExecuteVcrCommand);

            GoLiveCommand = new AsyncDelegateCommand(
                ExecuteGoLiveCommand, CanExecuteVcrCommand);

            SkipBackCommand = new AsyncDelegateCommand(
                ExecuteSkipBackCommand, CanExecuteVcrCommand);

            JumpToTimeCommand = new AsyncDelegateCommand<DateTimeEventArgs>(
                ExecuteJumpToTimeCommand, CanExecuteVcrCommand);

            // Clip navigation uses synchronous RelayCommands, so their execute methods start
            // RunCommand and hand the task to RunAsync instead of awaiting it.
            PreviousClipCommand = new RelayCommand(ExecutePreviousClipCommand, CanExecutePreviousClipCommand);
            NextClipCommand = new RelayCommand(ExecuteNextClipCommand, CanExecuteNextClipCommand);
        }

        public BindingCollaborationWatcher CollaborationWatcher { get; }

        public IAsyncCommand<bool> FastForwardCommand { get; }

        public IAsyncCommand<bool> FastReverseCommand { get; }

        public IAsyncCommand GoLiveCommand { get; }

        public IAsyncCommand<DateTimeEventArgs> JumpToTimeCommand { get; }

        public ICommand NextClipCommand { get; }

        public IAsyncCommand<bool> PlayPauseCommand { get; }

        public ICommand PreviousClipCommand { get; }

        public IAsyncCommand SkipBackCommand { get; }

        public IAsyncCommand StepBackCommand { get; }

        public IAsyncCommand StepForwardCommand { get; }

        /// <summary>
        /// This is the single permission check; the overloads below discard their argument only to
        /// fit the signatures that the generic commands require.
        /// </summary>
        private bool CanExecuteVcrCommand()
        {
            return _playbackManager.HasPlaybackPermission;
        }

        private bool CanExecuteVcrCommand(bool a) { return CanExecuteVcrCommand(); }

        private bool CanExecuteVcrCommand(DateTimeEventArgs a) { return CanExecuteVcrCommand(); }

        private bool CanExecutePreviousClipCommand()
        {
            return true;
        }

        private bool CanExecuteNextClipCommand()
        {
            return true;
        }

        /// <summary>
        /// Targets are asked in order and the first one that returns false stops the loop, so later
        /// targets are never consulted for that action. ToList copies the group before the loop, so
        /// changes to the group during a callback do not disturb the enumeration. An empty group
        /// allows the action.
        /// </summary>
        public bool OnPerformingUserPlaybackAction(UserPlaybackAction action)
        {
            var playbackManager = _playbackManager;

            foreach (var target in playbackManager.PlaybackGroup.ToList())
            {
                if (!target.OnPerformingUserPlaybackAction(action))
                {
                    return false;
                }
            }

            return true;
        }

        protected virtual Task ExecuteJumpToTimeCommand(DateTimeEventArgs args)
        {
            return RunCommand(p => p.JumpToTime(args.DateTime), UserPlaybackAction.Seek);
        }

        protected virtual Task ExecutePlayPauseCommand(bool isChecked)
        {
            // The toggle state picks the operation: true plays and false pauses, and both pass
            // true to the manager.
            if (isChecked)
            {
                return RunCommand(p => p.Play(true), UserPlaybackAction.Play);
            }

            return RunCommand(p => p.Pause(true), UserPlaybackAction.Pause);
        }

        protected virtual Task ExecuteFastReverseCommand(bool isChecked)
        {
            // The current Shift key state is passed to the manager, and the isChecked argument is
            // not used; the fast forward command below works the same way.
            return RunCommand(
                p => p.DecrementSpeed(KeysDown.IsShiftKeyHeldDown(), true), UserPlaybackAction.FastReverse);
        }

        protected virtual Task ExecuteFastForwardCommand(bool isChecked)
        {
            return RunCommand(
                p => p.IncrementSpeed(KeysDown.IsShiftKeyHeldDown(), true), UserPlaybackAction.FastForward);
        }

        protected virtual Task ExecuteStepBackCommand()
        {
            // Step back is reported to the playback group as UserPlaybackAction.SkipBack, the same
            // action the skip-back command uses.
            return RunCommand(p => p.StepBack(true), UserPlaybackAction.SkipBack);
        }

        protected virtual Task ExecuteStepForwardCommand()
        {
            return RunCommand(p => p.StepForward(true), UserPlaybackAction.SkipForward);
        }

        protected virtual Task ExecuteGoLiveCommand()
        {
            return RunCommand(p => p.GoLive(true), UserPlaybackAction.GoLive);
        }

        protected virtual Task ExecuteSkipBackCommand()
        {
            return RunCommand(p => p.SkipBack(true), UserPlaybackAction.SkipBack);
        }

        private void ExecutePreviousClipCommand()
        {
            RunCommand(p => p.JumpToPreviousClipAsync(true), UserPlaybackAction.Seek)
                .RunAsync();
        }

        private void ExecuteNextClipCommand()
        {
            RunCommand(p => p.JumpToNextClipAsync(true), UserPlaybackAction.Seek)
                .RunAsync();
        }

        private async Task RunCommand(
            Func<IPlaybackManager, Task> command, UserPlaybackAction action)
        {
            // If any target vetoes the action, the command is not run and the returned task
            // completes without error.
            if (this.OnPerformingUserPlaybackAction(action))
            {
                try
                {
                    await command(_playbackManager);

                    // The watcher is notified only after the manager call completes; a
                    // cancellation or any other exception skips the notification.
                    CollaborationWatcher.OnCollaborationAction();
                }
                catch (TaskCanceledException)
                {
                    Log.Debug(string.Format("Playback command {0} was cancelled.", action));
                }
            }
        }
    }
}
