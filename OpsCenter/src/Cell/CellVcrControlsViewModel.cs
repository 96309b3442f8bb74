/*
 * Cell-level playback controls that reuse the base VCR view model but hand out decorated
 * jump-to-time and play/pause commands, so those two actions first pass the joystick/keyboard
 * helper's input check. The view model also owns the cell's playback manager, disposing it in
 * Cleanup, and tracks whether the bottom controls should wrap when the cell is narrow.
 */
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.UI.Playback;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Login;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.UI.Core;

namespace Dranetia.Phoenix.UI.Cell
{
    public class CellVcrControlsViewModel : VcrControlsViewModelBase
    {
        private readonly IAsyncCommand<DateTimeEventArgs> _jumpToTimeCommand;
        private readonly IAsyncCommand<bool> _playPauseCommand;

        private bool _bottomControlsWrapped;
        public bool BottomControlsWrapped
        {
            get { return _bottomControlsWrapped; }
            // Going through Set lets bindings on the wrap state get a change notification.
            set { Set(ref _bottomControlsWrapped, value); }
        }

        public CellVcrControlsViewModel(IPlaybackManager playbackManager, ICellJoystickKeyboardHelper cellJoystickKeyboardHelper, BindingCollaborationWatcher collaborationWatcher, JumpToPopupViewModel jumpToPopupModel) : base(jumpToPopupModel)
        {
            PlaybackManager = playbackManager;
            CollaborationWatcher = collaborationWatcher;

            // we use wants input command decorator to NOT allow physical device keys to generate this action
            // this means it will still occur on direct clicks (toggle buttons or goto date time)
            _jumpToTimeCommand = new WantsInputCommandDecorator<DateTimeEventArgs>(base.JumpToTimeCommand, cellJoystickKeyboardHelper);
            _playPauseCommand  = new WantsInputCommandDecorator<bool>(base.PlayPauseCommand, cellJoystickKeyboardHelper);
        }

        /// <summary>
        /// Overriding both properties means anything that reads these commands, bindings included,
        /// gets the decorated versions rather than the base ones.
        /// </summary>
        public override IAsyncCommand<DateTimeEventArgs> JumpToTimeCommand { get { return _jumpToTimeCommand; } }
        public override IAsyncCommand<bool> PlayPauseCommand { get { return _playPauseCommand; } }

        public override void Cleanup()
        {
            // The playback manager is disposed before the base cleanup runs, and a null manager is
            // skipped.
            PlaybackManager?.Dispose();
            base.Cleanup();
        }

        private void AdjustBottomControlsLocation(double parentCellViewWidth)
        {
            // Buttons will be wrapped and rearranged with an overflow menu below this threshold
            const double BOTTOM_CONTROLS_WRAPPING_THRESHOLD = 460.0;
            // The threshold is inclusive: a width of 460 wraps the controls and 460.5 does not.
            if (parentCellViewWidth <= BOTTOM_CONTROLS_WRAPPING_THRESHOLD)
            {
                BottomControlsWrapped = true;
            }
            else
            {
                BottomControlsWrapped = false;
            }
        }
    }
}
