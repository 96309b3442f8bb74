// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a device's assignment to a data storage,
// the data sources of the device that record there.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public class StoreDeviceAssignment : ISerDeviceAssignment
    {
        private readonly SerenityStore _store;
        private List<string> _saved = new List<string>();

        internal StoreDeviceAssignment(SerenityStore store, string deviceId, StoreDataStorage storage)
        {
            _store = store;
            DeviceId = deviceId;
            EmbeddedDataStorage = storage;
        }

        internal string DeviceId { get; }

        public List<string> DataSourceIds { get; } = new List<string>();

        public ISerDataStorage EmbeddedDataStorage { get; }

        public string Id { get; } = Guid.NewGuid().ToString();

        public string VolumeGroupId => null;

        /// <summary>
        /// The listed data sources record to the storage, those taken off no longer do; the device is told assigned
        /// ("admin/device_assigned"), or unassigned when none is left ("admin/device_unassigned").
        /// </summary>
        public Task<bool> SaveAsync()
        {
            _store.Change(() =>
            {
                foreach (var source in _store.DataSources().OfType<StoreDataSource>().Where(d => d.DeviceId == DeviceId))
                {
                    var storages = source.EmbeddedDataStorages ?? new List<ISerDataStorage>();
                    if (DataSourceIds.Contains(source.ID) && !storages.Contains(EmbeddedDataStorage))
                    {
                        source.EmbeddedDataStorages = storages.Concat(new[] { EmbeddedDataStorage }).ToList();
                    }
                    else if (!DataSourceIds.Contains(source.ID) && _saved.Contains(source.ID))
                    {
                        source.EmbeddedDataStorages = storages.Where(s => s != EmbeddedDataStorage).ToList();
                    }
                }

                return _saved = DataSourceIds.ToList();
            }, this);

            if (DataSourceIds.Count == 0)
            {
                _store.Delete(this, _store.AssignmentList, null, Id);
                _store.Publish("admin/device_unassigned", DeviceId, null);
            }
            else
            {
                _store.Save(this, _store.AssignmentList, null, Id, null);
                _store.Publish("admin/device_assigned", DeviceId, null);
            }

            return Task.FromResult(true);
        }
    }
}
