// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a system's event service, which hands out
// the same notifiers as the system itself.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public partial class StoreSystem
    {
        public ISerEventManager EventManager => new SystemEventManager(this);

        private class SystemEventManager : ISerEventManager
        {
            private readonly StoreSystem _system;

            public SystemEventManager(StoreSystem system)
            {
                _system = system;
            }

            public Task<ISerEventNotifier> GetSerEventNotifierAsync(bool includeClientEvents) => _system.GetSerEventNotifierAsync(includeClientEvents);

            public Task<IList<ISerEvent>> GetRetroactiveClientPushWebSocketEvents(int maxEvents, DateTime searchStartTime) =>
                _system.GetRetroactiveClientPushWebSocketEvents(maxEvents, searchStartTime);
            public Task<bool> AddClientEvent2(ISerNewEvent newEvent) => _system.AddClientEvent2(newEvent);

            public Task<IList<ISerEvent>> GetEventsAsync(Dictionary<string, string> queryParams, Func<PageData<ISerEvent>, bool> pageCallback = null, int pageSize = 100)
            {
                string Param(string key) => queryParams != null && queryParams.TryGetValue(key, out var value) ? value : null;

                IEnumerable<StoreEvent> events = _system._store.Events();
                var from = Param("search_start_time");
                var to = Param("search_end_time");
                events = events.Where(e => (from == null || string.CompareOrdinal(e.Time, from) >= 0) && (to == null || string.CompareOrdinal(e.Time, to) <= 0));
                var situationType = Param("situation_type");
                var clauses = Regex.Matches(Param("q") ?? string.Empty, @"\(([\w,]+) (eq|lte|gte|likei|exists)((?: ?'[^']*',?)*)\)").Cast<Match>().ToList();
                events = events.Where(e => (situationType == null || e.Situation_Type == situationType) && clauses.All(c => Matches(e, c)));

                var sort = (Param(SerConstants.SORT) ?? "time-desc").Split('-');
                Func<StoreEvent, object> key = sort[0] == "severity" ? e => e.Severity : sort[0] == "ack_state" ? e => e.Ack_State : (Func<StoreEvent, object>)(e => e.Time);
                events = sort.Length > 1 && sort[1] == "asc" ? events.OrderBy(key) : events.OrderByDescending(key);

                events = events.Skip(int.TryParse(Param("start"), out var start) ? start : 0);
                if (int.TryParse(Param("count"), out var count)) events = events.Take(count);
                return Task.FromResult(Paged(events.Select(e => e.HandedTo(_system._user)).Cast<ISerEvent>().ToList(), pageCallback, pageSize));
            }

            /// <summary>One clause of the query text, e.g. "(ack_state eq 'acked','silenced')" or "(severity lte '8')".</summary>
            private static bool Matches(StoreEvent e, Match clause)
            {
                var values = Regex.Matches(clause.Groups[3].Value, "'([^']*)'").Cast<Match>().Select(v => v.Groups[1].Value).ToList();
                return clause.Groups[1].Value.Split(',').Any(field =>
                {
                    var value = field == "ack_state" ? e.Ack_State : field == "severity" ? e.Severity.ToString() : field == "situation_type" ? e.Situation_Type
                        : field == "source_user_name" ? e.Source_User_Name : field == "ack_user" ? e.Ack_User : null;
                    switch (clause.Groups[2].Value)
                    {
                        case "exists": return !string.IsNullOrEmpty(value);
                        case "eq": return values.Contains(value);
                        case "likei": return value != null && values.Any(v => value.IndexOf(v, StringComparison.OrdinalIgnoreCase) >= 0);
                        case "lte": return int.TryParse(value, out var lte) && lte <= int.Parse(values[0]);
                        default: return int.TryParse(value, out var gte) && gte >= int.Parse(values[0]);
                    }
                });
            }
        }
    }
}
