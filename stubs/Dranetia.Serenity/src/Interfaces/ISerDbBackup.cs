// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerDbBackup
    {
        System.DateTime? Completed { get; }

        string Id { get; }

        System.DateTime? Initiated { get; }

        int? Status { get; }

        int? StatusReason { get; }

        System.Threading.Tasks.Task<bool> DeleteAsync();
    }
}
