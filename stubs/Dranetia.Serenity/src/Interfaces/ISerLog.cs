// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerLog
    {
        Task GetLogData(string zipFilePath);

        string Id { get; }

        System.DateTime? Initiated { get; }

        /// <summary>When the server finished gathering the log; DateTime.MinValue while it is still running.</summary>
        System.DateTime Completed { get; }
    }
}
