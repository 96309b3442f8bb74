/*
 * Four optional string options read with the CommandLine library, given as long names such as
 * --DeviceID. An option left out stays null, and OCCManager copies all four into an
 * OpenDeviceRequest.
 */
using CommandLine;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public class OccCommandLineOptions
    {
        [Option("DataSourceID", Required = false)]
        public string DataSourceID { get; set; }

        [Option("DeviceID", Required = false)]
        public string DeviceID { get; set; }

        [Option("IPAddress", Required = false)]
        public string IPAddress { get; set; }

        [Option("SerialNumber", Required = false)]
        public string SerialNumber { get; set; }
    }
}
