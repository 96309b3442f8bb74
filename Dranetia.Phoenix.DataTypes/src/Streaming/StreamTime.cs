using NodaTime;

namespace Dranetia.Phoenix.DataTypes.Streaming
{
    /// <summary>The stream time a video (by its decoder id) has reached.</summary>
    public class StreamTime
    {
        public StreamTime(int id, Instant time)
        {
            ID = id;
            Time = time;
        }

        public StreamTime(int id, long timeInMs)
            : this(id, Instant.FromUnixTimeMilliseconds(timeInMs))
        {
        }

        public int ID { get; }

        public Instant Time { get; }
    }
}
