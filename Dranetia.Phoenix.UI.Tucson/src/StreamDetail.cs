using NodaTime;

namespace Dranetia.Phoenix.UI.Tucson
{
    /// <summary>
    /// A StreamDetail is a class that contains all of the information that the UI Core has about a stream.
    /// It can be HTML information, Video information, or any other type of information on a stream.
    /// </summary>
    public abstract class StreamDetail
    {
        /// <summary>
        /// Sets only the frame rate; LastFrameTime keeps its default Instant until the second
        /// constructor or an internal setter assigns it.
        /// </summary>
        protected StreamDetail(float defaultFrameRate)
        {
            FrameRate = defaultFrameRate;
        }

        /// <summary>
        /// lastFrameTime is read as milliseconds since the Unix epoch, so 1000 gives one second
        /// after 1970-01-01T00:00Z.
        /// </summary>
        protected StreamDetail(float defaultFrameRate, long lastFrameTime) : this(defaultFrameRate)
        {
            LastFrameTime = Instant.FromUnixTimeMilliseconds(lastFrameTime);
        }

        /// <summary>
        /// Stream frame rate - in frames per second
        /// </summary>
        public float FrameRate { get; internal set; }

        /// <summary>
        /// Last time a frame was pulled
        /// </summary>
        public Instant LastFrameTime { get; internal set; }
    }
}
