// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    public interface ISerDbBackupsConfig
    {
        int BackupInterval { get; }

        List<ISerDbBackup> Backups { get; }

        System.DateTime BackupTime { get; }

        int Keep { get; }

        string Password { get; }

        string Path { get; }

        string UserName { get; }
    }
}
