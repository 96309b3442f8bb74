// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerDbBackup
    {
        object Completed { get; }

        string Id { get; }

        object Initiated { get; }

        object Status { get; }

        object StatusReason { get; }
    }
}
