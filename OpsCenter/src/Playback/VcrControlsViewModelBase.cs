using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.UI.Core;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.Common.Playback;

namespace Dranetia.Phoenix.UI.Playback
{
    /// <summary>
    /// The base of the VCR controls view models (a cell's and the synchronized bar's): the jump-to popup and the
    /// commands that jump to a time and toggle play/pause on the playback manager. A tab that loses its selected cell
    /// closes the popup (CloseJumpToTimePopupMessage).
    /// </summary>
    public abstract class VcrControlsViewModelBase : ViewModelBase
    {
        private readonly IAsyncCommand<DateTimeEventArgs> _jumpToTimeCommand;
        private readonly IAsyncCommand<bool> _playPauseCommand;

        protected VcrControlsViewModelBase(JumpToPopupViewModel jumpToPopupModel)
        {
            JumpToPopupViewModel = jumpToPopupModel;
            _jumpToTimeCommand = new AsyncDelegateCommand<DateTimeEventArgs>(
                args => PlaybackManager.JumpToTime(args.DateTime.ToUniversalTime()), args => PlaybackManager != null && args != null);
            _playPauseCommand = new AsyncDelegateCommand<bool>(
                play => play ? PlaybackManager.Play(true) : PlaybackManager.Pause(true), _ => PlaybackManager != null);
            Messenger.Default.Register<CloseJumpToTimePopupMessage>(this, _ => CloseJumpToPopup());
        }

        public JumpToPopupViewModel JumpToPopupViewModel { get; }

        /// <summary>The manager the controls drive; the synchronized bar sets it once its group's manager exists.</summary>
        public IPlaybackManager PlaybackManager { get; set; }

        public BindingCollaborationWatcher CollaborationWatcher { get; protected set; }

        public virtual IAsyncCommand<DateTimeEventArgs> JumpToTimeCommand => _jumpToTimeCommand;

        public virtual IAsyncCommand<bool> PlayPauseCommand => _playPauseCommand;

        private bool _jumpToTimePopupIsOpen;

        /// <summary>Whether the jump-to-time popup of these controls is open.</summary>
        public bool JumpToTimePopupIsOpen
        {
            get => _jumpToTimePopupIsOpen;
            set => Set(ref _jumpToTimePopupIsOpen, value);
        }

        public void CloseJumpToPopup() => JumpToTimePopupIsOpen = false;

        public void ShowJumpToTimePopup() => JumpToTimePopupIsOpen = true;

        private GalaSoft.MvvmLight.Command.RelayCommand _closeJumpToTimeCommand;

        public GalaSoft.MvvmLight.Command.RelayCommand CloseJumpToTimeCommand =>
            _closeJumpToTimeCommand ?? (_closeJumpToTimeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(CloseJumpToPopup));
    }
}
