// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the monitor walls the store holds.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;

    public partial class SerenityStore
    {
        private readonly List<StoreMonitorWall> _monitorWalls = new List<StoreMonitorWall>();

        internal List<StoreMonitorWall> MonitorWallList => _monitorWalls;

        internal List<StoreMonitorWall> MonitorWalls() => Snapshot(_monitorWalls);
    }
}
