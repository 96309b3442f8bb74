// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the sections of a system's or a device's
// configuration. Each is handed out as a copy of what was last saved; SaveAsync keeps it in the store. The tests of
// a setting do what the server can do from this machine: reach the configured host and port.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.Security;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    /// <summary>One section of a configuration, kept in the store per owner (the system or a device).</summary>
    public abstract class StoreConfigSection
    {
        internal SerenityStore Store { get; private set; }

        internal string OwnerId { get; private set; }

        internal string Kind { get; private set; }

        internal StoreDevice Device { get; private set; }

        internal void Attach(SerenityStore store, string ownerId, string kind, StoreDevice device)
        {
            Store = store;
            OwnerId = ownerId;
            Kind = kind;
            Device = (StoreDevice)(device?.Origin ?? device);
        }

        internal virtual StoreConfigSection Copy() => (StoreConfigSection)MemberwiseClone();

        public Task<bool> SaveAsync()
        {
            Store.SaveConfigSection(this);
            return Task.FromResult(true);
        }

        /// <summary>Connects to host:port within the timeout and lets talk judge the stream; false when it can't.</summary>
        internal static bool Reaches(string host, int port, int timeoutMs, Func<Stream, bool> talk)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    if (string.IsNullOrWhiteSpace(host) || port <= 0 || !client.ConnectAsync(host, port).Wait(timeoutMs))
                    {
                        return false;
                    }

                    client.ReceiveTimeout = client.SendTimeout = timeoutMs;
                    return talk(client.GetStream());
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class StoreConfigTime : StoreConfigSection, ISerConfigTime
    {
        private TimeSpan _offset;

        public bool CanEdit => Store?.ActingUserHolds(PermissionId.Config) == true;

        public List<string> ExternalTimeServers { get; set; } = new List<string>();

        public TimeServerSource ServerSource { get; set; } = TimeServerSource.Manual;

        /// <summary>The server's clock: this machine's, moved by what a manual setting saved.</summary>
        public DateTime Time
        {
            get => DateTime.UtcNow + _offset;
            set => _offset = value.ToUniversalTime() - DateTime.UtcNow;
        }

        public string TimeZone { get; set; } = TimeZoneInfo.Local.Id;

        internal override StoreConfigSection Copy()
        {
            var copy = (StoreConfigTime)base.Copy();
            copy.ExternalTimeServers = ExternalTimeServers?.ToList();
            return copy;
        }
    }

    public class StoreConfigAuth : StoreConfigSection, ISerConfigAuth
    {
        /// <summary>A device's own account is set here; a system's users are managed as users.</summary>
        public bool HasEditPasswordLink => Device != null;

        public bool HasEditUserLink => Device != null;

        public int PasswordExpirationDays { get; set; }

        public bool PasswordExpirationEnabled { get; set; }

        public Task<ConfigAuthResponse> SetPassword(string password) => SetUser(new SerNewUser { Name = Device?.Username, Password = password });

        /// <summary>Sets the device's account (its first user, or a new password) and saves the device.</summary>
        public Task<ConfigAuthResponse> SetUser(SerNewUser arg0)
        {
            var ok = Device != null && !string.IsNullOrEmpty(arg0?.Name) && !string.IsNullOrEmpty(arg0.Password);
            if (ok)
            {
                Device.Username = arg0.Name;
                Device.Password = arg0.Password;
                ok = Device.SaveOwn();
            }

            return Task.FromResult(new ConfigAuthResponse { IsSuccess = ok, Message = ok ? null : "The account was not set." });
        }
    }

    public class StoreConfigServer : StoreConfigSection, ISerConfigServer
    {
        public int HttpPort { get; set; } = 80;

        public int HttpsPort { get; set; } = 443;

        public bool? ReverseDnsLookup { get; set; }

        public int RtspPort { get; set; } = 554;

        /// <summary>The export and the revert are offered while the system holds an installed certificate.</summary>
        public bool HasCertLink => HasSetCertLink && Store.Certificate != null;

        public bool HasResetCertLink => HasCertLink;

        /// <summary>A system that holds the "certificate" section (the seed's config) takes a certificate.</summary>
        public bool HasSetCertLink => Store?.ConfigSections.Contains("certificate") == true;

        /// <summary>The installed certificate with its private key, as a PKCS#12 file under the password given.</summary>
        public Task<Interfaces.Custom.ISerByteArray> GetCertificate(string password)
        {
            var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(Store.Certificate, Store.CertificatePassword,
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable);
            return Task.FromResult<Interfaces.Custom.ISerByteArray>(
                new CertificateFile(certificate.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Pfx, password)));
        }

        /// <summary>Installs the PKCS#12 file of the form's "file" part when the "password" part opens it and it holds a private key.</summary>
        public Task<bool> InstallCertificate(SerNewCert arg0, System.Net.Http.MultipartFormDataContent arg1)
        {
            var parts = (arg1 ?? Enumerable.Empty<System.Net.Http.HttpContent>()).ToDictionary(p => p.Headers.ContentDisposition?.Name?.Trim('"') ?? string.Empty);
            if (!parts.TryGetValue("file", out var file) || !parts.TryGetValue("password", out var passwordPart))
            {
                return Task.FromResult(false);
            }

            var bytes = file.ReadAsByteArrayAsync().Result;
            var password = passwordPart.ReadAsStringAsync().Result;
            try
            {
                if (!new System.Security.Cryptography.X509Certificates.X509Certificate2(bytes, password).HasPrivateKey)
                {
                    return Task.FromResult(false);
                }
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return Task.FromResult(false);
            }

            Store.Change(() =>
            {
                Store.Certificate = bytes;
                return Store.CertificatePassword = password;
            });

            Store.Publish("admin/config_server_modified", OwnerId, null);
            return Task.FromResult(true);
        }

        /// <summary>Drops the installed certificate: the system goes back to its own.</summary>
        public Task<bool> ResetCertificate()
        {
            Store.Change(() =>
            {
                Store.Certificate = null;
                return Store.CertificatePassword = null;
            });

            Store.Publish("admin/config_server_modified", OwnerId, null);
            return Task.FromResult(true);
        }

        public T GetDefaultValue<T>(string fieldName, T defaultValue) => defaultValue;

        /// <summary>A field is supported when this section holds it.</summary>
        public bool IsFieldSupported(string arg0) => GetType().GetProperty(arg0 ?? string.Empty) != null;

        public bool IsWritableFieldReadOnly(string arg0) => !(GetType().GetProperty(arg0 ?? string.Empty)?.CanWrite ?? false);

        /// <summary>The in-memory server takes its saved ports at once.</summary>
        public Task<SerenityResponse> RestartServer() => Task.FromResult(new SerenityResponse(true, null, null));
    }

    /// <summary>A file the server hands out whole.</summary>
    internal class CertificateFile : Interfaces.Custom.ISerByteArray
    {
        internal CertificateFile(byte[] bytes) => Bytes = bytes;

        public byte[] Bytes { get; }

        public string ContentType => "application/x-pkcs12";
    }

    public class StoreConfigResourceMeta : StoreConfigSection, ISerConfigResourceMeta
    {
        public bool CanEdit => Store?.ActingUserHolds(PermissionId.Config) == true;

        public bool PriorFieldValuesVisible { get; set; }
    }

    public class StoreDbBackups : StoreConfigSection, ISerDbBackups
    {
        public string Password { get; set; }

        public List<ISerDbBackup> Backups { get; private set; } = new List<ISerDbBackup>();

        public int BackupInterval { get; set; }

        public int Keep { get; set; }

        public string Path { get; set; }

        public string UserName { get; set; }

        /// <summary>The location is usable when it is a folder of this machine.</summary>
        public Task<bool> ValidateStoragePath() => Task.FromResult(!string.IsNullOrWhiteSpace(Path) && Directory.Exists(Path));

        /// <summary>Writes a backup of the system's settings to the location and keeps its record.</summary>
        public Task<bool> TriggerDbBackup()
        {
            if (!ValidateStoragePath().Result)
            {
                return Task.FromResult(false);
            }

            var backup = new StoreDbBackup(this) { Initiated = DateTime.UtcNow };
            File.WriteAllText(backup.FilePath, Store.Name + Environment.NewLine + backup.Initiated.Value.ToString("o"));
            backup.Completed = DateTime.UtcNow;
            backup.Status = 0;
            Backups.Add(backup);
            return SaveAsync();
        }

        internal override StoreConfigSection Copy()
        {
            var copy = (StoreDbBackups)base.Copy();
            copy.Backups = Backups.ToList();
            return copy;
        }
    }

    public class StoreDbBackup : ISerDbBackup
    {
        private readonly StoreDbBackups _section;

        internal StoreDbBackup(StoreDbBackups section)
        {
            _section = section;
            FilePath = System.IO.Path.Combine(section.Path, "backup-" + Id + ".bak");
        }

        internal string FilePath { get; }

        public DateTime? Completed { get; internal set; }

        public string Id { get; } = Guid.NewGuid().ToString();

        public DateTime? Initiated { get; internal set; }

        public int? Status { get; internal set; }

        public int? StatusReason { get; internal set; }

        /// <summary>Removes the backup's file and its record.</summary>
        public Task<bool> DeleteAsync()
        {
            var saved = _section.Store.ConfigSection<StoreDbBackups>(_section.OwnerId, _section.Kind, _section.Device);
            if (saved.Backups.RemoveAll(b => b.Id == Id) == 0)
            {
                return Task.FromResult(false);
            }

            File.Delete(FilePath);
            return saved.SaveAsync();
        }
    }

    public class StoreConfigBookmark : StoreConfigSection, ISerConfigBookmark
    {
        public int AutoUnlockDays { get; set; }

        public int RetentionLimitDays { get; set; }

        public BookmarkRetentionPolicy RetentionPolicy { get; set; }

        public bool CheckEditLinkAvailability() => Store?.ActingUserHolds(PermissionId.Config) == true;

        public bool IsDeleteAfterRecordingAvailable() => Store != null;
    }

    public class StoreConfigExport : StoreConfigSection, ISerConfigExport
    {
        public bool CanEdit => Store?.ActingUserHolds(PermissionId.Config) == true;

        public bool ForceProtect { get; set; }

        public string Protect { get; set; }
    }

    public class StoreConfigSmtp : StoreConfigSection, ISerConfigSmtp
    {
        public string FromAddress { get; set; }

        public string Host { get; set; }

        public bool IsSmtpsEnabled { get; set; }

        public string Password { get; set; }

        public int Port { get; set; } = 25;

        public int Timeout { get; set; } = 10;

        public string Username { get; set; }

        public bool ValidateCert { get; set; }

        /// <summary>Reaches the mail server (over TLS with SMTPS) and answers whether it greets ready (220).</summary>
        public Task<bool> ValidateSmtpServer(string mailTo) => Task.Run(() => Reaches(Host, Port, Math.Max(Timeout, 1) * 1000, stream =>
        {
            if (IsSmtpsEnabled)
            {
                var tls = new SslStream(stream, false, (s, cert, chain, errors) => !ValidateCert || errors == SslPolicyErrors.None);
                tls.AuthenticateAsClient(Host);
                stream = tls;
            }

            var reader = new StreamReader(stream, Encoding.ASCII);
            var ready = reader.ReadLine()?.StartsWith("220") == true;
            var quit = Encoding.ASCII.GetBytes("QUIT\r\n");
            stream.Write(quit, 0, quit.Length);
            return ready;
        }));
    }

    public class StoreConfigTwilio : StoreConfigSection, ISerConfigTwilio
    {
        public string ActSID { get; set; }

        public string AuthToken { get; set; }

        public string FromNumber { get; set; }

        public bool IsSmsEnabled { get; set; }

        /// <summary>With the SMS settings complete, reaches the SMS provider's service (SerenityStore.SmsServiceAddress).</summary>
        public Task<bool> ValidateSmsServer(string smsTo) => Task.Run(() =>
        {
            var address = (Store.SmsServiceAddress ?? string.Empty).Split(':');
            return IsSmsEnabled && !string.IsNullOrEmpty(ActSID) && !string.IsNullOrEmpty(AuthToken) && !string.IsNullOrEmpty(FromNumber)
                   && address.Length == 2 && int.TryParse(address[1], out var port) && Reaches(address[0], port, 10000, stream => true);
        });
    }

    public class StoreConfigLdap : StoreConfigSection, ISerConfigLdap
    {
        public string BaseDn { get; set; }

        public bool Enabled { get; set; }

        public bool? LdapUsersAndRoles { get; set; }

        public string ObjectClasses { get; set; }

        public string SearchAttributes { get; set; }

        public string SearchDn { get; set; }

        public string SearchDnPassword { get; set; }

        public string ServerName { get; set; }

        public int ServerPort { get; set; } = 389;

        public bool ServerTlsEnabled { get; set; }

        public string SingleSignOnDomain { get; set; }

        public bool SingleSignOnEnabled { get; set; }

        public bool TwoStageBinding { get; set; }

        public string VxRootDn { get; set; }

        public string VxSystemDn { get; set; }

        public new async Task<SerenityResponse> SaveAsync() => new SerenityResponse(await base.SaveAsync(), null, null);

        /// <summary>Reaches the directory server at its name and port.</summary>
        public Task<SerenityResponse> ValidateLdapServer(string username, string password) => Task.Run(() =>
            Reaches(ServerName, ServerPort, 10000, stream => true)
                ? new SerenityResponse(true, null, null)
                : new SerenityResponse(false, "The directory server " + ServerName + ":" + ServerPort + " can't be reached.", null));
    }

    public class StoreConfigVxConnection : StoreConfigSection, ISerConfigVxConnection
    {
        public ConnectionStatus? Status { get; private set; } = ConnectionStatus.Disabled;

        public ConnectionStatusReason? StatusReason { get; private set; }

        /// <summary>The cloud organization the system is connected to; none when not connected.</summary>
        public string OrganizationName { get; private set; }

        /// <summary>Connects the system to the cloud organization that issued the token (SerenityStore.CloudTokens, the
        /// seed's cloudTokens); a token the cloud didn't issue is denied.</summary>
        public async Task<bool> Connect(string token)
        {
            if (token == null || !Store.CloudTokens.TryGetValue(token, out var organization))
            {
                StatusReason = ConnectionStatusReason.Denied;
                await SaveAsync();
                return false;
            }

            OrganizationName = organization;
            await Set(ConnectionStatus.Connected);
            return true;
        }

        public Task Disable() => Set(ConnectionStatus.Disabled);

        public Task Disconnect()
        {
            OrganizationName = null;
            return Set(ConnectionStatus.Enabled);
        }

        /// <summary>Enabled again, a connection made before is connected again.</summary>
        public Task Enable() => Set(OrganizationName != null ? ConnectionStatus.Connected : ConnectionStatus.Enabled);

        public Task<ISerOrganization> GetConnectedOrganization() =>
            Task.FromResult<ISerOrganization>(OrganizationName == null ? null : new Organization { Name = OrganizationName });

        private Task Set(ConnectionStatus status)
        {
            Status = status;
            StatusReason = null;
            return SaveAsync();
        }

        private class Organization : ISerOrganization
        {
            public string Name { get; set; }
        }
    }

    public class StoreConfigVxStorage : StoreConfigSection, ISerConfigVxStorage
    {
        public bool? GapFiller { get; set; }

        public int? GapFillerAttempts { get; set; }

        public int? GapFillerDownloads { get; set; }

        public int? GapFillerInterval { get; set; }

        public bool IsVideoStreamSource2Supported => true;

        public int? MaxOutboundBitrate { get; set; }

        public int? PruningThreshold { get; set; }

        public double RetentionLimit { get; set; }

        public VideoStreamSourceType VideoStreamSource { get; set; } = VideoStreamSourceType.Primary;

        public VideoStreamSourceType? VideoStreamSource2 { get; set; }

        public List<VideoStreamSourceType> VideoStreamSourceSupportedTypes { get; } =
            new List<VideoStreamSourceType> { VideoStreamSourceType.Primary, VideoStreamSourceType.Secondary, VideoStreamSourceType.Tertiary };

        public string XCast { get; set; }

        public new async Task<SerenityResponse> SaveAsync() => new SerenityResponse(await base.SaveAsync(), null, null);
    }

    public class StoreConfigAnalytic : StoreConfigSection, ISerConfigAnalytic
    {
        public int? XResolution { get; set; }
    }

    /// <summary>A device's diagnostics: its loads and the retention of its recordings, as the store holds them.</summary>
    public class StoreDiagnostic : StoreConfigSection, ISerDiagnostic, ISerDiagnosticRetention
    {
        public IList<ISerDiagnosticLoad> DiagnosticLoad { get; set; } = new List<ISerDiagnosticLoad>();

        public ISerDiagnosticRetention DiagnosticRetention => this;

        public double Retention { get; set; }
    }

    public class StoreConfigThermalEtd : StoreConfigSection, ISerConfigThermalEtd
    {
        public bool Enabled { get; set; }

        public double NormalRangeLowerBound { get; set; }

        public double NormalRangeUpperBound { get; set; }

        public int Timeout { get; set; }
    }

    public class StoreConfigMotion : StoreConfigSection, ISerConfigMotion
    {
        public int? MaxSensitivity => 100;

        public int? MinSensitivity => 0;

        public MotionMode? Mode { get; set; } = MotionMode.Recorder;

        public int? Sensitivity { get; set; } = 50;

        public bool IsMotionModeAvailable(MotionMode camera) => true;
    }

    public class StoreConfigSmartCompression : StoreConfigSection, ISerConfigSmartCompression
    {
        public bool CanEdit => Store?.ActingUserHolds(PermissionId.Config) == true;

        public SmartCompressionLevel Level { get; set; } = SmartCompressionLevel.Off;

        public int? PrimaryDynamicGop { get; set; }

        public int? SecondaryDynamicGop { get; set; }

        public int? TertiaryDynamicGop { get; set; }

        public int? MaxPrimaryDynamicGop => 300;

        public int? MaxSecondaryDynamicGop => 300;

        public int? MaxTertiaryDynamicGop => 300;

        public int? MinPrimaryDynamicGop => 1;

        public int? MinSecondaryDynamicGop => 1;

        public int? MinTertiaryDynamicGop => 1;
    }

    /// <summary>The encoding of one stream of a data source (kind "video_encoding_STREAM").</summary>
    public class StoreConfigVideoEncoding : StoreConfigSection, ISerConfigVideoEncoding
    {
        public int Bitrate { get; set; }

        public Dictionary<StreamFormat, IVideoEncodingConfigurationOption> ConfigurationOptions { get; } = new Dictionary<StreamFormat, IVideoEncodingConfigurationOption>();

        public StreamFormat Format { get; set; }

        public float Framerate { get; set; }

        public int? Gop { get; set; }

        public string MulticastIP { get; set; }

        public int MulticastPort { get; set; }

        public string Name { get; set; }

        public EncoderProfile? Profile { get; set; }

        public string RateControl { get; set; }

        public SerResolution Resolution { get; set; }

        public VideoStreamSourceType Stream => (VideoStreamSourceType)Enum.Parse(typeof(VideoStreamSourceType), Kind.Substring("video_encoding_".Length));

        public new async Task<SerenityResponse> SaveAsync() => new SerenityResponse(await base.SaveAsync(), null, null);
    }
}
