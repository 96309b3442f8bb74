// Stand-in for the video server behind the client SDK (Dranetia.Serenity): re-reading what a data source links to.
// The client holds the in-memory server's own data source, so these answer from it as it stands.
namespace Dranetia.Serenity.Server
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDataSource
    {
        /// <summary>Its data interfaces are already current.</summary>
        public Task RefreshDataInterfaces() => Task.CompletedTask;

        /// <summary>The audio data source linked to this one (none when no audio is linked).</summary>
        public Task<ISerDataSource> GetAudioDataSourceAsync() => Task.FromResult(AudioDataSource);
    }
}
