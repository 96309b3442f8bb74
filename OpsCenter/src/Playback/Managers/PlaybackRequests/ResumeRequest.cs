/*
 * Resumes every permitted member from an anchor instant at a given speed, sending Play with its
 * second argument true to each member and bounding each call by Timeout.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests
{
    public class ResumeRequest : PlaybackRequest
    {
        private readonly Instant _anchor;
        private readonly double _speed;

        public ResumeRequest(Instant anchor, double speed, IPlaybackRequestAbilities playbackAbilities) : base(playbackAbilities)
        {
            _anchor = anchor;
            _speed = speed;
        }

        protected override async Task RunInternal(CancellationToken token)
        {
            try
            {
                Log.Debug($"Issuing resume command for position {_anchor} and speed {_speed}");
                // The speed fills both the first and the last slot, unlike QueueRequest, which
                // puts 0 first; the timestamp is the current UTC time.
                var param = new PlayParameter(_speed, _anchor, Instant.FromDateTimeUtc(DateTime.UtcNow), default(Interfaces.Streaming.DecoderOperation), _speed);
                await RunPlaybackCommand(member => member.Play(param, true).TimeoutAfter(Timeout), "Resume");
            }
            catch (TimeoutException)
            {
                Log.Warn("queue command timed out.");
            }
        }
    }
}
