// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the member systems and cluster of one system.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;

    public partial class SerenityStore
    {
        private readonly List<StoreMember> _members = new List<StoreMember>();
        private StoreCluster _cluster;

        internal List<StoreMember> MemberList => _members;

        internal List<StoreMember> Members() => Snapshot(_members);

        /// <summary>The system's cluster configuration (kept for the system once read).</summary>
        public StoreCluster Cluster => _cluster ?? (_cluster = new StoreCluster(this));
    }
}
