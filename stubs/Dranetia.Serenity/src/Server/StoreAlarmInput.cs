// Stand-in for the video server behind the client SDK (Dranetia.Serenity): an alarm input of a device and the list
// of them the server sends.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public class StoreAlarmInput : ModifiableResource, ISerAlarmInput
    {
        private readonly StoreDevice _device;

        internal StoreAlarmInput(StoreDevice device)
        {
            _device = device;
            Store = device.Store;
        }

        public string Id { get; internal set; } = Guid.NewGuid().ToString();

        public string Name { get; set; }

        public string Description { get; set; }

        public AlarmInputType AlarmType { get; set; }

        /// <summary>Normal until the input is raised (the run or the test sets it).</summary>
        public AlarmState State { get; set; } = AlarmState.Normal;

        public ISerDevice EmbeddedDevice => _device;

        public Task<ISerDevice> GetDeviceAsync() => Task.FromResult<ISerDevice>(_device);

        /// <summary>The device keeps the alarm input itself, so what is set on it is saved.</summary>
        internal override bool SaveToStore() => Store.Change(() => true, this);
    }

    public class StoreAlarmInputs : ISerAlarmInputs
    {
        public IList<ISerAlarmInput> Alarms { get; set; }
    }
}
