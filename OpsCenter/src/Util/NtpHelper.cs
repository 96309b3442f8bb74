using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Reads the Windows time service's server from the registry and asks an NTP server for the
    /// time through the NTP client.
    /// </summary>
    public class NtpHelper : INtpHelper
    {
        private const string W32TimeParametersKey = @"SYSTEM\CurrentControlSet\Services\W32Time\Parameters";
        private readonly INtpClient _ntpClient;

        public NtpHelper(INtpClient ntpClient)
        {
            _ntpClient = ntpClient;
        }

        public string GetWindowsNtpServer()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(W32TimeParametersKey))
                {
                    // The value lists servers as "name,flags name2,flags"; the first name is used.
                    var value = key?.GetValue("NtpServer") as string;
                    var first = value?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                    return first?.Split(',')[0] ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Could not read the Windows time server.", ex);
                return string.Empty;
            }
        }

        public DateTime? GetNtpTime(string ntpServer) => _ntpClient.GetNtpTime(ntpServer);
    }
}
