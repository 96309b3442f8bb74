using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core.Models
{
    /// <summary>
    /// An audio stream and whether it has been added to the decoder.
    /// </summary>
    public class AudioModel : StreamModel
    {
        public AudioModel(string uri, ProtocolType protocol) : base(uri, protocol)
        {
        }

        public AddStatus AddStatus { get; private set; }

        public void SetAddStatus(AddStatus status)
        {
            AddStatus = status;
        }
    }
}
