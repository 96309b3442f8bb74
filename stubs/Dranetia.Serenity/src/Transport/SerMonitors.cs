// Stand-in for the video server's client SDK (Dranetia.Serenity): the monitors of the connected systems, read from
// their devices.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Transport;
    using Dranetia.Serenity.Utils;

    public class SerMonitors : ISerMonitors
    {
        private readonly ISerenityConnectionStore _connectionStore;

        public SerMonitors(ISerenityConnectionStore connectionStore)
        {
            _connectionStore = connectionStore;
        }

        public IList<ISerMonitor> Resources { get; private set; }

        public async Task<IList<ISerMonitor>> GetAll() => Resources = await Refresh();

        public void ClearData() => Resources = null;

        public Task<bool> CreateOrUpdateMonitor(ISerSystemInternal system, string workstationId, string name, int? number,
            CellLayout layout = CellLayout.OneByOne)
        {
            var monitor = system?.Monitors.FirstOrDefault(m => m.DeviceId == workstationId);
            if (monitor == null)
            {
                return Task.FromResult(system?.AddMonitor(workstationId, number, name, layout) != null);
            }

            monitor.Name = name;
            monitor.Number = number;
            monitor.Layout = layout;
            return monitor.SaveAsync();
        }

        public Task<bool> CreateMonitor(ISerSystemInternal system, string workstationId, int number, string name, CellLayout layout) =>
            Task.FromResult(system?.AddMonitor(workstationId, number, name, layout) != null);

        public async Task<ISerMonitor> GetMonitorByIdAsync(string systemId, string monitorId) =>
            (await GetOfSystemAsync(systemId)).FirstOrDefault(m => m.Id == monitorId);

        public async Task<ISerMonitor> GetMonitorByNumberAsync(string systemId, int monitorNumber) =>
            (await GetOfSystemAsync(systemId)).FirstOrDefault(m => m.Number == monitorNumber);

        public async Task<IList<ISerMonitor>> GetMonitorsAsync(int monitorNumber) =>
            (await GetAll()).Where(m => m.Number == monitorNumber).ToList();

        public ObservableResult<ISerMonitor> Refresh()
        {
            var systems = _connectionStore.GetConnectedSystems();
            return new ObservableResult<ISerMonitor>(Observable.Create<PageData<ISerMonitor>>(async observer =>
            {
                var retrieved = 0;
                foreach (var system in systems)
                {
                    var page = await GetOfSystemAsync(system.ID);
                    retrieved += page.Count;
                    observer.OnNext(new PageData<ISerMonitor>(page, retrieved, null));
                }

                observer.OnCompleted();
            }));
        }

        public async Task<bool> UpdateMonitorLayoutAsync(string systemId, string monitorId, Dranetia.Serenity.Enums.CellLayout layout)
        {
            var monitor = await GetMonitorByIdAsync(systemId, monitorId);
            if (monitor == null)
            {
                return false;
            }

            monitor.Layout = layout;
            return await monitor.SaveAsync();
        }

        private async Task<IList<ISerMonitor>> GetOfSystemAsync(string systemId)
        {
            var monitors = new List<ISerMonitor>();
            foreach (var system in _connectionStore.GetConnectedSystems().Where(s => string.IsNullOrEmpty(systemId) || s.ID == systemId))
            {
                foreach (var device in await system.GetAllDevicesAsync(null, null, false, null, 100))
                {
                    monitors.AddRange(await device.GetMonitorsAsync());
                }
            }

            return monitors;
        }
    }
}
