using System.Threading;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core.Models
{
    /// <summary>
    /// One stream the decoder plays: its id, source, decoder handle, last play parameter and recovery state.
    /// </summary>
    public abstract class StreamModel
    {
        private static int _lastId;

        protected StreamModel(string uri, ProtocolType protocol)
        {
            Id = Interlocked.Increment(ref _lastId);
            Uri = uri;
            Protocol = protocol;
            RecoveryData = new RecoveryData();
        }

        public int Id { get; }

        public string Uri { get; }

        public ProtocolType Protocol { get; }

        public uint Handle { get; set; }

        public bool IsPlaying { get; set; }

        public PlayParameter LastPlayParameter { get; set; }

        public RecoveryData RecoveryData { get; }

        public override string ToString() => $"{GetType().Name} {Id} {Uri}";
    }
}
