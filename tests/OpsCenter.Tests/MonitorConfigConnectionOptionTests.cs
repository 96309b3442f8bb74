using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Xunit;

namespace OpsCenter.Tests
{
    // Job 13: the monitor configuration window's Direct/Decoder choice sets the monitor's connection option; only a
    // decoder monitor that is not connected takes a decoder address, and switching away and back keeps the address.
    public class MonitorConfigConnectionOptionTests
    {
        static MonitorConfigConnectionOptionTests() => WpfSignatures.Resolve();

        [Fact]
        public void The_decoder_option_lets_the_address_be_set_and_keeps_it_across_a_switch()
        {
            var config = new MonitorConfig();
            Assert.False(config.CanModifyDecoderId);

            config.ConnectionOption = ConnectionOption.Decoder;
            Assert.True(config.CanModifyDecoderId);
            config.DecoderId = "127.0.0.1";

            config.ConnectionOption = ConnectionOption.Direct;
            Assert.Null(config.DecoderId);
            Assert.False(config.CanModifyDecoderId);
            config.ConnectionOption = ConnectionOption.Decoder;
            Assert.Equal("127.0.0.1", config.DecoderId);

            config.ConnectionState = ConnectionState.Connected;
            Assert.False(config.CanModifyDecoderId);
        }
    }
}
