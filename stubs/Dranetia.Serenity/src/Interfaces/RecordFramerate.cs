// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    public enum RecordFramerate
    {
        FullFrameRate,
        FULL_FRAMERATE,
        REDUCED_FRAMERATE,
        GOP,
        CONTINUOUS,
        LoResolution,
        Full,
        High,
        Low,
    }
}
