using System;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A video system (site) that a program connects to: where it is, how to log in, and its state.</summary>
    public class SystemModel : SeObservableObject
    {
        private string _name;
        private string _systemId;
        private string _address;
        private int _port;
        private string _username;
        private string _password;
        private string _vendor;
        private string _version;
        private SiteState _state;
        private SiteType _type;
        private bool _warnOnInsecureCertificate;
        private string _systemListDisplayName;
        private bool _useSsl = true;
        private bool _connectAutomatically;
        private SystemConnectionState _connectionStatus;
        private Exception _connectionException;

        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public string SystemId
        {
            get => _systemId;
            set => Set(ref _systemId, value);
        }

        public string Address
        {
            get => _address;
            set => Set(ref _address, value);
        }

        public int Port
        {
            get => _port;
            set => Set(ref _port, value);
        }

        public string Username
        {
            get => _username;
            set => Set(ref _username, value);
        }

        public string Password
        {
            get => _password;
            set => Set(ref _password, value);
        }

        public string AuthToken { get; set; }

        public string Vendor
        {
            get => _vendor;
            set => Set(ref _vendor, value);
        }

        public string Version
        {
            get => _version;
            set => Set(ref _version, value);
        }

        public SiteState State
        {
            get => _state;
            set => Set(ref _state, value);
        }

        public SiteType Type
        {
            get => _type;
            set => Set(ref _type, value);
        }

        /// <summary>Whether to warn before connecting when the system's certificate is not trusted.</summary>
        public bool WarnOnInsecureCertificate
        {
            get => _warnOnInsecureCertificate;
            set => Set(ref _warnOnInsecureCertificate, value);
        }

        /// <summary>The text of the system in system lists; the name when not set.</summary>
        public string SystemListDisplayName
        {
            get => _systemListDisplayName ?? Name;
            set => Set(ref _systemListDisplayName, value);
        }

        public bool UseSsl
        {
            get => _useSsl;
            set => Set(ref _useSsl, value);
        }

        /// <summary>Whether the client connects to the system by itself after login.</summary>
        public bool ConnectAutomatically
        {
            get => _connectAutomatically;
            set => Set(ref _connectAutomatically, value);
        }

        public SystemConnectionState ConnectionStatus
        {
            get => _connectionStatus;
            set => Set(ref _connectionStatus, value);
        }

        /// <summary>Why the last connection failed; null after a success.</summary>
        public Exception ConnectionException
        {
            get => _connectionException;
            set => Set(ref _connectionException, value);
        }

        /// <summary>The name the system had when it was configured, before the server renamed it.</summary>
        public string OriginalName { get; set; }

        /// <summary>Takes the name that the server reports, keeping the configured one as <see cref="OriginalName"/>.</summary>
        public void UpdateSiteName(string name)
        {
            if (OriginalName == null)
            {
                OriginalName = Name;
            }
            Name = name;
        }

        /// <summary>Whether both stand for the same system: the same address and port.</summary>
        public bool MatchesSite(SystemModel other) =>
            other != null && string.Equals(Address, other.Address, StringComparison.OrdinalIgnoreCase) && Port == other.Port;

        /// <summary>A copy of the values (not of the listeners).</summary>
        public SystemModel Copy()
        {
            var copy = (SystemModel)Activator.CreateInstance(GetType(), true);
            foreach (var property in typeof(SystemModel).GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(copy, property.GetValue(this));
                }
            }
            copy._systemListDisplayName = _systemListDisplayName;
            return copy;
        }

        /// <summary>Forgets everything about the system.</summary>
        public virtual void Clear()
        {
            Name = null;
            SystemId = null;
            Address = null;
            Port = 0;
            Username = null;
            Password = null;
            Vendor = null;
            Version = null;
            State = SiteState.DISCONNECTED;
            Type = SiteType.Unknown;
            WarnOnInsecureCertificate = false;
            SystemListDisplayName = null;
        }

        public override string ToString() => Name ?? Address ?? string.Empty;
    }
}
