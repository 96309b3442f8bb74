/*
 * Resolves a displayable version string, first from a value under HKEY_CURRENT_USER and otherwise
 * from the version information provider. Registry read failures are logged at debug level and
 * never reach the caller.
 */
using Microsoft.Win32;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Windows.Registry;

namespace Dranetia.Phoenix.UI.Util
{
    public class VersionIdentifier : IVersionIdentifier
    {
        /// <summary>
        /// Both dependencies are public settable properties, so they can be replaced after
        /// construction.
        /// </summary>
        public IRegistryUtils RegistryUtils { get; set; }
        public IVersionInformationProvider VersionInformationProvider {get; set;}

        public VersionIdentifier(IRegistryUtils registryUtils, IVersionInformationProvider versionInformationProvider)
        {
            RegistryUtils = registryUtils;
            VersionInformationProvider = versionInformationProvider;
        }

        public string GetVersionInfo(string registryVersionSubKey, string registryVersionValueName)
        {
            var revision = string.Empty;
            try
            {
                revision = RegistryUtils.GetValue(RegistryHive.CurrentUser, registryVersionSubKey, registryVersionValueName);
            }
            catch (System.Exception ex)
            {
                // A registry failure leaves revision empty, which triggers the fallback below.
                Log.DebugException("Exception occurred while receiving current version from registry", ex);
            }

            // If the above call failed, the version will be identified from the executing assembly
            if (revision == string.Empty)
            {
                // Takes the provider's formatted version whenever the registry produced an empty
                // string, whether through an exception or an empty stored value.
                revision = VersionInformationProvider.GetFormattedVersionForDisplay();
            }

            return revision;
        }
    }
}
