// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a system's configuration. Its time is
// this machine's clock, moved by a saved manual time or the seed's clockOffsetMinutes; it links the other sections
// that the store holds (SerenityStore.ConfigSections). A system's or a device's sections (StoreConfigSections.cs) are
// kept per owner in the store.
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
        private readonly StoreDevice _device;

        /// <summary>The configuration of the store's system, or of one of its devices.</summary>
        internal StoreConfig(SerenityStore store, StoreDevice device = null)
        {
            _store = store;
            _device = device;
        }

        public Task<ISerConfigTime> GetConfigTimeAsync() => Task.FromResult<ISerConfigTime>(Section<StoreConfigTime>("time"));

        public bool HasTimeLink => true;

        public Task<ISerConfigAuth> GetConfigAuthAsync() => Task.FromResult<ISerConfigAuth>(Section<StoreConfigAuth>("auth"));

        public Task<ISerConfigServer> GetConfigServerAsync() => Task.FromResult<ISerConfigServer>(Section<StoreConfigServer>("server"));

        public Task<ISerDbBackups> GetDbBackupsAsync() => Task.FromResult<ISerDbBackups>(Section<StoreDbBackups>("db_backups"));

        /// <summary>The settings the store keeps for the system or device: its configuration sections as saved.</summary>
        public Task<System.IO.Stream> GetSettingsBackupData() => Task.FromResult(_store.BackupSettings(_device?.Id ?? _store.Id));

        public bool HasAuthLink => _store.ConfigSections.Contains("auth");

        public bool HasBackupSettingsLink => _store.ConfigSections.Contains("backup_settings");

        public bool HasRestoreSettingsLink => _store.ConfigSections.Contains("restore_settings");

        public bool HasServerLinks => _store.ConfigSections.Contains("server");

        /// <summary>Saves back the sections of a backup; false for a stream that is not one.</summary>
        public Task<bool> RestoreSettings(System.IO.Stream arg0) => Task.FromResult(_store.RestoreSettings(_device?.Id ?? _store.Id, _device, arg0));

        public Task<ISerConfigAnalytic> GetAnalyticConfigAsync() => Task.FromResult<ISerConfigAnalytic>(Section<StoreConfigAnalytic>("analytic"));

        public Task<ISerConfigBookmark> GetConfigBookmarkAsync() => Task.FromResult<ISerConfigBookmark>(Section<StoreConfigBookmark>("bookmark"));

        public Task<ISerConfigExport> GetConfigExportAsync() => Task.FromResult<ISerConfigExport>(Section<StoreConfigExport>("export"));

        public Task<ISerConfigResourceMeta> GetConfigResourceMetaAsync() => Task.FromResult<ISerConfigResourceMeta>(Section<StoreConfigResourceMeta>("resource_meta"));

        public Task<ISerConfigSmtp> GetConfigSmtpAsync() => Task.FromResult<ISerConfigSmtp>(Section<StoreConfigSmtp>("smtp"));

        public Task<ISerConfigTwilio> GetConfigTwilioAsync() => Task.FromResult<ISerConfigTwilio>(Section<StoreConfigTwilio>("twilio"));

        public Task<ISerConfigVxConnection> GetConfigVxConnectionAsync() => Task.FromResult<ISerConfigVxConnection>(Section<StoreConfigVxConnection>("vx_connection"));

        public Task<ISerConfigLdap> GetLdapConfigAsync() => Task.FromResult<ISerConfigLdap>(Section<StoreConfigLdap>("ldap"));

        public bool HasExportLinks => _store.ConfigSections.Contains("export");

        public bool HasResourceMetaLink => _store.ConfigSections.Contains("resource_meta");

        public bool HasTwilioLinks => _store.ConfigSections.Contains("twilio");

        public bool HasVxConnectionLinks => _store.ConfigSections.Contains("vx_connection");

        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");

        private T Section<T>(string kind) where T : StoreConfigSection, new() => _store.ConfigSection<T>(_device?.Id ?? _store.Id, kind, _device);
    }
}
