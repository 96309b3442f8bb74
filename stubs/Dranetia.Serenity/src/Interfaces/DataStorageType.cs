// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    public enum DataStorageType
    {
        UnitedNetwork,
        NSM,
        Embedded,
        UNDEFINED,
        RECORDER,
        RECORDER_EMBEDDED,
        Hybrid,
        DVR,
        Edge,
        Cloud,
        NVR,
        Event,
        EdgeRecording,
    }
}
