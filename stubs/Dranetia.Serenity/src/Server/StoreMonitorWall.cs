// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a monitor wall, its name and where each
// monitor sits on it.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public class StoreMonitorWall : ModifiableResource, ISerMonitorWall
    {
        private List<SerMonitorPosition> _positions = new List<SerMonitorPosition>();

        internal StoreMonitorWall(SerenityStore store)
        {
            Store = store;
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; }

        public string Name { get; set; }

        /// <summary>The positions, each with its monitor embedded when the store holds it.</summary>
        public List<SerMonitorPosition> Positions
        {
            get
            {
                foreach (var position in _positions)
                {
                    position.Monitor = Store.Monitors().FirstOrDefault(m => m.Id == position.MonitorId);
                }

                return _positions;
            }
            set => _positions = value ?? new List<SerMonitorPosition>();
        }

        /// <summary>Saves the wall; the answer says whether the store took it.</summary>
        public new async Task<SerenityResponse> SaveAsync()
        {
            var saved = await base.SaveAsync();
            return new SerenityResponse(saved, saved ? null : "The monitor wall belongs to no system.", null);
        }

        internal override PermissionId? EditPermission => PermissionId.ManageMonitorWalls;

        internal override bool SaveToStore() => Store.Save(this, Store.MonitorWallList, "monitor_wall", Id, null);

        internal override bool DeleteFromStore() => Store.Delete(this, Store.MonitorWallList, "monitor_wall", Id);
    }
}
