// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a data source a system holds.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreDataSource : ModifiableResource, ISerDataSource
    {
        private readonly StoreDevice _device;
        private string _savedName;
        private int? _savedNumber;
        private object _lastSnapShot;

        internal StoreDataSource(SerenityStore store, StoreDevice device)
        {
            Store = store;
            _device = device;
            ID = Guid.NewGuid().ToString();
            SystemId = store.Id;
            SystemName = store.Name;
        }

        public string ID { get; internal set; }

        public string Name { get; set; }

        public int? Number { get; set; }

        public string SystemId { get; }

        public string SystemName { get; set; }

        public string DeviceId => _device?.Id;

        public ISerDevice EmbeddedDevice => _device.HandedTo(Holder);

        public DataSourceType DataSourceType { get; set; } = DataSourceType.Video;

        /// <summary>Kept as a plain object, so that the type loads where WPF does not (tests under Mono).</summary>
        public BitmapImage LastSnapShot
        {
            get => (BitmapImage)_lastSnapShot;
            set => _lastSnapShot = value;
        }

        public Task<IList<ISerTag>> GetTags() =>
            Task.FromResult<IList<ISerTag>>(Store.Tags().Where(t => t.ResourceIds.Contains(ID)).Select(t => (ISerTag)t.HandedTo(Holder)).ToList());

        public Task<ISerDevice> GetDevice() => Task.FromResult<ISerDevice>(_device.HandedTo(Holder));

        internal override PermissionId? EditPermission => PermissionId.ManageDevices;

        internal override PermissionId? DeletePermission => PermissionId.Devices;

        internal override bool SaveToStore()
        {
            var changes = Changes();
            Saved();
            return Store.Save<ISerDataSource>(this, Store.DataSourceList, "data_source", ID, changes);
        }

        internal override bool DeleteFromStore() => Store.Delete<ISerDataSource>(this, Store.DataSourceList, "data_source", ID);

        /// <summary>The fields changed since the last save, as the server reports them in a modified event.</summary>
        internal Dictionary<string, object> Changes()
        {
            var changes = new Dictionary<string, object>();
            if (Name != _savedName)
            {
                changes["name"] = Name;
            }

            if (Number != _savedNumber)
            {
                changes["number"] = Number?.ToString();
            }

            return changes;
        }

        internal void Saved()
        {
            _savedName = Name;
            _savedNumber = Number;
        }

        /// <summary>Asks the client's alarm status callback, when one is set.</summary>
        public void RefreshAlarmStatus() => IsAlarmActive = Utils.SerDataSourceHelper.CheckAlarmStatusCallback?.Invoke(this) ?? IsAlarmActive;
    }
}
