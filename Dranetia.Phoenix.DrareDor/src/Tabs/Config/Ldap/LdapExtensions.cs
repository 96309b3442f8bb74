/*
 * Turns a SerenityResponse from an LDAP settings call into text for the user. A success yields
 * null. A code listed in the fixed lookup table yields its localized message. Any other code
 * yields a generic message built from the HTTP status, which is also written to the debug log.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config.Ldap
{
    public static class LdapExtensions
    {
        #region Fields

        /// <summary>
        /// Read-only lookup from Serenity result codes to localized messages, built once and shared
        /// by every call. A code with no entry here falls through to the generic HTTP-status
        /// message.
        /// </summary>
        private static readonly ReadOnlyDictionary<SerenityCode, string> LDAP_ERROR_MESSAGES = new ReadOnlyDictionary<SerenityCode, string>(new Dictionary<SerenityCode, string>()
        {
            { SerenityCode.AuthenticationFailed, PhoenixStrings.AuthenticationFailedForSingleOrAllDevicesMessage },
            { SerenityCode.LdapNoUserRoles, PhoenixStrings.LdapNoUserRolesErrorMessage },
            { SerenityCode.LdapSystemDnDoesNotExist, PhoenixStrings.LdapSystemDnDoesNotExistErrorMessage },
            { SerenityCode.LdapSystemDnDoesNotStartWithRootDn, PhoenixStrings.LdapSystemDnMustStartWithRootDnErrorMessage },
            { SerenityCode.LdapTlsRequired, PhoenixStrings.LdapTlsRequiredErrorMessage },
            { SerenityCode.NullOrEmptySsoServerHostName, PhoenixStrings.ServerHostnameRequiredErrorMessage },
            { SerenityCode.SsoServerHostNameTooLong, PhoenixStrings.SsoServerHostnameTooLongErrorMessage },
            { SerenityCode.LdapUnavailable, PhoenixStrings.LdapUnavailableMessage },
            { SerenityCode.LdapSuperuserUnauthenticated, PhoenixStrings.LdapSuperuserUnauthenticatedMessage }
        });
        
        #endregion Fields

        #region Methods

        public static string GetLdapErrorMessage(this SerenityResponse serenityResponse)
        {
            if (serenityResponse.IsSuccess)
            {
                // Null means no error, so callers can use this as the "nothing to show" case.
                return null;
            }

            string version;

            // NoContentToReturn always takes the generic path, even if it were given an entry in
            // the table.
            if (serenityResponse.Code != SerenityCode.NoContentToReturn && 
                LDAP_ERROR_MESSAGES.ContainsKey(serenityResponse.Code))
            {
                return LDAP_ERROR_MESSAGES[serenityResponse.Code];
            }
            
            // Combines the numeric status with its enum name, e.g. a HttpCode of NotFound becomes
            // "404 NotFound". This is then passed into the LdapUnknownErrorText format string.
            version = $"{(int)serenityResponse.HttpCode} {serenityResponse.HttpCode}";
            Log.Debug($"Unknown Error: {version}");

            return string.Format(PhoenixStrings.LdapUnknownErrorText, version);
        }

        #endregion //Methods
    }
}
