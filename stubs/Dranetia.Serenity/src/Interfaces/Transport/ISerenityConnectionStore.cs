// Stand-in for the video server's client SDK (Dranetia.Serenity): the sessions of the systems a client is connected to.
namespace Dranetia.Serenity.Interfaces.Transport
{
    using System.Collections.Generic;

    public interface ISerenityConnectionStore
    {
        IList<ISerSystem> GetConnectedSystems();

        ISerenityClient GetClient(string systemId);

        void RemoveConnection(string systemId);

        void RemoveAllConnections();

        /// <summary>Keeps a connection entry (the client's own model of it) to connect with later.</summary>
        System.Threading.Tasks.Task AddConnection(object connection);

        /// <summary>The connection entries kept by <see cref="AddConnection"/>, oldest first.</summary>
        IEnumerable<object> GetConnections();
    }
}
