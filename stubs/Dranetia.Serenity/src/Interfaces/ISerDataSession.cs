// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerDataSession
    {
        Task<bool> DeleteAsync();

        Task<System.Windows.Media.Imaging.BitmapImage> GetJpegFrame();

        Task GoLiveAsync();

        bool IsLive { get; }

        Task Refresh();

        Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();

        double Speed { get; set; }

        System.DateTime? Time { get; set; }
    }
}
