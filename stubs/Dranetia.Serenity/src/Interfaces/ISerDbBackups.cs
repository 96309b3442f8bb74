// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerDbBackups
    {
        string Password { get; set; }

        Task<bool> SaveAsync();

        Task<bool> ValidateStoragePath();

        System.Collections.Generic.List<ISerDbBackup> Backups { get; }

        Task<bool> TriggerDbBackup();

        int BackupInterval { get; set; }

        int Keep { get; set; }

        string Path { get; set; }

        string UserName { get; set; }
    }
}
