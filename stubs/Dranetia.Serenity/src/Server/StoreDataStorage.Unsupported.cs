// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the members of ISerDataStorage that the
// in-memory server does not hold. Properties keep what is set; calls are refused, no answer is made up.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public partial class StoreDataStorage
    {
        public bool CanEdit => _store.ActingUserHolds(PermissionId.Config);

        public ISerDevice EmbeddedDevice { get; set; }

        public IList<ISerDriver> EmbeddedDrivers { get; set; }

        public bool Failover { get; set; }

        public bool IsReadonly { get; set; }


        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");
    }
}
