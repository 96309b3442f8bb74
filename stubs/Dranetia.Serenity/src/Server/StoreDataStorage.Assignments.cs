// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the data sources assigned to a data
// storage (a recorder records them) and the storage's own settings.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public partial class StoreDataStorage
    {
        public Task<SerenityResponse> AssignDataSourceAsync(object siteDeviceId, List<string> dataSourceIDs) =>
            Task.FromResult(Assign(siteDeviceId?.ToString(), dataSourceIDs));

        public Task<SerenityResponse> AssignDataSourcesAsync(SerNewDeviceAssignments serAssignments) =>
            Task.FromResult(serAssignments.Assignments.Select(a => Assign(a.DeviceId, a.DataSourceIDs)).FirstOrDefault(r => !r.IsSuccess)
                            ?? new SerenityResponse(true, null, null));

        /// <summary>Assigns every data source of each device.</summary>
        public Task<bool> AssignDevicesAsync(List<string> deviceIds) =>
            Task.FromResult(deviceIds.All(id => Assign(id, _store.DataSources().Where(d => d.DeviceId == id).Select(d => d.ID).ToList()).IsSuccess));

        /// <summary>The data sources of the system that record to this storage.</summary>
        public Task<IList<ISerDataSource>> GetDataSourcesAsync(string iD) =>
            Task.FromResult<IList<ISerDataSource>>(_store.DataSources()
                .Where(d => d.SystemId == iD && (d.EmbeddedDataStorages?.Contains(this) ?? false)).ToList());

        public Task<bool> SaveAsync()
        {
            var changes = new Dictionary<string, object>();
            if (Name != _savedName)
            {
                changes["name"] = Name;
            }

            _savedName = Name;
            return Task.FromResult(_store.Save(this, _store.DataStorageList, "data_storage", ID, changes));
        }

        /// <summary>Adds the device's data sources to its assignment to this storage; sources of another device are refused.</summary>
        private SerenityResponse Assign(string deviceId, List<string> dataSourceIds)
        {
            var sources = _store.DataSources().Where(d => dataSourceIds != null && dataSourceIds.Contains(d.ID)).ToList();
            if (!_store.Devices().Any(d => d.Id == deviceId) || sources.Count != (dataSourceIds?.Distinct().Count() ?? -1) || sources.Any(d => d.DeviceId != deviceId))
            {
                return new SerenityResponse(false, "No such device or data source: " + deviceId, null);
            }

            var assignment = _store.Assignments().FirstOrDefault(a => a.DeviceId == deviceId && a.EmbeddedDataStorage == this)
                             ?? new StoreDeviceAssignment(_store, deviceId, this);
            assignment.DataSourceIds.AddRange(dataSourceIds.Except(assignment.DataSourceIds).ToList());
            assignment.SaveAsync();
            return new SerenityResponse(true, null, null) { AssociatedResource = assignment };
        }
    }
}
