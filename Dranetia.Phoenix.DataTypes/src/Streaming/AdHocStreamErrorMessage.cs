namespace Dranetia.Phoenix.DataTypes.Streaming
{
    /// <summary>A stream error that a cell shows without the decoder having reported it.</summary>
    public class AdHocStreamErrorMessage
    {
        public AdHocStreamErrorMessage(StreamError streamError, bool isLive = false)
        {
            StreamError = streamError;
            IsLive = isLive;
        }

        public StreamError StreamError { get; }

        public bool IsLive { get; }
    }
}
