// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a data source a system holds.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreDataSource : ModifiableResource, ISerDataSource
    {
        private readonly StoreDevice _device;
        private string _savedName;
        private int? _savedNumber;

        internal StoreDataSource(SerenityStore store, StoreDevice device)
        {
            Store = store;
            _device = device;
            ID = Guid.NewGuid().ToString();
            SystemId = store.Id;
            SystemName = store.Name;
        }

        public string ID { get; }

        public string Name { get; set; }

        public int? Number { get; set; }

        public string SystemId { get; }

        public string SystemName { get; set; }

        public string DeviceId => _device?.Id;

        public ISerDevice EmbeddedDevice => _device;

        public DataSourceType DataSourceType => DataSourceType.Video;

        public Task<ISerDevice> GetDevice() => Task.FromResult<ISerDevice>(_device);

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
    }
}
