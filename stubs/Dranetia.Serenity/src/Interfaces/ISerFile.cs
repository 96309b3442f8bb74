// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerFile
    {
        string Id { get; }

        string Filename { get; }

        System.Threading.Tasks.Task<bool> DeleteAsync();

        System.Threading.Tasks.Task DownloadAsync(System.IO.Stream destination);
    }
}
