using Dranetia.Phoenix.DataTypes.Streaming;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    /// <summary>
    /// A stream error that a cell or player raises itself (no permission, missing clip, unsupported media...),
    /// not one the decoder reported; it does not clear up by itself.
    /// </summary>
    public class AdHocStreamErrorMessage : IStreamErrorMessage
    {
        public AdHocStreamErrorMessage(StreamError streamError, bool isLive = false)
        {
            StreamError = streamError;
            IsLive = isLive;
        }

        public StreamError StreamError { get; }

        public Option<bool> IsLive { get; }

        public bool IsRecoverable => false;
    }
}
