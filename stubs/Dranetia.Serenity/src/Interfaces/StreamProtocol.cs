// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    /// <summary>How a data interface streams; Secondary is the interface that serves the lighter stream and snapshots.</summary>
    public enum StreamProtocol
    {
        Rtsp,
        Http,
        Mplayer,
        MJPEG,
        Secondary
    }
}
