// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the members of ISerDataStorage that the
// in-memory server does not hold as data of its own. Properties keep what is set.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreDataStorage
    {
        public bool CanEdit => _store.ActingUserHolds(PermissionId.Config);

        public ISerDevice EmbeddedDevice { get; set; }

        public IList<ISerDriver> EmbeddedDrivers { get; set; }

        public bool Failover { get; set; }

        public bool IsReadonly { get; set; }
    }
}
