// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the monitors the store holds.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;

    public partial class SerenityStore
    {
        private readonly List<StoreMonitor> _monitors = new List<StoreMonitor>();

        internal List<StoreMonitor> MonitorList => _monitors;

        internal List<StoreMonitor> Monitors() => Snapshot(_monitors);
    }
}
