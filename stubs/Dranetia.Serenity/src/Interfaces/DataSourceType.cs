// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    public enum DataSourceType
    {
        VIDEO,
        Video,
        Camera,
        Data,
        BULK_EXPORT_SYSTEM,
        OM,
        Audio,
        Metadata,
        Unknown,
        AUDIO,
        LIVE,
        PLAYBACK,
        ALL,
        UNDEFINED,
        PSIA_MEDIA,
        All,
        Device,
        None,
        METADATA,
        ANALOG_AUDIO,
        MOTION,
        AudioOnly,
        FIXED,
        PTZ_OPTERA,
        PTZ,
        Undefined,
        AudioInput,
    }
}
