/*
 * The base for stream messages. It holds a stream id fixed at construction and prints it as
 * StreamId=n.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public abstract class StreamMessageBase
    {
        protected StreamMessageBase(int streamId)
        {
            StreamId = streamId;
        }

        public int StreamId { get; }

        public override string ToString()
        {
            return string.Format($"{nameof(StreamId)}={StreamId}");
        }
    }
}
