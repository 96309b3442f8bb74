/*
 * Abstract playback controller that turns convenience requests into PlayParameter values and
 * passes them to subclass operations. A time-based Play or GoLive builds a parameter and calls the
 * abstract Play overload. The current playback time is worked out from the subclass's last
 * requested parameter and the shared clock.
 */
using NodaTime;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Properties;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public abstract class PlaybackController : IPlaybackController
    {
        private readonly IClock _clock;

        protected PlaybackController(IClock clock)
        {
            _clock = clock;
        }

        public virtual Task Play(Instant time, double speed = 1d, bool waitForOut = false)
        {
            // Stamps the request with the clock's current instant, the same clock
            // GetCurrentPlaybackTime later uses.
            var param = new PlayParameter(speed, time, _clock.GetCurrentInstant());
            return Play(param, waitForOut);
        }

        public abstract Task Play(PlayParameter param, bool waitForOut = false);
        public abstract Task Pause(Instant time);

        public Task GoLive()
        {
            // Live playback takes its buffer from settings rather than a caller time, and
            // waitForOut keeps its default of false.
            var param = PlayParameter.CreateLivePlayParameter(Settings.Default.LiveBuffer);
            return Play(param);
        }

        public Instant GetCurrentPlaybackTime()
        {
            // Calls into the subclass's LastRequestedPlayParameter, so that value must be set
            // before this is called.
            return LastRequestedPlayParameter.GetCurrentPlaybackTime(_clock);
        }

        public abstract PlayParameter LastRequestedPlayParameter { get; }

        public abstract Task StepForward(Instant time);

        public abstract Task StepFrameForward();

        public abstract Task SetLowLatencyMode(bool isLowLatency);

        public abstract Task StepBackward(Instant time);

        public abstract Task Queue(PlayParameter param);

        public abstract Task EnterGap();
        public abstract Task ExitGap();

        protected IClock Clock => _clock;
    }
}
