using CommandLine;
using Dranetia.Phoenix.DrareDor.Services;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The device that the operations app asks the configuration app to open, read as OCCManager reads its arguments.
    public class OccCommandLineTests
    {
        [Fact]
        public void ParsesTheDeviceToOpenAndRefusesAnUnknownOption()
        {
            var parsed = Parser.Default.ParseArguments<OccCommandLineOptions>(new[] { "--DeviceID", "d1", "--IPAddress", "10.0.0.5" });

            var options = Assert.IsType<Parsed<OccCommandLineOptions>>(parsed).Value;
            Assert.Equal("d1", options.DeviceID);
            Assert.Equal("10.0.0.5", options.IPAddress);
            Assert.Null(options.SerialNumber);
            Assert.IsType<NotParsed<OccCommandLineOptions>>(Parser.Default.ParseArguments<OccCommandLineOptions>(new[] { "--Unknown", "x" }));
        }
    }
}
