// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a system's monitor walls, and the link to add
// one.
namespace Dranetia.Serenity.Server
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public class StoreMonitorWalls : ISerMonitorWalls
    {
        private readonly SerenityStore _store;

        internal StoreMonitorWalls(SerenityStore store)
        {
            _store = store;
        }

        /// <summary>Whether the user logged in to the system may manage monitor walls.</summary>
        public bool HasAddMonitorWallPermission => _store.ActingUserHolds(PermissionId.ManageMonitorWalls);

        public ISerMonitorWalls MonitorWalls => this;

        public ISerMonitorWall GetSerNewMonitorWall() => new StoreMonitorWall(_store);

        /// <summary>Saves the new wall and answers its id; a wall of another store is refused (null).</summary>
        public async Task<string> CreateNewMonitorWall(ISerMonitorWall sermMonitorWall)
        {
            var wall = sermMonitorWall as StoreMonitorWall;
            return wall != null && wall.Store == _store && (await wall.SaveAsync()).IsSuccess ? wall.Id : null;
        }

        public IEnumerator<ISerMonitorWall> GetEnumerator() => ((IEnumerable<ISerMonitorWall>)_store.MonitorWalls()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
