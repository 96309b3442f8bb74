/*
 * Describes a stream error, whether it is recoverable and, when known, whether it was live.
 */
using Dranetia.Phoenix.DataTypes.Streaming;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public interface IStreamErrorMessage
    {
        Option<bool> IsLive { get; }

        bool IsRecoverable { get; }

        StreamError StreamError { get; }
    }
}
