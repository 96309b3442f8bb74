// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the relay output list of a device.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;

    public class StoreRelayOutputs : ISerRelayOutputs
    {
        public List<ISerRelayOutput> Relays { get; set; }
    }
}
