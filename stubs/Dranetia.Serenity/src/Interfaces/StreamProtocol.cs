// Stand-in for the video server's client SDK (Dranetia.Serenity): the protocol of a data interface's stream.
namespace Dranetia.Serenity.Interfaces
{
    public enum StreamProtocol
    {
        Unknown,
        Rtsp,
        RTSP = Rtsp,
        RTP,
        RTP_OVER_UDP,
        Http,
        Mjpeg,
        MJPEG = Mjpeg,
        Mplayer,
        PhxStream,
        Serenity,
        Secondary,
    }
}
