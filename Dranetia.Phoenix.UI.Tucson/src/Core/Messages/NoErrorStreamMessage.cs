/*
 * A shared singleton that stands for no error: its stream error is None and IsLive is left at its
 * default option. Because Instance is shared, setting IsRecoverable changes it for every holder.
 */
using Functional.Option;
using Streaming = Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public sealed class NoErrorStreamMessage : IStreamErrorMessage
    {
        private NoErrorStreamMessage()
        {
        }

        public static readonly NoErrorStreamMessage Instance = new NoErrorStreamMessage();

        public Streaming.StreamError StreamError => Streaming.StreamError.None;

        public bool IsRecoverable { get; set; } = true;

        public Option<bool> IsLive { get; }
    }
}
