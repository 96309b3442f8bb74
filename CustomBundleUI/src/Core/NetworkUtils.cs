/*
 * Finds a free TCP port by checking the system's active listeners and a caller-supplied list of
 * ports already handed out.
 */
using System;
using System.Net.NetworkInformation;

namespace CustomBundleUI.Core
{
    public class NetworkUtils
    {
        public static bool IsTcpPortAvailable(int port)
        {
            bool inUse = true;
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            System.Net.IPEndPoint[] tcpEndPoints = ipGlobalProperties.GetActiveTcpListeners();
            // Returns true when no active listener uses the port; endpoints with only outbound
            // connections are not checked.
            foreach (var endPoint in tcpEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = false;
                    break;
                }
            }
            return inUse;
        }

        public static bool IsTcpPortAvailable(int port, int [] ports)
        {
            return IsTcpPortAvailable(port) && !Array.Exists(ports, p => { return port == p; });
        }

        public static int FindNextAvailableTcpPort(int initalPort, int[] assigned)
        {
            int nextPort = initalPort;
            // Scans upward one port at a time: starting at 8080, with 8080 listening and 8081 in
            // assigned, the result is 8082.
            while (!IsTcpPortAvailable(nextPort, assigned))
            {
                ++nextPort;
            }
            return nextPort;
        }
    }
}
