using Dranetia.Phoenix.Common.Model;
using System.Runtime.CompilerServices;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// LDAP settings plus credentials used for validating a server connection.
    /// </summary>
    public class DrareDorLdapValidationModel : LdapModel
    {
        private string _username;

        private const string LDAP_SERVER_PREFIX = "ldap://";
        private const string LDAP_SERVER_TLS_ENABLED_PREFIX = "ldaps://";

        /// <summary>
        /// Username to access the Ldap Server
        /// </summary>
        public string Username
        {
            get => _username;
            set => Set(ref _username, value);
        }
        /// <summary>
        /// Password to access the Ldap Server
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// returns full server path with prefix
        /// </summary>
        public string ActualServerName => (IsServerTlsEnabled ? LDAP_SERVER_TLS_ENABLED_PREFIX : LDAP_SERVER_PREFIX) + ServerName;
    }
}
