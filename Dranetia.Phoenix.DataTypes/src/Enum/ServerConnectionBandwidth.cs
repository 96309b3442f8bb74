namespace Dranetia.Phoenix.DataTypes.Enum
{
    /// <summary>
    /// The bandwidth of the link to a video system, which caps the stream quality. The later names are older callers' names for the same steps.
    /// </summary>
    public enum ServerConnectionBandwidth
    {
        NotSpecified,
        Kbps512,
        Mbps1,
        Mbps5,
        Mbps10,
        Mbps50,
        Mbps100,
        Gbps1,
        Gbps10,
        Infinite,
        InfiniteWithoutCap,
        Unlimited = Infinite,
        Ten_Mbps = Mbps10,
        Kbits10000 = Mbps10,
        ISDN = Mbps5,
        BandwidthOfT1Line = Mbps1,
        BandwidthOfTenBaseTLan = Mbps10,
        BandwidthOfOneHundredBaseTLan = Mbps100,
        _512K = Kbps512,
        _1M = Mbps1,
        _5M = Mbps5,
        _10M = Mbps10,
        _50M = Mbps50,
        _100M = Mbps100,
        _1G = Gbps1,
        _10G = Gbps10
    }

    public static class ServerConnectionBandwidthExtensions
    {
        /// <summary>A link of at most 1 Mbps, too slow for streaming by default.</summary>
        public static bool IsLowBandwidth(this ServerConnectionBandwidth bandwidth)
        {
            return bandwidth == ServerConnectionBandwidth.Kbps512 || bandwidth == ServerConnectionBandwidth.Mbps1;
        }
    }
}
