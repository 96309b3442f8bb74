using System;
using System.Net;
using System.Net.Sockets;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>Asks an NTP server for the time.</summary>
    public interface INtpClient
    {
        /// <summary>The server's UTC time, or null when it does not answer.</summary>
        DateTime? GetNtpTime(string ntpServer);
    }

    /// <summary>Asks an NTP server for the time with one SNTP request (RFC 4330).</summary>
    public class NtpClient : INtpClient
    {
        private const int NtpPort = 123;
        private const int TimeoutMilliseconds = 3000;
        private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public DateTime? GetNtpTime(string ntpServer)
        {
            if (string.IsNullOrWhiteSpace(ntpServer))
                return null;
            try
            {
                var request = new byte[48];
                request[0] = 0x1B; // no leap warning, version 3, client mode
                using (var client = new UdpClient())
                {
                    client.Client.ReceiveTimeout = TimeoutMilliseconds;
                    client.Connect(ntpServer, NtpPort);
                    client.Send(request, request.Length);
                    var remote = new IPEndPoint(IPAddress.Any, 0);
                    var reply = client.Receive(ref remote);
                    if (reply.Length < 48)
                        return null;
                    // Transmit timestamp: seconds and fraction since 1900, big-endian, at byte 40.
                    ulong seconds = (ulong)reply[40] << 24 | (ulong)reply[41] << 16 | (ulong)reply[42] << 8 | reply[43];
                    ulong fraction = (ulong)reply[44] << 24 | (ulong)reply[45] << 16 | (ulong)reply[46] << 8 | reply[47];
                    if (seconds == 0 && fraction == 0)
                        return null;
                    var milliseconds = seconds * 1000 + fraction * 1000 / 0x100000000UL;
                    return NtpEpoch.AddMilliseconds(milliseconds);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException($"NTP server {ntpServer} did not answer.", ex);
                return null;
            }
        }
    }
}
