using System;

namespace SUPCheck
{
    public class VersionCheck
    {
        /// <summary>
        /// True only when the major version rises, or the major stays the same and the minor rises.
        /// For example, 3.2 to 3.4 is true and 3.4 to 3.4.5 is false. Empty input gives false;
        /// malformed input throws.
        /// </summary>
        public static bool DoesVersionsRequireSupCheck(string installedVersionStr, string installingVersionStr)
        {
            //Checking if the respective versions are empty
            if (string.IsNullOrWhiteSpace(installedVersionStr) || string.IsNullOrWhiteSpace(installingVersionStr))
                return false;

            //Getting version objects from respective version strings
            Version installedVersion = new Version(installedVersionStr);
            Version installingVersion = new Version(installingVersionStr);

            //Checking if they belong to the same major version
            if (installingVersion.Major > installedVersion.Major) return true;

            return installingVersion.Major == installedVersion.Major &&
                   installingVersion.Minor > installedVersion.Minor;
        }
    }
}
