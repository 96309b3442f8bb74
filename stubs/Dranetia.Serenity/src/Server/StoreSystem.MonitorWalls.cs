// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the monitor walls of a system.
namespace Dranetia.Serenity.Server
{
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreSystem
    {
        public Task<ISerMonitorWalls> GetMonitorWallsAsync() => Task.FromResult<ISerMonitorWalls>(new StoreMonitorWalls(_store, _user));

        public Task<ISerMonitorWalls> GetMonitorWallsLinksAsync() => GetMonitorWallsAsync();

        public Task<ISerMonitorWall> GetMonitorWallByIdAsync(string monitorWallId) =>
            Task.FromResult<ISerMonitorWall>(_store.MonitorWalls().FirstOrDefault(w => w.Id == monitorWallId)?.HandedTo(_user));
    }
}
