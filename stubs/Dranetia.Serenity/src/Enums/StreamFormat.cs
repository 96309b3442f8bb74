// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code names.
namespace Dranetia.Serenity.Enums
{
    /// <summary>The encoding of a video stream.</summary>
    public enum StreamFormat
    {
        H264,
        H265,
        MJPEG,
        MPEG4
    }
}
