// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the system's configuration.
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        /// <summary>The in-memory server is one standalone system, never a cluster.</summary>
        public Task<ISerConfigVxCluster> GetConfigVxClusterAsync() => Task.FromResult<ISerConfigVxCluster>(null);

        public Task<ISerConfig> GetConfigAsync() => Task.FromResult<ISerConfig>(new StoreConfig(_host));
    }
}
