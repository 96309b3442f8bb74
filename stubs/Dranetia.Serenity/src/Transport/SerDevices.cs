// Stand-in for the video server's client SDK (Dranetia.Serenity): the devices of the connected systems.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Transport;

    public class SerDevices : ISerDevices
    {
        private static readonly DeviceType[] DestinationTypes =
            { DeviceType.UiController, DeviceType.Monitor, DeviceType.MonitorWall, DeviceType.DranetiaMonitorControl };

        private readonly ISerenityConnectionStore _connectionStore;

        public SerDevices(ISerenityConnectionStore connectionStore)
        {
            _connectionStore = connectionStore;
        }

        public IList<ISerDevice> Resources { get; private set; }

        public async Task<IList<ISerDevice>> GetUiAndMonitorDevicesAsync(string deviceId = null, string systemId = null)
        {
            var devices = new List<ISerDevice>();
            foreach (var system in _connectionStore.GetConnectedSystems().Where(s => systemId == null || s.ID == systemId))
            {
                devices.AddRange(await system.GetAllDevicesAsync(deviceId, null, false, null, 100));
            }

            Resources = devices;
            return devices.Where(d => DestinationTypes.Contains(d.DeviceType)).ToList();
        }
    }
}
