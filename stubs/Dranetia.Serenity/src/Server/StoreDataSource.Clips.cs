// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the recordings of a data source.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDataSource
    {
        private readonly List<StoreClip> _recordings = new List<StoreClip>();

        /// <summary>Records from the start to the end (UTC; no end: it records on), for the event that started it.</summary>
        public StoreClip Record(DateTime startUtc, DateTime? endUtc = null, string clipEvent = null)
        {
            var clip = new StoreClip(this, startUtc, endUtc, clipEvent);
            lock (_recordings)
            {
                _recordings.Add(clip);
            }

            Recorded = true;
            HasClips = true;
            Recording |= endUtc == null;
            return clip;
        }

        /// <summary>The data storages the data source records to, as the run sets them (none while unset).</summary>
        public Task<IList<ISerDataStorage>> GetAllDataStoragesAsync(bool forceRefresh = default) =>
            Task.FromResult<IList<ISerDataStorage>>(EmbeddedDataStorages ?? new List<ISerDataStorage>());

        /// <summary>
        /// The recordings that touch the span (its ends in either order; an open end is unbounded), oldest first or as
        /// the "sort" parameter asks ("start_time-desc"). The event kinds (alarm, analytic, manual, motion) keep the
        /// recordings of that event; every other type keeps all. The stand-in has no edge storage: it holds no edge clips.
        /// </summary>
        public Task<IList<ISerClip>> GetClipsAsync(ClipType type, DateTime? startTimeUtc, DateTime? endTimeUtc, IDictionary<string, string> queryParams = null, bool edge = false)
        {
            var from = startTimeUtc?.ToUniversalTime() ?? DateTime.MinValue;
            var to = endTimeUtc?.ToUniversalTime() ?? DateTime.MaxValue;
            if (from > to)
            {
                var swap = from;
                from = to;
                to = swap;
            }

            var eventName = type == ClipType.Alarm || type == ClipType.Analytic || type == ClipType.Manual || type == ClipType.Motion
                ? type.ToString().ToLowerInvariant()
                : null;
            List<StoreClip> clips;
            lock (_recordings)
            {
                clips = _recordings.Where(c => !edge && c.Overlaps(from, to) && (eventName == null || c.Event == eventName)).ToList();
            }

            string sort = null;
            queryParams?.TryGetValue("sort", out sort);
            var ordered = sort == "start_time-desc" ? clips.OrderByDescending(c => c.Start) : clips.OrderBy(c => c.Start);
            return Task.FromResult<IList<ISerClip>>(ordered.Cast<ISerClip>().ToList());
        }
    }
}
