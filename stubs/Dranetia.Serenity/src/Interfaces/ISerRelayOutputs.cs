// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerRelayOutputs
    {
        System.Collections.Generic.List<ISerRelayOutput> Relays { get; }
    }
}
