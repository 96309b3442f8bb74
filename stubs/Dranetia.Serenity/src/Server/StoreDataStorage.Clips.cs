// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a span of a data source's recording kept as
// a clip of another storage.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDataStorage
    {
        /// <summary>
        /// Keeps the span (UTC) of the data source's recording in this storage as a manual clip of the storage named by
        /// the ID, and tells subscribers as the server does, with the data source in the event: "system/clip_added"
        /// when the data source records to both storages and has recorded within the span, else "system/clip_failed".
        /// </summary>
        public Task AddClipAsync(string dataSourceID, string iD, DateTime start, DateTime end)
        {
            var dataSource = _store.FindDataSource(dataSourceID) as StoreDataSource;
            var storages = dataSource?.EmbeddedDataStorages ?? new List<ISerDataStorage>();
            var recorded = storages.Contains(this) && storages.Any(s => s.ID == iD)
                           && dataSource.GetClipsAsync(ClipType.Normal, start, end).Result.Count > 0;
            if (recorded)
            {
                _store.Change(() => dataSource.Record(start, end, "manual"));
            }

            _store.Publish(recorded ? "system/clip_added" : "system/clip_failed", dataSourceID, null,
                properties: new Dictionary<string, object> { [StoreEvent.DataSourceIdKey] = dataSourceID });
            return Task.CompletedTask;
        }
    }
}
