using System;
using System.Diagnostics;
using System.Reflection;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Windows.Registry;
using Microsoft.Win32;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>
    /// The client's version: the one its installer wrote under SOFTWARE\Dranetia\OpsCenter, else the file version
    /// of the program ("major.minor.build r(revision)").
    /// </summary>
    public class VersionInformationProvider : IVersionInformationProvider
    {
        private const string RegistryKey = "SOFTWARE\\Dranetia\\OpsCenter";

        public string GetFormattedVersionForDisplay()
        {
            if (_registryUtils != null)
            {
                var written = _registryUtils.GetValue(RegistryHive.LocalMachine, _registryKey, _valueName);
                return string.IsNullOrEmpty(written) ? _fallback.GetFormattedVersionForDisplay() : written;
            }

            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryKey))
                {
                    string installed = Convert.ToString(key?.GetValue("CurrentVersion"));
                    if (!string.IsNullOrEmpty(installed))
                    {
                        return installed;
                    }
                }
            }
            catch (Exception ex) when (ex is System.Security.SecurityException || ex is UnauthorizedAccessException || ex is System.IO.IOException)
            {
                Log.DebugException("The installed version could not be read from the registry", ex);
            }
            FileVersionInfo info = FileVersionInfo.GetVersionInfo((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
            return $"{info.FileMajorPart}.{info.FileMinorPart}.{info.FileBuildPart} r({info.FilePrivatePart})";
        }

        public string GetFormattedVersionForSerenity() => GetFormattedVersionForDisplay();

        private readonly IRegistryUtils _registryUtils;
        private readonly IVersionInformationProvider _fallback;
        private readonly string _registryKey;
        private readonly string _valueName;

        public VersionInformationProvider()
        {
        }

        /// <summary>The version that the program's installer wrote at registryKey/valueName, else the fallback's (004).</summary>
        public VersionInformationProvider(IRegistryUtils registryUtils, IVersionInformationProvider fallback, string registryKey, string valueName)
        {
            _registryUtils = registryUtils;
            _fallback = fallback;
            _registryKey = registryKey;
            _valueName = valueName;
        }
    }
}
