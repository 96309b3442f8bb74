using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.ViewModels;

namespace Dranetia.Phoenix.ExportPlayer.Services.PlaybackManager
{
    /// <summary>
    /// Drives the playback of the player's cells together: the VCR commands, the speed and mode, and the scrubber.
    /// </summary>
    public interface IExportPlaybackManager : IDisposable
    {
        event EventHandler<EndReachedEventArgs> EndReached;

        event EventHandler<DateTime> Seeked;

        ExportPlaybackScrubberViewModel ScrubberViewModel { get; }

        IAsyncCommand FastReverseCommand { get; }

        IAsyncCommand StepBackwardCommand { get; }

        IAsyncCommand PlayPauseCommand { get; }

        IAsyncCommand StepForwardCommand { get; }

        IAsyncCommand FastForwardCommand { get; }

        double PlaybackSpeed { get; }

        VcrMode CurrentVcrMode { get; }

        TimeSpan Duration { get; }

        void Initialize();

        Task StopPlayer();
    }
}
