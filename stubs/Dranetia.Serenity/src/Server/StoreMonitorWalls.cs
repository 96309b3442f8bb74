// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a system's monitor walls, and the link to add
// one.
namespace Dranetia.Serenity.Server
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public class StoreMonitorWalls : ISerMonitorWalls
    {
        private readonly SerenityStore _store;
        private readonly StoreUser _user;

        internal StoreMonitorWalls(SerenityStore store, StoreUser user)
        {
            _store = store;
            _user = user;
        }

        /// <summary>Whether the session's user may manage monitor walls.</summary>
        public bool HasAddMonitorWallPermission => _user.Holds(PermissionId.ManageMonitorWalls);

        public ISerMonitorWalls MonitorWalls => this;

        public ISerMonitorWall GetSerNewMonitorWall() => new StoreMonitorWall(_store);

        /// <summary>Saves the new wall and answers its id; a wall of another store is refused (null).</summary>
        public async Task<string> CreateNewMonitorWall(ISerMonitorWall sermMonitorWall)
        {
            var wall = sermMonitorWall as StoreMonitorWall;
            return wall != null && wall.Store == _store && (await wall.SaveAsync()).IsSuccess ? wall.Id : null;
        }

        public IEnumerator<ISerMonitorWall> GetEnumerator() => _store.MonitorWalls().Select(w => w.HandedTo(_user)).Cast<ISerMonitorWall>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
