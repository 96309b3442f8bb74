using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Abstracts the common playback controls of Tucson2
    /// </summary>
    public interface IPlaybackController
    {
        /// <summary>
        /// Gets the current playback time.
        /// </summary>
        /// <returns>The current playback time.</returns>
        Instant GetCurrentPlaybackTime();

        /// <summary>
        /// The parameter from the last Play request, kept so that playback can be resumed or
        /// repeated.
        /// </summary>
        PlayParameter LastRequestedPlayParameter { get; }

        /// <summary>
        /// Commands the currently active video source to play, either as a live or playback stream, depending upon the <see cref="PlayParameter"/> provided
        /// </summary>
        /// <param name="param">Parameters for the playback.</param>
        /// <param name="waitForOut">If true will not return until the "out" point has been reached.</param>
        /// <returns>An awaitable task value indicating when the play command has been serviced</returns>
        Task Play(PlayParameter param, bool waitForOut = false);

        /// <summary>
        /// Commands the currently active video source to play from this point in time, either as a playback or a live stream
        /// </summary>
        /// <param name="time">The time from which to begin play back (the time the IPlaybackController provide as current)</param>
        /// <param name="speed">The speed at which to playback</param>
        /// <param name="waitForOut">If true will not return until the "out" point has been reached.</param>
        /// <returns>An awaitable task value indicating when the play command has been serviced</returns>
        Task Play(Instant time, double speed = 1.0, bool waitForOut = false);

        /// <summary>
        /// Pauses the currently active video source at the provided time.
        /// </summary>
        /// <param name="time">The time to step the currently active video source to</param>
        /// <returns>An awaitable task value indicating when the command is serviced.</returns>
        Task Pause(Instant time);

        /// <summary>
        /// Commands the currently active video source to step forward in time
        /// </summary>
        /// <param name="time">An instant from which to step (the time supplied by ptc.CurrentPlaybackTime).</param>
        /// <returns>An awaitable task value indicating when the command is serviced.</returns>
        Task StepForward(Instant time);

        /// <summary>
        /// Commands the currently active video source to render the next frame
        /// </summary>
        /// <returns>An awaitable task value indicating when the command is serviced.</returns>
        Task StepFrameForward();

        /// <summary>
        /// Commands the currently active video source to step backward in time
        /// </summary>
        /// <param name="time">An instant from which to step (the time supplied by ptc.CurrentPlaybackTime).</param>
        /// <returns>An awaitable task value indicating when the command is serviced.</returns>
        Task StepBackward(Instant time);

        /// <summary>
        /// Commands the currently active video source to play as a live source.
        /// </summary>
        /// <returns></returns>
        Task GoLive();

        /// <summary>
        /// Commands the currently active video source to adjust its processing to attempt to minimize latency
        /// </summary>
        /// <param name="isLowLatency">Whether or not low latency mode should be enabled</param>
        Task SetLowLatencyMode(bool isLowLatency);

        /// <summary>
        /// Queues playback to follow the current request instead of replacing it.
        /// </summary>
        Task Queue(PlayParameter param);

        /// <summary>
        /// Commands the currently active video source to enter a gap
        /// </summary>
        Task EnterGap();

        /// <summary>
        /// Commands the currently active video source to exit a gap
        /// </summary>
        Task ExitGap();
    }
}
