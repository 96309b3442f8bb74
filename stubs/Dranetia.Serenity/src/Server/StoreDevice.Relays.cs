// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the relay outputs of a device.
namespace Dranetia.Serenity.Server
{
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDevice
    {
        /// <summary>Gives the device a relay output, inactive.</summary>
        public ISerRelayOutput AddRelayOutput(string name)
        {
            var relay = new StoreRelayOutput(this) { Name = name };
            EmbeddedRelayOutputs.Add(relay);
            return relay;
        }

        public Task<ISerRelayOutputs> GetSerRelayOutputsAsync(bool arg0 = default) =>
            Task.FromResult<ISerRelayOutputs>(new StoreRelayOutputs { Relays = EmbeddedRelayOutputs.ToList() });
    }
}
