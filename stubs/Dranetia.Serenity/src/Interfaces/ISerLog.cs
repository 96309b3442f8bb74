// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerLog
    {
        Task GetLogData(string zipFilePath);

        string Id { get; }

        System.DateTime? Initiated { get; }
    }
}
