// Stand-in for the video server's client SDK (Dranetia.Serenity): the events of every connected system.
namespace Dranetia.Serenity.Transport
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Transport;

    /// <summary>Sends client events to, and reads past events from, the systems of a connection store.</summary>
    public class SerEvents : ISerEvents
    {
        private readonly ISerenityConnectionStore _store;

        public SerEvents(ISerenityConnectionStore store)
        {
            _store = store;
        }

        public async Task<IList<ISerEvent>> GetRetroactiveWebSocketEvents(int maxEvents, DateTime? searchStartTime = null)
        {
            var events = new List<ISerEvent>();
            foreach (var system in _store.GetConnectedSystems())
            {
                events.AddRange(await system.GetRetroactiveWebSocketEvents(maxEvents, searchStartTime));
            }

            return events;
        }

        public async Task<bool> AddClientEvent(ISerNewEvent newEvent)
        {
            var sent = false;
            foreach (var system in _store.GetConnectedSystems())
            {
                sent |= await system.AddClientEvent(newEvent);
            }

            return sent;
        }

        public Task<bool> AddClientEvent(string systemId, ISerNewEvent newEvent) =>
            _store.GetClient(systemId)?.CachedSystem?.AddClientEvent(newEvent) ?? Task.FromResult(false);

        public Task<bool> AddClientEvent2(ISerNewEvent newEvent) => AddClientEvent(newEvent);

        public Task<bool> AddClientEvent2(string systemId, ISerNewEvent newEvent) => AddClientEvent(systemId, newEvent);
    }
}
