// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerDataSession
    {
        Task<bool> DeleteAsync();

        object GetJpegFrame();

        Task GoLiveAsync();

        bool IsLive { get; }

        object Refresh();

        Task<bool> SaveAsync();

        int Speed { get; set; }

        System.DateTime? Time { get; set; }
    }
}
