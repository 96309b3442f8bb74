// Stand-in for the video server behind the client SDK (Dranetia.Serenity): adding situations, the event settings and
// the relay outputs of the system.
namespace Dranetia.Serenity.Server
{
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Newtonsoft.Json.Linq;

    public partial class SerenityStore
    {
        /// <summary>The system's event settings, once a client asked for them.</summary>
        internal ISerConfigEvent EventConfig { get; set; }
    }

    public partial class StoreSystem
    {
        public Task<ISerSituations> GetSerSituationsAsync(int pageSize = 0, int pageStart = 0) => Task.FromResult<ISerSituations>(new SituationLinks(this));

        /// <summary>The system's event settings, kept by the system.</summary>
        public Task<ISerConfigEvent> GetEventConfig() => Task.FromResult(_store.EventConfig ?? (_store.EventConfig = new EventConfig(_store)));

        /// <summary>The event settings a seed gives the system ("eventConfig").</summary>
        internal static ISerConfigEvent SeededEventConfig(SerenityStore store, JObject seed) => new EventConfig(store)
        {
            MaxEvents = (int?)seed["maxEvents"],
            AggregatedEventLimit = (int?)seed["aggregatedEventLimit"],
            LocalEventLimit = (int?)seed["localEventLimit"],
            WindowsEventLogging = (bool?)seed["windowsEventLogging"],
        };

        /// <summary>The relay outputs of every device of the system.</summary>
        public Task<ISerRelayOutputs> GetSerRelayOutputs() =>
            Task.FromResult<ISerRelayOutputs>(new StoreRelayOutputs { Relays = _store.Devices().SelectMany(d => d.EmbeddedRelayOutputs).ToList() });

        private class SituationLinks : ISerSituations
        {
            private readonly StoreSystem _system;

            internal SituationLinks(StoreSystem system)
            {
                _system = system;
            }

            public bool HasAddSituationPermission => _system.Holds(PermissionId.Events);

            /// <summary>Adds a situation of a new type (a SerNewSituation); a type the system holds is a conflict.</summary>
            public Task<ISerSituation> AddSituation(object arg0)
            {
                var request = (SerNewSituation)arg0;
                var store = _system._store;
                if (store.Situations().Any(s => s.SituationType == request.Type))
                {
                    throw new SerenityException(HttpStatusCode.Conflict, SerenityCode.Conflict);
                }

                var situation = new StoreSituation(store, request.Type, request.Name) { Severity = request.Severity };
                situation.SaveAsync();
                return Task.FromResult<ISerSituation>(situation);
            }
        }

        private class EventConfig : ISerConfigEvent
        {
            private readonly SerenityStore _store;

            internal EventConfig(SerenityStore store)
            {
                _store = store;
            }

            public int? AggregatedEventLimit { get; set; }

            public bool CanEdit => _store.ActingUserHolds(PermissionId.Config);

            public int? LocalEventLimit { get; set; }

            public int? MaxEvents { get; set; }

            public bool? WindowsEventLogging { get; set; }

            /// <summary>Keeps the settings on the run's latest state and tells subscribers.</summary>
            public Task<bool> SaveAsync()
            {
                _store.Change(() => true, this);
                _store.Publish("admin/config_event_modified", _store.Id, null);
                return Task.FromResult(true);
            }
        }
    }
}
