// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a device a system holds.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreDevice : ModifiableResource, ISerDevice
    {
        private string _savedName;
        private string _savedIp;

        internal StoreDevice(SerenityStore store, string id = null)
        {
            Store = store;
            Id = id ?? Guid.NewGuid().ToString();
            SystemId = store.Id;
        }

        public string Id { get; }

        public string Name { get; set; }

        public string Ip { get; set; }

        public DeviceType DeviceType { get; set; }

        public string SystemId { get; }

        public Task<IList<ISerDataSource>> GetDataSourcesAsync(Dictionary<string, string> queryParams = null)
        {
            IList<ISerDataSource> list = Store.DataSources().Where(d => d.DeviceId == Id).Select(d => d.HandedTo(Holder)).ToList();
            return Task.FromResult(list);
        }

        public Task<bool> DeleteDeviceAsync() => DeleteAsync();

        /// <summary>The monitors of this device (the one with that id only, when one is given).</summary>
        public Task<List<ISerMonitor>> GetMonitorsAsync(string monitorId = null, bool forceRefresh = false) =>
            Task.FromResult(Store.Monitors().Where(m => m.DeviceId == Id && (monitorId == null || m.Id == monitorId)).Select(m => m.HandedTo(Holder)).Cast<ISerMonitor>().ToList());

        /// <summary>The data sources the store holds for this device.</summary>
        public IList<ISerDataSource> EmbeddedDataSources => Store.DataSources().Where(d => d.DeviceId == Id).Select(d => d.HandedTo(Holder)).ToList();

        internal override PermissionId? EditPermission => PermissionId.ManageDevices;

        internal override PermissionId? DeletePermission => PermissionId.Devices;

        internal override bool SaveToStore()
        {
            var changes = new Dictionary<string, object>();
            if (Name != _savedName)
            {
                changes["name"] = Name;
            }

            if (Ip != _savedIp)
            {
                changes["ip"] = Ip;
            }

            _savedName = Name;
            _savedIp = Ip;
            return Store.Save(this, Store.DeviceList, "device", Id, changes);
        }

        /// <summary>Removes the device and, with it, its monitors.</summary>
        internal override bool DeleteFromStore()
        {
            if (!Store.Delete(this, Store.DeviceList, "device", Id))
            {
                return false;
            }

            foreach (var monitor in Store.Monitors().Where(m => m.DeviceId == Id).ToList())
            {
                monitor.DeleteFromStore();
            }

            return true;
        }
    }
}
