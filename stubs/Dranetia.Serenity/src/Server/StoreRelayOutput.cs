// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a relay output of a device, which
// activating and deactivating switch.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public class StoreRelayOutput : ModifiableResource, ISerRelayOutput
    {
        private readonly StoreDevice _device;

        internal StoreRelayOutput(StoreDevice device)
        {
            _device = device;
            Store = device.Store;
        }

        public string Id { get; internal set; } = Guid.NewGuid().ToString();

        public string Name { get; set; }

        public string Description { get; set; }

        public bool Enabled { get; set; } = true;

        public RelayState State { get; private set; } = RelayState.Inactive;

        public ISerDevice EmbeddedDevice => _device;

        public Task ActivateRelayAsync()
        {
            Store.Change(() => State = RelayState.Active);
            return Task.CompletedTask;
        }

        public Task DeactivateRelayAsync()
        {
            Store.Change(() => State = RelayState.Inactive);
            return Task.CompletedTask;
        }

        /// <summary>The device keeps the relay itself, so what is set on it is saved.</summary>
        internal override bool SaveToStore() => Store.Change(() => true, this);
    }
}
