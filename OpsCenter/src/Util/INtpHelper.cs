using System;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The workstation's time server and a time query to an NTP server.
    /// </summary>
    public interface INtpHelper
    {
        /// <summary>The time server Windows is set to use, or an empty string.</summary>
        string GetWindowsNtpServer();

        /// <summary>The server's UTC time, or null when it does not answer.</summary>
        DateTime? GetNtpTime(string ntpServer);
    }
}
