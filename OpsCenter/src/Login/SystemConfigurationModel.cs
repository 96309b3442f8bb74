using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Serialized under the contract name SiteModel, so renaming it would break reading
    /// configurations that are already saved.
    /// </summary>
    [DataContract(Name = "SiteModel")]
    public class SystemConfigurationModel : SeObservableObject
    {
        public const int SSL_PORT = 443;
        public const int NON_SSL_PORT = 80;

        #region Private Members
        private string _serverAddress;
        private string _serverAlias;
        private int _serverPort;
        private bool _serverUseSSL;
        private ServerConnectionBandwidth _serverConnectionBandwidth;
        private ProtocolType? _desiredProtocol;
        private string _notes;
        private string _userName;
        private string _userPassword;
        private bool _connectAutomatically;
        private bool _warnOnInsecureCertificate;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes new instance of the <see cref="SystemConfigurationModel"/> class.
        /// </summary>
        public SystemConfigurationModel()
        {
            // New sites default to SSL on port 443, the Ten_Mbps bandwidth and the Auto protocol,
            // with no credentials or notes and both flags off.
            Initialize(String.Empty, String.Empty, SSL_PORT, true, ServerConnectionBandwidth.Ten_Mbps, ProtocolType.Auto, null, null, null, false, false);
        }

        /// <summary>
        /// Initializes new instance of the <see cref="SystemConfigurationModel"/> class with the specified parameters.
        /// </summary>
        /// <param name="alias">Server Alias</param>
        public SystemConfigurationModel(string alias)
        {
            Initialize(alias, String.Empty, SSL_PORT, true, ServerConnectionBandwidth.Ten_Mbps, ProtocolType.Auto, null, null, null, false, false);
        }

        /// <summary>
        /// Initializes new instance of the <see cref="SystemConfigurationModel"/> class with the specified parameters.
        /// </summary>
        /// <param name="alias">Server Alias</param>
        /// <param name="address">Server Address</param>
        /// <param name="port">Server Port</param>
        /// <param name="useSSL">Server used SSL</param>
        /// <param name="bandwidth">Server Connection Bandwidth</param>
        public SystemConfigurationModel(string alias, string address, int port, bool useSSL, ServerConnectionBandwidth bandwidth, ProtocolType desiredProtocol = ProtocolType.Auto)
        {
            Initialize(alias, address, port, useSSL, bandwidth, desiredProtocol, null, null, null, false, false);
        }

        /// <summary>
        /// Initializes new instance of the <see cref="SystemConfigurationModel"/> class with the specified parameters.
        /// </summary>
        public SystemConfigurationModel(SystemConfigurationModel systemConfigurationModel)
        {
            DeepCopyFrom(systemConfigurationModel);
        }

        /// <summary>
        /// Copies every stored setting; IsSelected is not stored and is not copied.
        /// </summary>
        public void DeepCopyFrom(SystemConfigurationModel systemConfigurationModel)
        {
            if (systemConfigurationModel == null)
            {
                // The message text is passed as the parameter name, since this overload of
                // ArgumentNullException takes only a parameter name.
                throw new ArgumentNullException("No systemConfigurationModel passed to copy");
            }

            Initialize(systemConfigurationModel.ServerAlias, systemConfigurationModel.ServerAddress,
                systemConfigurationModel.ServerPort, systemConfigurationModel.ServerUseSSL,
                systemConfigurationModel.ServerConnectionBandwidth, systemConfigurationModel.DesiredProtocol ?? ProtocolType.Auto,
                systemConfigurationModel.UserName, systemConfigurationModel.UserPassword, systemConfigurationModel.Notes,
                systemConfigurationModel.ConnectAutomatically, systemConfigurationModel.WarnOnInsecureCertificate);
        }

        /// <summary>
        /// Writes the fields directly, so no validation or change notification runs during
        /// construction or copying.
        /// </summary>
        private void Initialize(string alias, string address, int port, bool useSSL, ServerConnectionBandwidth bandwidth, ProtocolType desiredProtocol,
            string userName, string userPassword, string notes, bool connectAutomatically, bool warnOnInsecureCertificate)
        {
            _serverAlias = alias;
            // Keeps ServerAddress non-null, so Title, Equals and GetHashCode can rely on a string.
            _serverAddress = address ?? String.Empty;
            _serverPort = port;
            _serverUseSSL = useSSL;
            _serverConnectionBandwidth = bandwidth;
            _desiredProtocol = desiredProtocol;
            _notes = notes;
            _userName = userName;
            _userPassword = userPassword;
            _connectAutomatically = connectAutomatically;
            _warnOnInsecureCertificate = warnOnInsecureCertificate;
        }

        #endregion Constructors

        #region Saved Properties
        /// <summary>
        /// Display name: the alias when one is set, otherwise the address.
        /// </summary>
        public string Title
        {
            get
            {
                return string.IsNullOrEmpty(ServerAlias) ? ServerAddress : ServerAlias;
            }
        }

        /// <summary>
        /// Shows the address under the alias only when the alias is being used as the Title.
        /// </summary>
        public string Subtitle
        {
            get
            {
                return string.IsNullOrEmpty(ServerAlias) ? string.Empty : ServerAddress;
            }
        }
        /// <summary>
        /// Server alias
        /// </summary>
        [DataMember]
        [StringLength(64)]
        public string ServerAlias
        {
            get { return _serverAlias; }
            set
            {
                // Null is rejected; use an empty string to remove the alias.
                if (value == null) throw new ArgumentNullException("ServerAlias cannot be set to null");

                if (!string.Equals(_serverAlias, value))
                {
                    _serverAlias = value;
                    ValidateProperty(() => ServerAlias, value);
                    NotifyPropertyChanged("ServerAlias");
                    NotifyPropertyChanged(nameof(Title));
                    NotifyPropertyChanged(nameof(Subtitle));
                }
            }
        }

        /// <summary>
        /// Server uri/url
        /// </summary>
        [DataMember]
        [StringLength(64)]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Server address is required")]
        [CustomValidation(typeof(UriValidator), "IsValid")]
        public string ServerAddress
        {
            get { return _serverAddress; }
            set
            {
                if (value == null) throw new ArgumentNullException("Server address is required");

                // Compares the raw input with the stored, normalized address, so a value that
                // differs only in case or spacing still goes through the normalization below.
                if (!string.Equals(ServerAddress, value))
                {
                    // Addresses are stored trimmed and lower case, so matching by address and port
                    // ignores case and surrounding spaces.
                    value = value.Trim().ToLower();
                    _serverAddress = value;
                    _serverAddress = _serverAddress.CleanupIpv6Address();
                    // Validation checks the trimmed, lower-case value, not the result of
                    // CleanupIpv6Address.
                    ValidateProperty(() => ServerAddress, value);
                    NotifyPropertyChanged("ServerAddress");
                    NotifyPropertyChanged(nameof(Title));
                    NotifyPropertyChanged(nameof(Subtitle));
                }
            }
        }

        /// <summary>
        /// Server port
        /// </summary>
        [DataMember]
        [Range(1, ushort.MaxValue)]
        public int ServerPort
        {
            get { return _serverPort; }
            set
            {
                if (_serverPort != value)
                {
                    _serverPort = value;
                    ValidateProperty(() => ServerPort, value);
                    NotifyPropertyChanged("ServerPort");
                }
            }
        }

        /// <summary>
        /// Value indicating if the server uses SSL
        /// </summary>
        [DataMember]
        public bool ServerUseSSL
        {
            get { return _serverUseSSL; }
            set
            {
                if (_serverUseSSL != value)
                {
                    _serverUseSSL = value;
                    ValidateProperty(() => ServerUseSSL, value);
                    NotifyPropertyChanged("ServerUseSSL");
                }
            }
        }

        /// <summary>
        /// ConnectionBandwidth Limits
        /// </summary>
        [DataMember]
        public ServerConnectionBandwidth ServerConnectionBandwidth
        {
            get { return _serverConnectionBandwidth; }
            set
            {
                if (_serverConnectionBandwidth != value)
                {
                    _serverConnectionBandwidth = value;
                    ValidateProperty(() => ServerConnectionBandwidth, value);
                    NotifyPropertyChanged("ServerConnectionBandwidth");
                }
            }
        }

        [DataMember]
        public ProtocolType? DesiredProtocol
        {
            get { return _desiredProtocol; }
            set { Set(ref _desiredProtocol, value); }
        }

        /// <summary>
        /// Password notes as a property.
        /// </summary>
        [DataMember]
        public string Notes
        {
            get { return _notes; }
            set
            {
                // Compares before trimming, so "abc " is trimmed and stored even when Notes
                // already holds "abc".
                if (!string.Equals(Notes, value))
                {
                    value = value?.Trim();
                    _notes = value;
                    NotifyPropertyChanged("Notes");
                }
            }
        }

        /// <summary>
        /// UserName as a property.
        /// </summary>
        [DataMember]
        [StringLength(80)]
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (!string.Equals(UserName, value))
                {
                    value = value?.Trim();
                    _userName = value;
                    NotifyPropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// Password as a property.
        /// </summary>
        [DataMember]
        public string UserPassword
        {
            get { return _userPassword; }
            set
            {
                if (!string.Equals(UserPassword, value))
                {
                    // Leading and trailing spaces are removed from passwords before they are
                    // stored.
                    value = value?.Trim();
                    _userPassword = value;
                    NotifyPropertyChanged("UserPassword");
                }
            }
        }

        /// <summary>
        /// IsSelected for unsaved argument.
        /// </summary>
        [IgnoreDataMember]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Denotes whether the application should automatically connect to this saved site when it starts.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ConnectAutomatically
        {
            get { return _connectAutomatically; }
            set { Set(ref _connectAutomatically, value); }
        }

        /// <summary>
        /// Denotes whether the application should warn the user if the server certificate is invalid.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool WarnOnInsecureCertificate
        {
            get { return _warnOnInsecureCertificate; }
            set { Set(ref _warnOnInsecureCertificate, value); }
        }

        /// <summary>
        /// Gets called after Deserialization.
        /// Migrate the old configuration to contain the new information.
        /// Migration direction goes one way, so this will only ever happen once. Don't worry about it.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // A saved configuration without a protocol gets one from its bandwidth: low bandwidth
            // uses Snapshot and anything else uses Auto.
            if (!DesiredProtocol.HasValue)
            {
                DesiredProtocol = GetDefaultProtocolForMigratedConfiguration(ServerConnectionBandwidth);
            }

            // A true IsSelected turns on automatic connection; a false value leaves the stored
            // setting unchanged.
            if (IsSelected)
            {
                ConnectAutomatically = IsSelected;
            }
        }

        #endregion Saved Properties

        #region Helper Methods

        /// <summary>
        /// Get DesiredProtocol, defaulting to Auto when none is set.
        /// </summary>
        /// <returns>DesiredProtocol</returns>
        public ProtocolType GetDesiredProtocol()
        {
            // If we try to load a configuration where DesiredProtocol for some reason doesn't exist by the time we get
            // around to wanting to start streaming, just default to Auto.
            return DesiredProtocol ?? ProtocolType.Auto;
        }

        /// <summary>
        /// Gets the default protocol to use for older versions of the software, where the desired protocol isn't saved.
        /// </summary>
        public static ProtocolType GetDefaultProtocolForMigratedConfiguration(ServerConnectionBandwidth bandwidth)
        {
            // For example, a site that IsLowBandwidth reports as low bandwidth gets Snapshot, and
            // the others get Auto.
            if (bandwidth.IsLowBandwidth())
            {
                return ProtocolType.Snapshot;
            }
            else
            {
                return ProtocolType.Auto;
            }
        }

        /// <summary>
        /// Tests to see if another SystemModel is equal to this system
        /// using the address and port as the property to test.
        /// </summary>
        public bool MatchesSystemModel(SystemModel systemModel)
        {
            if (systemModel == null)
            {
                return false;
            }
            // Exact, case-sensitive match on the address string, together with an equal port.
            if (string.Equals(systemModel.Address, ServerAddress) && (systemModel.Port == ServerPort))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a new SystemModel object with the properties of this SystemConfigurationModel.
        /// </summary>
        /// <returns>SystemModel</returns>
        public SystemModel ToSystemModel()
        {
            // The caller receives a new object, so shared-mode credentials written into it do not
            // change the saved site.
            return new SystemModel()
            {
                Address = _serverAddress,
                Name = Title,
                Username = UserName,
                Password = UserPassword,
                Port = ServerPort,
                UseSsl = ServerUseSSL,
                ConnectAutomatically = ConnectAutomatically,
                WarnOnInsecureCertificate = WarnOnInsecureCertificate
            };
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            SystemConfigurationModel s2 = obj as SystemConfigurationModel;

            // Equality uses the address only, and GetHashCode does the same, so two sites
            // with the same address and different ports are equal and have the same hash
            // code.
            return (s2 != null && (ServerAddress?.Equals(s2.ServerAddress) ?? s2.ServerAddress == null));
        }

        public override int GetHashCode()
        {
            return ServerAddress == null ?
                0 :
                ServerAddress.GetHashCode();
        }

        #endregion Helper Methods

        #region Uri Validator
        /// <summary>
        /// Uri Validator class.
        /// </summary>
        public static class UriValidator
        {
            /// <summary>
            /// Validator method.
            /// </summary>
            public static ValidationResult IsValid(string value)
            {
                // Any host name or IP address that CheckHostName recognizes passes; a full URI
                // with a scheme or path returns Unknown and fails.
                var result = Uri.CheckHostName(value);

                return result == UriHostNameType.Unknown
                    ? new ValidationResult("Invalid URI")
                    : ValidationResult.Success;
            }
        }
        #endregion Uri Validator
    }
}
