using System;
using System.Diagnostics;
using System.Reflection;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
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
    }
}
