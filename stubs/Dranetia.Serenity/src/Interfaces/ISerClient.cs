// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerClient
    {
        Task<ISerSystem> GetSystemAsync(bool forceRefresh = false);
    }
}
