// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerMonitorWalls : System.Collections.Generic.IEnumerable<ISerMonitorWall>
    {
        Task<string> CreateNewMonitorWall(ISerMonitorWall sermMonitorWall);

        ISerMonitorWall GetSerNewMonitorWall();

        bool HasAddMonitorWallPermission { get; }

        ISerMonitorWalls MonitorWalls { get; }
    }
}
