using System;
using Microsoft.Win32;

namespace Dranetia.Phoenix.UI.Login.Services
{
    /// <summary>
    /// Tells whether a program is installed: a program's entry under the Uninstall key (64- and 32-bit views) carries its
    /// display name.
    /// </summary>
    public class SoftwareInstalledHelper : ISoftwareInstalledHelper
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        public bool IsInstalled(string displayName)
        {
            foreach (var view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                using (var root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (var uninstall = root.OpenSubKey(UninstallKey))
                {
                    if (uninstall == null)
                    {
                        continue;
                    }

                    foreach (var name in uninstall.GetSubKeyNames())
                    {
                        using (var program = uninstall.OpenSubKey(name))
                        {
                            if (string.Equals(program?.GetValue("DisplayName") as string, displayName, StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
