// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a system's configuration. Its time is
// this machine's clock; it links the other sections that the store holds (SerenityStore.ConfigSections).
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;

    public class StoreConfig : ISerConfig
    {
        private readonly SerenityStore _store;

        internal StoreConfig(SerenityStore store)
        {
            _store = store;
        }

        public Task<ISerConfigTime> GetConfigTimeAsync() => Task.FromResult<ISerConfigTime>(new StoreConfigTime());

        public bool HasTimeLink => true;

        public Task<ISerConfigAuth> GetConfigAuthAsync() => throw Unsupported();

        public Task<ISerConfigServer> GetConfigServerAsync() => throw Unsupported();

        public Task<ISerDbBackups> GetDbBackupsAsync() => throw Unsupported();

        public Task<System.IO.Stream> GetSettingsBackupData() => throw Unsupported();

        public bool HasAuthLink => _store.ConfigSections.Contains("auth");

        public bool HasBackupSettingsLink => _store.ConfigSections.Contains("backup_settings");

        public bool HasRestoreSettingsLink => _store.ConfigSections.Contains("restore_settings");

        public bool HasServerLinks => _store.ConfigSections.Contains("server");

        public Task<bool> RestoreSettings(System.IO.Stream arg0) => throw Unsupported();

        public Task<ISerConfigAnalytic> GetAnalyticConfigAsync() => throw Unsupported();

        public Task<ISerConfigBookmark> GetConfigBookmarkAsync() => throw Unsupported();

        public Task<ISerConfigExport> GetConfigExportAsync() => throw Unsupported();

        public Task<ISerConfigResourceMeta> GetConfigResourceMetaAsync() => throw Unsupported();

        public Task<ISerConfigSmtp> GetConfigSmtpAsync() => throw Unsupported();

        public Task<ISerConfigTwilio> GetConfigTwilioAsync() => throw Unsupported();

        public Task<ISerConfigVxConnection> GetConfigVxConnectionAsync() => throw Unsupported();

        public Task<ISerConfigLdap> GetLdapConfigAsync() => throw Unsupported();

        public bool HasExportLinks => _store.ConfigSections.Contains("export");

        public bool HasResourceMetaLink => _store.ConfigSections.Contains("resource_meta");

        public bool HasTwilioLinks => _store.ConfigSections.Contains("twilio");

        public bool HasVxConnectionLinks => _store.ConfigSections.Contains("vx_connection");

        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");

        /// <summary>The server's time as read now; the stand-in's clock is not set from here.</summary>
        private class StoreConfigTime : ISerConfigTime
        {
            public bool CanEdit => false;

            public List<string> ExternalTimeServers { get; set; } = new List<string>();

            public Task<bool> SaveAsync() => throw Unsupported();

            public TimeServerSource ServerSource { get; set; } = TimeServerSource.Manual;

            public DateTime Time { get; set; } = DateTime.UtcNow;

            public string TimeZone { get; set; } = TimeZoneInfo.Local.Id;
        }
    }
}
