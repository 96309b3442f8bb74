using System.Windows.Input;
using Dranetia.Phoenix.Common.Commands;

namespace Dranetia.Phoenix.Common.Playback
{
    /// <summary>
    /// A view model behind a time-jump bar: go live, skip back, and the jump-to-time popup.
    /// </summary>
    public interface ITimeJumpBarViewModel
    {
        bool JumpToTimePopupIsOpen { get; set; }

        JumpToPopupViewModel JumpToPopupModel { get; }

        IAsyncCommand GoLiveCommand { get; }

        IAsyncCommand<DateTimeEventArgs> JumpToTimeCommand { get; }

        IAsyncCommand SkipBackCommand { get; }

        ICommand CloseJumpToTimeCommand { get; }
    }
}
