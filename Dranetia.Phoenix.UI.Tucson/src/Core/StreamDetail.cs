/*
 * Base for stream details that hold a frame rate and the time of the last frame; the second
 * constructor reads that time as Unix milliseconds.
 */
using NodaTime;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public abstract class StreamDetail
    {
        protected StreamDetail(float defaultFrameRate)
        {
            FrameRate = defaultFrameRate;
        }

        protected StreamDetail(float defaultFrameRate, long lastFrameTime)
            : this(defaultFrameRate)
        {
            LastFrameTime = Instant.FromUnixTimeMilliseconds(lastFrameTime);
        }

        public float FrameRate { get; internal set; }

        public Instant LastFrameTime { get; internal set; }
    }
}
