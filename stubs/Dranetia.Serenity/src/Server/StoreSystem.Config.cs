// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the system's configuration.
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        /// <summary>A physical system (an appliance, or licensed as one) has its cluster configuration; another has none.</summary>
        public Task<ISerConfigVxCluster> GetConfigVxClusterAsync() =>
            Task.FromResult<ISerConfigVxCluster>(_store.Physical || StoreLicense.Of(_store).System_Type == Enums.SystemType.Physical ? _store.Cluster : null);

        public Task<ISerConfig> GetConfigAsync() => Task.FromResult<ISerConfig>(new StoreConfig(_host));
    }
}
