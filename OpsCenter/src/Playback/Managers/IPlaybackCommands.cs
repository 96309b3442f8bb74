using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.UI.Cell;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Core;
using Dranetia.Phoenix.Common.Playback;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    /// <summary>
    /// Commands bound to the playback controls; async ones take a bool or event args as parameter.
    /// </summary>
    public interface IPlaybackCommands
    {
        /// <summary>
        /// The bool parameter is passed to the command on execution.
        /// </summary>
        IAsyncCommand<bool> PlayPauseCommand { get; }

        IAsyncCommand GoLiveCommand { get; }

        IAsyncCommand<bool> FastForwardCommand { get; }

        IAsyncCommand<bool> FastReverseCommand { get; }

        IAsyncCommand StepForwardCommand { get; }

        IAsyncCommand StepBackCommand { get; }

        IAsyncCommand SkipBackCommand { get; }

        IAsyncCommand<DateTimeEventArgs> JumpToTimeCommand { get; }

        /// <summary>
        /// Plain ICommand, unlike the other playback commands.
        /// </summary>
        ICommand PreviousClipCommand { get; }

        ICommand NextClipCommand { get; }

        /// <summary>
        /// Called when a playback command related to the user is performed.  Action indicates what kind of command it was.
        /// </summary>
        /// <returns>Indicates whether to force the last playback method used on the next command.</returns>
        bool OnPerformingUserPlaybackAction(UserPlaybackAction action);
    }
}
