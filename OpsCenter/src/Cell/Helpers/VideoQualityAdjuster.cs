/*
 * Caps a requested video quality by the server connection bandwidth. Each of four bandwidth levels
 * is paired with one fixed quality through VideoQuality.Lowest.
 */
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    internal class VideoQualityAdjuster
    {
        /// <summary>
        /// T1 pairs with MidPerformance, ISDN with HighPerformance, ten-base-T LAN with
        /// HighestPerformance and one-hundred-base-T LAN with BestQuality. Any other bandwidth
        /// value returns the request unchanged.
        /// </summary>
        internal VideoQuality AdjustQualityForBandwidth(ServerConnectionBandwidth serverConnectionBandwidth, VideoQuality requestedQuality)
        {
            switch (serverConnectionBandwidth)
            {
                case ServerConnectionBandwidth.BandwidthOfT1Line:
                    requestedQuality = requestedQuality.Lowest(VideoQuality.MidPerformance);
                    break;

                case ServerConnectionBandwidth.ISDN:
                    requestedQuality = requestedQuality.Lowest(VideoQuality.HighPerformance);
                    break;

                case ServerConnectionBandwidth.BandwidthOfTenBaseTLan:
                    requestedQuality = requestedQuality.Lowest(VideoQuality.HighestPerformance);
                    break;

                case ServerConnectionBandwidth.BandwidthOfOneHundredBaseTLan:
                    requestedQuality = requestedQuality.Lowest(VideoQuality.BestQuality);
                    break;
            }

            return requestedQuality;
        }
    }
}
