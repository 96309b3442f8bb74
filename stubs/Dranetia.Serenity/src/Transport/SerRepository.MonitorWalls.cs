// Stand-in for the video server's client SDK (Dranetia.Serenity): the monitor walls of every connected system.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class SerRepository
    {
        public async Task<IList<ISerSystemMonitorWalls>> GetMonitorWallsAsync()
        {
            var result = new List<ISerSystemMonitorWalls>();
            foreach (var system in ConnectionStore.GetConnectedSystems())
            {
                result.Add(new SystemMonitorWalls(system.ID, system.Name, await system.GetMonitorWallsAsync()));
            }

            return result;
        }

        private class SystemMonitorWalls : ISerSystemMonitorWalls
        {
            public SystemMonitorWalls(string systemId, string systemName, ISerMonitorWalls monitorWalls)
            {
                SystemId = systemId;
                SystemName = systemName;
                MonitorWalls = monitorWalls;
            }

            public string SystemId { get; }

            public string SystemName { get; }

            public ISerMonitorWalls MonitorWalls { get; }
        }
    }
}
