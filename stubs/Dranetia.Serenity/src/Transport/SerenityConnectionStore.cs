// Stand-in for the video server's client SDK (Dranetia.Serenity): the sessions of the systems a client is connected to.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Transport;

    /// <summary>
    /// The sessions this process holds, one per system: every login through <see cref="SerClientFactory"/> puts its
    /// session here unless the system already has a live one (a second login, e.g. a connection test or another user's
    /// check, leaves the live session in place), so every store instance sees them.
    /// </summary>
    public class SerenityConnectionStore : ISerenityConnectionStore
    {
        private static readonly ConcurrentDictionary<string, ISerenityClient> _clients = new ConcurrentDictionary<string, ISerenityClient>();

        internal static void Add(string systemId, ISerenityClient client)
        {
            _clients.AddOrUpdate(systemId, client, (id, live) => live.CachedSystem == null ? client : live);
        }

        public IList<ISerSystem> GetConnectedSystems() => _clients.Values.Select(c => c.CachedSystem).Where(s => s != null).ToList();

        public ISerenityClient GetClient(string systemId) =>
            systemId != null && _clients.TryGetValue(systemId, out var client) ? client : null;

        public void RemoveConnection(string systemId)
        {
            if (systemId != null && _clients.TryRemove(systemId, out var client))
            {
                client.Dispose();
            }
        }

        private static readonly ConcurrentQueue<object> _savedConnections = new ConcurrentQueue<object>();

        /// <summary>The connection entries that clients saved, oldest first.</summary>
        public static IReadOnlyCollection<object> SavedConnections => _savedConnections.ToList();

        public System.Threading.Tasks.Task AddConnection(object connection)
        {
            _savedConnections.Enqueue(connection);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public IEnumerable<object> GetConnections() => _savedConnections.ToList();

        public void RemoveAllConnections()
        {
            foreach (var systemId in _clients.Keys.ToList())
            {
                RemoveConnection(systemId);
            }
        }
    }
}
