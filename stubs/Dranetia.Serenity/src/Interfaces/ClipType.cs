// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    public enum ClipType
    {
        Media,
        Normal,
        Alarm,
        Analytic,
        Manual,
        Motion,
        ClipFootage,
        Timed,
        Recorded,
        Recording,
        CloudOnly,
        None,
    }
}
