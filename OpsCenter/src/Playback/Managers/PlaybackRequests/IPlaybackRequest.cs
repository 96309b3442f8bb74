using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests
{
    /// <summary>
    /// A single queued playback operation that can be cancelled.
    /// </summary>
    public interface IPlaybackRequest
    {
        /// <summary>
        /// The token cancels the run; OnCancelled lets the request clean up afterwards.
        /// </summary>
        Task Run(CancellationToken token);
        /// <summary>
        /// Exposes the running task.
        /// </summary>
        Task Task { get; } // this is made public for testing purposes
        void OnCancelled();
    }
}
