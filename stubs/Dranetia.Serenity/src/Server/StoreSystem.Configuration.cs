// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the system's own settings, its data
// storages, discovery, relays, data sources found by field or with analytic configurations, and its valid drawings,
// from the store.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public partial class StoreSystem
    {
        private string _savedName;

        /// <summary>Saves the system's name ("admin/system_modified" when it changed).</summary>
        public Task<bool> SaveAsync()
        {
            var store = _store;
            if (_savedName != store.Name)
            {
                _savedName = store.Name;
                store.Publish("admin/system_modified", store.Id, new Dictionary<string, object> { ["name"] = store.Name });
            }

            return Task.FromResult(true);
        }

        /// <summary>The system's storages, or the one with that id.</summary>
        public Task<IList<ISerDataStorage>> GetDataStoragesAsync(string dataStorageId = null, bool includeEdge = false, bool restrictAggregatedDevices = false) =>
            Task.FromResult<IList<ISerDataStorage>>(_store.DataStorages().Where(s => dataStorageId == null || s.ID == dataStorageId).ToList<ISerDataStorage>());

        public Task<ISerDiscovery> GetDiscovery() => Task.FromResult<ISerDiscovery>(_store.Discovery);

        public Task<ISerRelayOutput> GetSerRelayOutputAsync(string id, bool forceRefresh = false) =>
            Task.FromResult(_store.Devices().SelectMany(d => d.EmbeddedRelayOutputs).FirstOrDefault(r => r.Id == id));

        /// <summary>The data sources that hold analytic configurations.</summary>
        public Task<IList<ISerDataSource>> GetDataSourcesWithAnalyticConfigsAsync() =>
            Task.FromResult<IList<ISerDataSource>>(_store.DataSources().Where(d => d.EmbeddedAnalyticConfigs?.AnalyticConfigs?.Count > 0).Select(d => d.HandedTo(_user)).ToList());

        /// <summary>The data sources matching the "id", "device_id" and "type" fields given; other fields (embeds) select nothing.</summary>
        public Task<IList<ISerDataSource>> GetDataSourcesByParams(Dictionary<string, string> parameters)
        {
            string Field(string key) => parameters != null && parameters.TryGetValue(key, out var value) ? value : null;
            return Task.FromResult<IList<ISerDataSource>>(_store.DataSources()
                .Where(d => (Field("id") == null || d.ID == Field("id")) && (Field("device_id") == null || d.DeviceId == Field("device_id"))
                            && (Field("type") == null || string.Equals(d.DataSourceType.ToString(), Field("type"), StringComparison.OrdinalIgnoreCase)))
                .Select(d => d.HandedTo(_user)).ToList());
        }

        /// <summary>The drawings that hold a valid image, page by page until the callback declines.</summary>
        public Task GetValidDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback)
        {
            Paged(_store.Drawings().Where(d => d.ImageType != DrawingImageType.Invalid && d.Image?.Length > 0).Cast<ISerDrawing>().ToList(), pageCallback, 100);
            return Task.CompletedTask;
        }
    
        public Task<List<ISerAnalyticSession>> GetAnalyticSessionsAsync(string deviceId = null, string dataSourceId = null) =>
            Task.FromResult(_store.AnalyticSessions(deviceId, dataSourceId));

        public Task<ISerAnalyticSessions> GetAnalyticSessionsLinksAsync() =>
            Task.FromResult<ISerAnalyticSessions>(new StoreAnalyticSessions(_store, null, HasManageAnalyticSessionsPermission));

        public Task<ISerAnalyticSession> GetAnalyticSessionByIdAsync(string analyticSessionId) =>
            Task.FromResult(_store.AnalyticSessions(null, null).FirstOrDefault(s => ((StoreAnalyticSession)s).Id == analyticSessionId)?.HandedTo(_user));
    }
}
