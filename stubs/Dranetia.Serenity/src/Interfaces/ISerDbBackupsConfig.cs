// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerDbBackupsConfig
    {
        object BackupInterval { get; }

        object Backups { get; }

        object BackupTime { get; }

        object Keep { get; }

        string Password { get; }

        string Path { get; }

        string UserName { get; }
    }
}
