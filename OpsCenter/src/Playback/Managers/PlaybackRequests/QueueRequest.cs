/*
 * Queues every permitted member at a fixed position, with a resume speed stored in the play
 * parameter; each member's call is bounded by the shared Timeout.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests
{
    public class QueueRequest : PlaybackRequest
    {
        private readonly Instant _queuePosition;
        private readonly double _resumeSpeed;

        public QueueRequest(Instant queuePosition, double resumeSpeed, IPlaybackRequestAbilities playbackAbilities)
            : base(playbackAbilities)
        {
            _queuePosition = queuePosition;
            _resumeSpeed = resumeSpeed;
        }

        protected override async Task RunInternal(CancellationToken token)
        {
            try
            {
                Log.Debug($"Issuing queue command for position {_queuePosition} and speed {_resumeSpeed}");
                // The first argument is 0, where ResumeRequest puts its speed, and _resumeSpeed
                // goes in the last slot. The timestamp is the current UTC time.
                var param = new DataTypes.Streaming.PlayParameter(0, _queuePosition, Instant.FromDateTimeUtc(DateTime.UtcNow), default(Interfaces.Streaming.DecoderOperation), _resumeSpeed);
                await RunPlaybackCommand(member => member.Queue(param).TimeoutAfter(Timeout), "Queue");
            }
            catch (TimeoutException)
            {
                Log.Warn("queue command timed out.");
            }
        }
    }
}
