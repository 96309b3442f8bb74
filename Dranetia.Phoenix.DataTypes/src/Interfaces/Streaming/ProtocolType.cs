using System;

namespace Dranetia.Phoenix.Interfaces.Streaming
{
    /// <summary>
    /// The transports a cell may use to stream from a video system; Auto lets the client choose.
    /// The mixed-case names are older callers' names for the same flags.
    /// </summary>
    [Flags]
    public enum ProtocolType
    {
        Auto = 0,
        TCP = 1 << 0,
        UDP = 1 << 1,
        Multicast = 1 << 2,
        RTP = 1 << 3,
        RTSP = 1 << 4,
        TcpReflection = 1 << 5,
        File = 1 << 6,
        Snapshot = 1 << 7,
        ExtendedMedia = 1 << 8,
        ExtendedMediaUdp = 1 << 9,
        DEVICE_DEFINED = 1 << 10,
        UNKNOWN = 1 << 11,
        None = Auto,
        Tcp = TCP,
        Udp = UDP,
        UdpMulticast = Multicast,
        Rtsp = RTSP,
        TcpRtsp = TCP | RTSP,
        UdpRtsp = UDP | RTSP,
        All = TCP | UDP | Multicast,
        AllowAll = All
    }
}
