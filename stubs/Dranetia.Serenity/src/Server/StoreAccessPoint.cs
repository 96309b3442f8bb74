// Stand-in for the video server behind the client SDK (Dranetia.Serenity): an access point (a door or gate) of an
// access control device, which locking and unlocking switch (each sends the door's event).
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public class StoreAccessPoint : ModifiableResource, ISerAccessPoint
    {
        private readonly StoreDevice _device;

        internal StoreAccessPoint(StoreDevice device)
        {
            _device = device;
            Store = device.Store;
        }

        public string ID { get; internal set; } = Guid.NewGuid().ToString();

        public string Name { get; set; }

        public AccessPointType AccessType { get; set; }

        public DeviceState State { get; set; } = DeviceState.Online;

        public List<AccessStatus> Status { get; } = new List<AccessStatus> { AccessStatus.Closed, AccessStatus.Locked };

        public ISerDevice EmbeddedDevice => _device;

        public Task<ISerDevice> GetDevice() => Task.FromResult<ISerDevice>(_device);

        public Task<IList<SerResourceRel>> GetResourceRels() => Task.FromResult<IList<SerResourceRel>>(new List<SerResourceRel>());

        /// <summary>Unlocks the door (the seconds it stays so are not counted down here).</summary>
        public Task Unlock(int seconds) => SetLock(AccessStatus.Unlocked);

        public Task Lock(int seconds) => SetLock(AccessStatus.Locked);

        internal override PermissionId? EditPermission => PermissionId.ManageDevices;

        /// <summary>The device keeps the access point itself, so what is set on it is saved.</summary>
        internal override bool SaveToStore() => Store.Change(() => true, this);

        private Task SetLock(AccessStatus status)
        {
            Store.Change(() =>
            {
                Status.RemoveAll(s => s == AccessStatus.Locked || s == AccessStatus.Unlocked);
                Status.Add(status);
                return status;
            });

            Store.Publish(status == AccessStatus.Locked ? "system/access_door_locked" : "system/access_door_unlocked", _device.Id, null, null,
                new Dictionary<string, object> { [StoreEvent.AccessPointIdKey] = ID });
            return Task.CompletedTask;
        }
    }
}
