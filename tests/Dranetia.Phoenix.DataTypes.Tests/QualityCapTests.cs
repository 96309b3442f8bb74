using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.DataTypes.Video;
using Xunit;

namespace Dranetia.Phoenix.DataTypes.Tests
{
    /// <summary>The ceilings that slow links put on the quality a cell asks for.</summary>
    public class QualityCapTests
    {
        [Fact]
        public void A_ceiling_lowers_a_better_request_and_keeps_a_lower_one()
        {
            Assert.Equal(VideoQuality.SIF, VideoQuality.Full.Lowest(VideoQuality.MidPerformance));
            Assert.Equal(VideoQuality.Mjpeg15, VideoQuality.Mjpeg15.Lowest(VideoQuality.HighPerformance));
            Assert.Equal(VideoQuality.D1, VideoQuality.D1Stream.Lowest(VideoQuality.BestQuality));
        }

        [Fact]
        public void Only_links_up_to_one_megabit_are_low_bandwidth()
        {
            Assert.True(ServerConnectionBandwidth.Kbps512.IsLowBandwidth());
            Assert.True(ServerConnectionBandwidth.BandwidthOfT1Line.IsLowBandwidth());
            Assert.False(ServerConnectionBandwidth.Mbps5.IsLowBandwidth());
            Assert.False(ServerConnectionBandwidth.NotSpecified.IsLowBandwidth());
        }
    }
}
