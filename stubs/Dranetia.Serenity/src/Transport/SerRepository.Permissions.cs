// Stand-in for the video server's client SDK (Dranetia.Serenity): the user's permissions across the connected systems,
// and the sources of an event.
namespace Dranetia.Serenity.Transport
{
    using System.Linq;
    using Dranetia.Serenity.Interfaces;

    public partial class SerRepository
    {
        public bool HasPlaybackPermission() => ConnectionStore.GetConnectedSystems().Any(s => s.HasPlaybackPermission);

        public System.Threading.Tasks.Task<bool> HasCollabTabPermission() =>
            System.Threading.Tasks.Task.FromResult(ConnectionStore.GetConnectedSystems().OfType<Server.StoreSystem>().Any(s => s.Holds(PermissionId.ManageViews)));

        /// <summary>Whether the user of the system named may add exports there.</summary>
        public System.Threading.Tasks.Task<bool> HasAddExportPermission(string systemId) =>
            ConnectionStore.GetClient(systemId)?.CachedSystem?.HasAddExportPermission() ?? System.Threading.Tasks.Task.FromResult(false);

        public System.Threading.Tasks.Task<bool> HasAddClientEventPermission(string systemId) =>
            ConnectionStore.GetClient(systemId)?.CachedSystem?.HasAddClientEventPermission() ?? System.Threading.Tasks.Task.FromResult(false);

        public System.Threading.Tasks.Task<System.Collections.Generic.IList<ISerDataSource>> GetAllAssociatedDataSources(ISerEvent serEvent) =>
            serEvent.GetAllAssociatedDataSources();
    }
}
