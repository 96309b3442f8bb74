// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerReport
    {
        Task<bool> DeleteAsync();

        object Format { get; }

        string Id { get; }

        string Name { get; }

        Task<object> Refresh();

        object Status { get; }

        object StatusReason { get; }

        System.DateTime Time { get; }

        Task<bool> WriteDataAsync(System.IO.Stream outputStream);
    }
}
