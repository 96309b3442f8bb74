// Stand-in for the video server's client SDK (Dranetia.Serenity): the events of the connected systems.
namespace Dranetia.Serenity.Transport
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Transport;

    public class SerEvents : ISerEvents
    {
        private readonly ISerenityConnectionStore _connectionStore;

        public SerEvents(ISerenityConnectionStore connectionStore)
        {
            _connectionStore = connectionStore;
        }

        public async Task<IList<ISerEvent>> GetRetroactiveWebSocketEvents(int maxEvents, DateTime? searchStartTime = null)
        {
            var events = new List<ISerEvent>();
            foreach (var system in _connectionStore.GetConnectedSystems())
            {
                events.AddRange(await system.GetRetroactiveWebSocketEvents(maxEvents, searchStartTime));
            }

            return events;
        }

        public async Task<bool> AddClientEvent2(ISerNewEvent newEvent)
        {
            var systems = _connectionStore.GetConnectedSystems();
            var added = systems.Count > 0;
            foreach (var system in systems)
            {
                added &= await system.AddClientEvent2(newEvent);
            }

            return added;
        }

        public async Task<bool> HasAddClientEventPermission(string systemId = null)
        {
            var systems = _connectionStore.GetConnectedSystems().Where(s => systemId == null || s.ID == systemId).ToList();
            var allowed = systems.Count > 0;
            foreach (var system in systems)
            {
                allowed &= await system.HasAddClientEventPermission();
            }

            return allowed;
        }

        public async Task<bool> AddClientEvent(ISerNewEvent newEvent)
        {
            var sent = false;
            foreach (var system in _connectionStore.GetConnectedSystems())
            {
                sent |= await system.AddClientEvent(newEvent);
            }

            return sent;
        }

        public Task<bool> AddClientEvent(string systemId, ISerNewEvent newEvent) =>
            _connectionStore.GetClient(systemId)?.CachedSystem?.AddClientEvent(newEvent) ?? Task.FromResult(false);

        public Task<bool> AddClientEvent2(string systemId, ISerNewEvent newEvent) => AddClientEvent(systemId, newEvent);

        public Task<bool> CanAcknowledgeAll() => Task.FromResult(true);

        /// <summary>Acknowledges every event of the connected systems that waits for it (silenced ones too).</summary>
        public async Task<bool> AcknowledgeAll()
        {
            var acknowledged = true;
            foreach (var system in _connectionStore.GetConnectedSystems())
            {
                foreach (var waiting in (await system.GetRetroactiveWebSocketEvents(int.MaxValue)).Where(e => e.Ack_State == "ack_needed" || e.Ack_State == "silenced"))
                {
                    acknowledged &= (await waiting.AcknowledgeAsync()).Success;
                }
            }

            return acknowledged;
        }

        public async Task<ISerSituation> GetSituationByType(string systemId, string situationType, string sourceDeviceId = null)
        {
            var system = _connectionStore.GetClient(systemId)?.CachedSystem;
            return system == null ? null : (await system.GetSituations(null, situationType, false, sourceDeviceId)).FirstOrDefault();
        }

        public async Task<List<ISerSituation>> GetSituations()
        {
            var situations = new List<ISerSituation>();
            foreach (var system in _connectionStore.GetConnectedSystems())
            {
                situations.AddRange(await system.GetSituations());
            }

            return situations;
        }
    }
}
