// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerFiles
    {
        Task<ISerFile> AddFile(string name, System.IO.FileStream stream);

        int Count { get; }

        ISerFile this[int index] { get; }
    }
}
