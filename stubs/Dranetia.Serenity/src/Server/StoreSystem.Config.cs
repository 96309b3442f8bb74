// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the system's configuration.
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        /// <summary>A physical system has its cluster configuration; a virtual or unlicensed one has none.</summary>
        public Task<ISerConfigVxCluster> GetConfigVxClusterAsync() =>
            Task.FromResult<ISerConfigVxCluster>(StoreLicense.Of(_store).System_Type == Enums.SystemType.Physical ? _store.Cluster : null);

        public Task<ISerConfig> GetConfigAsync() => Task.FromResult<ISerConfig>(new StoreConfig());
    }
}
