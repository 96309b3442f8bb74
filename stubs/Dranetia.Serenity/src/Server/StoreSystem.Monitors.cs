// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the monitors of a system.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreSystem : ISerSystemInternal
    {
        public IList<ISerMonitor> Monitors => _store.Monitors().Select(m => m.HandedTo(_user)).Cast<ISerMonitor>().ToList();

        public Task<ISerMonitor> GetSerMonitorAsync(string id) => Task.FromResult<ISerMonitor>(_store.Monitors().FirstOrDefault(m => m.Id == id)?.HandedTo(_user));

        public ISerMonitor AddMonitor(string deviceId, int? number, string name, CellLayout layout)
        {
            var monitor = new StoreMonitor(_store, deviceId) { Number = number, Name = name, Layout = layout };
            monitor.SaveAsync();
            return monitor.HandedTo(_user);
        }
    }
}
