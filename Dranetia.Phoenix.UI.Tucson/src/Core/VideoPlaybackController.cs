/*
 * Playback controller that forwards each operation to a single IVideoHandler and returns the
 * handler's task unchanged. Apart from the handler it holds no state. The base class's time-based
 * Play and GoLive build their parameters and then end in the Play override here.
 */
using NodaTime;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Transport;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class VideoPlaybackController : PlaybackController
    {
        private readonly IVideoHandler _videoHandler;

        public VideoPlaybackController(IVideoHandler videoHandler, IClock clock)
            : base(clock)
        {
            _videoHandler = videoHandler;
        }

        /// <summary>
        /// Read from the handler on every access rather than cached, so the base
        /// GetCurrentPlaybackTime follows the handler's latest value.
        /// </summary>
        public override PlayParameter LastRequestedPlayParameter => _videoHandler.LastRequestedPlayParameter;

        public override Task Play(PlayParameter param, bool waitForVideoOut = false)
        {
            // The waitForVideoOut flag is passed through unchanged, and any waiting or failure
            // comes from the handler's task.
            return _videoHandler.Play(param, waitForVideoOut);
        }

        public override Task SetLowLatencyMode(bool isLowLatency)
        {
			return _videoHandler.SetLowLatencyMode(isLowLatency);
		}

        public override Task Pause(Instant time)
        {
            return _videoHandler.Pause(time);
        }

        public override Task StepForward(Instant time)
        {
            return _videoHandler.StepForward(time);
        }

        public override Task StepFrameForward()
        {
            return _videoHandler.StepFrameForward();
        }

        public override Task StepBackward(Instant time)
        {
            return _videoHandler.StepBackward(time);
        }
        /// <summary>
        /// A queued parameter goes to the handler without changing LastRequestedPlayParameter here.
        /// </summary>
        public override Task Queue(PlayParameter param)
        {
            return _videoHandler.Queue(param);
        }

        public override Task EnterGap()
        {
            return _videoHandler.EnterGap();
        }

        public override Task ExitGap()
        {
            return _videoHandler.ExitGap();
        }
    }
}
