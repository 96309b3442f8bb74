using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Networking
{
    public interface INetworkInformation
    {
        /// <summary>The local address this machine reaches the host from; null when it cannot reach it.</summary>
        string GetIP(string host);
    }

    /// <summary>Finds the local address of the network interface that routes to a server.</summary>
    public class NetworkInformation : INetworkInformation
    {
        public string GetIP(string host)
        {
            try
            {
                IPAddress remote = IPAddress.TryParse(host, out IPAddress parsed) ? parsed : Dns.GetHostAddresses(host).FirstOrDefault();
                if (remote == null)
                {
                    return null;
                }
                // Connecting a UDP socket sends nothing; it only picks the route and so the local address.
                using (var socket = new Socket(remote.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
                {
                    socket.Connect(remote, 9);
                    return ((IPEndPoint)socket.LocalEndPoint).Address.ToString();
                }
            }
            catch (Exception ex) when (ex is SocketException || ex is ArgumentException)
            {
                Log.Debug($"No local address reaches {host}: {ex.Message}");
                return null;
            }
        }
    }
}
