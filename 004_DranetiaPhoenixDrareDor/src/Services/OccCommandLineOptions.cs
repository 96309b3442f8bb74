using CommandLine;
using CommandLine.Text;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Command-line options naming the device to open at startup; all are optional.
    /// </summary>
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

        /// <summary>
        /// Builds the help text shown for help requests and parsing errors.
        /// </summary>
        [HelpOption]
        public string GetUsage() =>
        HelpText.AutoBuild(this, current => HelpText.DefaultParsingErrorsHandler(this, current), false);
    }
}
