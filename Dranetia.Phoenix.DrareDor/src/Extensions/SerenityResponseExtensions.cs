/*
 * Turns a SerenityResponse's code into a user-facing message from PhoenixStrings, covering
 * activation, license and export-storage codes. Any other code returns null, so callers need their
 * own text for codes that are not listed.
 */
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.DrareDor.Extensions
{
    /// <summary>
    /// An extenion to return a user-friendly error message.
    /// </summary>
    public static class SerenityResponseExtensions
    {
        /// <summary>Gets the error messages.</summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        public static string GetErrorMessages(this SerenityResponse response)
        {
            // Each case returns at once, so the order of the cases does not change the result, and
            // the language allows each code only once.
            switch (response.Code)
            {
                // The message text comes from the PhoenixStrings resources, so its wording follows
                // that resource set rather than this code.
                case SerenityCode.ActivationConflict:
                    return PhoenixStrings.ActivationConflictMessage;
                case SerenityCode.FnoHostNotFound:
                    return PhoenixStrings.FnoHostNotFoundMessage;
                case SerenityCode.FnoOperationFailed:
                    return PhoenixStrings.FnoOperationFailedMessage;
                case SerenityCode.IncompatibleLicense:
                    return PhoenixStrings.IncompatibleLicenseMessage;
                case SerenityCode.InvalidLicense:
                    return PhoenixStrings.InvalidLicenseMessage;
                case SerenityCode.LicenseCountExceeded:
                    return PhoenixStrings.LicenseCountExceededMessage;
                case SerenityCode.LicenseRequired:
                    return PhoenixStrings.LicenseRequiredMessage;
                case SerenityCode.LicenseReqLdapAdmin:
                    return PhoenixStrings.LicenseReqLdapAdminMessage;
                // Export Message Returned by FNO.
                case SerenityCode.ExportDataUnretrievable:
                    return PhoenixStrings.ExportDataUnretrievableMessage;
                case SerenityCode.ExportStorageFull:
                    return PhoenixStrings.ExportStorageFullMessage;
                case SerenityCode.ExportStorageUnauthenticated:
                    return PhoenixStrings.ExportStorageUnauthenticatedMessage;
                case SerenityCode.ExportStorageUnavailable:
                    return PhoenixStrings.ExportStorageUnavailableMessage;
            }

            // Reached for every code without a case; null tells the caller that no mapped message
            // exists.
            return null;
        }
    }
}
