// Stand-in for the video server's client SDK (Dranetia.Serenity): the monitor walls of one connected system, as the
// repository reads them across all systems.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerSystemMonitorWalls
    {
        string SystemId { get; }

        string SystemName { get; }

        ISerMonitorWalls MonitorWalls { get; }
    }
}
