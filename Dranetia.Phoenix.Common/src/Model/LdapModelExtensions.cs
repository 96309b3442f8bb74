using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Reads a system's LDAP settings into the model the settings screens edit.</summary>
    public static class LdapModelExtensions
    {
        /// <summary>
        /// Every setting of the server's LDAP configuration; the server's single sign-on domain becomes the model's
        /// Active Directory domain, as it is written back.
        /// </summary>
        public static LdapModel ToModel(this ISerConfigLdap config)
        {
            return new LdapModel
            {
                BaseDn = config.BaseDn,
                Enabled = config.Enabled,
                LdapUsersAndRoles = config.LdapUsersAndRoles,
                ObjectClasses = config.ObjectClasses,
                SearchAttributes = config.SearchAttributes,
                SearchDn = config.SearchDn,
                SearchDnPassword = config.SearchDnPassword,
                ServerName = config.ServerName,
                ServerPort = config.ServerPort,
                ServerTlsEnabled = config.ServerTlsEnabled,
                IsServerTlsEnabled = config.ServerTlsEnabled,
                ActiveDirectoryDomain = config.SingleSignOnDomain,
                IsSingleSignOnEnabled = config.SingleSignOnEnabled,
                TwoStageBinding = config.TwoStageBinding,
                VxRootDn = config.VxRootDn,
                VxSystemDn = config.VxSystemDn
            };
        }
    }
}
