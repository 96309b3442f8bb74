// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the files of the system.
namespace Dranetia.Serenity.Server
{
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        public Task<ISerFile> GetFileAsync(string id) => Task.FromResult<ISerFile>(_store.Files().FirstOrDefault(f => f.Id == id));

        public Task<ISerFiles> GetFilesAsync(string name) => Task.FromResult<ISerFiles>(new StoreFiles(_store, _store.Files().Where(f => f.Filename == name).ToList()));

        public Task<ISerFiles> GetSerFilesAsync() => Task.FromResult<ISerFiles>(new StoreFiles(_store, _store.Files()));
    }
}
