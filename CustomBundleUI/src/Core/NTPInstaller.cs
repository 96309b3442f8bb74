using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace CustomBundleUI.Core
{
    public static class NTPInstaller
    {
        /// <summary>Are we already having NTP ?</summary>
        public static bool IsNTPAlreadyInstalled()
        {
            //This is to make it simple and we will have only one NTP installed on the machine to ease things
            //    otherwise we would end up searching in the whole drive(s) - with imposed recursive searches that may take long on some 
            //    configurations 
            // (Unstinstall.exe is colocated with ntpd.exe as of Meinberg Version 4.2.8

            string commonProgramFilesPath =
                Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                    ? Environment.SpecialFolder.ProgramFilesX86
                    : Environment.SpecialFolder.ProgramFiles);

            // Detection depends only on Uninstall.exe sitting in the 32-bit Program Files NTP
            // folder on 64-bit systems.
            string uninstallLocation = Path.Combine(commonProgramFilesPath, "NTP", "Uninstall.exe");            

            return File.Exists(uninstallLocation);
        }

        /// <summary>Execute the NTP installer</summary>
        public static void ExecuteInstaller(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) {
                return;
            }

            // Launch failures are swallowed. The call also returns without waiting for the
            // installer to exit.
            try {
                ProcessStartInfo startInfo = new ProcessStartInfo(path);
                Process.Start(startInfo);
            } catch (Exception) {
            }
        }

        public static string ReadAndPrepareServerAddressFromMeinbergNTPToWTS()
        {
            string ntpServerAddress = string.Empty;
            string commonProgramFilesPath =
                Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                    ? Environment.SpecialFolder.ProgramFilesX86
                    : Environment.SpecialFolder.ProgramFiles);

            string ntpInstalledFilePath = Path.Combine(commonProgramFilesPath, "NTP", "etc", "ntp.conf");

            // A missing config file yields an empty string.
            if (!File.Exists(ntpInstalledFilePath)) {
                return ntpServerAddress.Trim();
            }

            // Each "server" line contributes its second space-separated token with ",0x1"
            // appended. For example, "server a iburst" and "server b" give "a,0x1 b,0x1". Lines
            // with leading whitespace are neither skipped as comments nor picked up.
            ntpServerAddress = File.ReadAllLines(ntpInstalledFilePath)
                            .Where(s => !s.StartsWith("#"))
                            .Where(validLine => validLine.StartsWith("server"))
                            .Select(validLine => validLine.Split(' '))
                            .Where(splits => splits.Length >= 2)
                            .Aggregate(ntpServerAddress, (current, splits) => current + " " + splits[1] + ",0x1"); // added 0x1 to each ntp server to comply with Meinberg expectation
            return ntpServerAddress.Trim();
        }
    }
}
