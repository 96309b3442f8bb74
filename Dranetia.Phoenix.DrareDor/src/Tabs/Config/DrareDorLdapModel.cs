/*
 * Holds LDAP connection settings for the configuration tab and adds copying, refreshing and value
 * equality on top of LdapModel. The copy constructor and the Update overload that takes another
 * model copy all nine settings, SearchDnPassword included, while the overload that takes
 * ISerConfigLdap copies eight and leaves the password as it was. Clear resets the base class and
 * then writes fixed defaults. Equals and GetHashCode read the same nine fields, so models that
 * compare equal also hash alike.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// Add copy constructor and update methods for the Config LDAP.
    /// </summary>
    public class DrareDorLdapModel : LdapModel
    {
        public DrareDorLdapModel()
        {
        }

        public DrareDorLdapModel(DrareDorLdapModel other)
            : this()
        {
            BaseDn = other.BaseDn;
            ObjectClasses = other.ObjectClasses;
            SearchDn = other.SearchDn;
            SearchDnPassword = other.SearchDnPassword;
            SearchAttributes = other.SearchAttributes;
            ServerName = other.ServerName;
            Enabled = other.Enabled;
            ServerTlsEnabled = other.ServerTlsEnabled;
            ServerPort = other.ServerPort;
        }

        /// <summary>
        /// SearchDnPassword is not read from the server config, so a password already set on this
        /// model survives the refresh.
        /// </summary>
        public void Update(ISerConfigLdap ldapConfig)
        {
            BaseDn = ldapConfig.BaseDn;
            Enabled = ldapConfig.Enabled;
            ObjectClasses = ldapConfig.ObjectClasses;
            SearchAttributes = ldapConfig.SearchAttributes;
            SearchDn = ldapConfig.SearchDn;
            ServerName = ldapConfig.ServerName;
            ServerPort = ldapConfig.ServerPort;
            ServerTlsEnabled = ldapConfig.ServerTlsEnabled;
        }

        public void Update(DrareDorLdapModel ldapConfig)
        {
            BaseDn = ldapConfig.BaseDn;
            Enabled = ldapConfig.Enabled;
            ObjectClasses = ldapConfig.ObjectClasses;
            SearchAttributes = ldapConfig.SearchAttributes;
            SearchDn = ldapConfig.SearchDn;
            SearchDnPassword = ldapConfig.SearchDnPassword;
            ServerName = ldapConfig.ServerName;
            ServerPort = ldapConfig.ServerPort;
            ServerTlsEnabled = ldapConfig.ServerTlsEnabled;
        }

        /// <summary>
        /// The defaults are written after base.Clear, so they replace whatever the base set for
        /// these eight fields; SearchDnPassword is left to the base.
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            // Set default values
            BaseDn = "dc=example,dc=com";
            Enabled = false;
            ObjectClasses = "default object classes";
            SearchAttributes = "cn";
            SearchDn = "cn=Test User,ou=Users,dc=example,dc=com";
            ServerName = "example.example.org";
            // 389 is the standard LDAP port and matches ServerTlsEnabled being false.
            ServerPort = 389;
            ServerTlsEnabled = false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Any object that is not a DrareDorLdapModel or a subclass of it compares unequal.
            DrareDorLdapModel other = obj as DrareDorLdapModel;
            if (other == null)
            {
                return false;
            }

            // Each field is compared with no early exit, and strings use the ordinal ==
            // comparison, so a difference in case makes two models unequal.
            bool result = true;
            result &= BaseDn == other.BaseDn;
            result &= Enabled == other.Enabled;
            result &= ObjectClasses == other.ObjectClasses;
            result &= SearchAttributes == other.SearchAttributes;
            result &= SearchDn == other.SearchDn;
            result &= SearchDnPassword == other.SearchDnPassword;
            result &= ServerName == other.ServerName;
            result &= ServerPort == other.ServerPort;
            result &= ServerTlsEnabled == other.ServerTlsEnabled;
            return result;
        }

        public override int GetHashCode()
        {
            int result = 13;
            // The ?? applies to the whole sum, so a null field leaves result unchanged: starting
            // from 13, a null BaseDn keeps 13 rather than moving to 91 plus a hash.
            result = 7 * result + BaseDn?.GetHashCode() ?? result;
            result = 7 * result + Enabled.GetHashCode();
            result = 7 * result + ObjectClasses?.GetHashCode() ?? result;
            result = 7 * result + SearchAttributes?.GetHashCode() ?? result;
            result = 7 * result + SearchDn?.GetHashCode() ?? result;
            result = 7 * result + SearchDnPassword?.GetHashCode() ?? result;
            result = 7 * result + ServerName?.GetHashCode() ?? result;
            result = 7 * result + ServerPort.GetHashCode();
            result = 7 * result + ServerTlsEnabled.GetHashCode();
            return result;
        }
    }
}
