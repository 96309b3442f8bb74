// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerConfig
    {
        Task<ISerConfigAuth> GetConfigAuthAsync();

        Task<ISerConfigServer> GetConfigServerAsync();

        Task<ISerConfigTime> GetConfigTimeAsync();

        Task<ISerDbBackups> GetDbBackupsAsync();

        Task<System.IO.Stream> GetSettingsBackupData();

        bool HasAuthLink { get; }

        bool HasBackupSettingsLink { get; }

        bool HasRestoreSettingsLink { get; }

        bool HasServerLinks { get; }

        bool HasTimeLink { get; }

        Task<bool> RestoreSettings(System.IO.Stream arg0);

        Task<ISerConfigAnalytic> GetAnalyticConfigAsync();

        Task<ISerConfigBookmark> GetConfigBookmarkAsync();

        Task<ISerConfigExport> GetConfigExportAsync();

        Task<ISerConfigResourceMeta> GetConfigResourceMetaAsync();

        Task<ISerConfigSmtp> GetConfigSmtpAsync();

        Task<ISerConfigTwilio> GetConfigTwilioAsync();

        Task<ISerConfigVxConnection> GetConfigVxConnectionAsync();

        Task<ISerConfigLdap> GetLdapConfigAsync();

        bool HasExportLinks { get; }

        bool HasResourceMetaLink { get; }

        bool HasTwilioLinks { get; }

        bool HasVxConnectionLinks { get; }
    }
}
