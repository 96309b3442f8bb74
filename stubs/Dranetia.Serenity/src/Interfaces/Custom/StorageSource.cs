// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces.Custom
{
    public enum StorageSource
    {
        All,
        CameraStorage,
        LocalStorage,
        ServerlStorage,
        LTS,
        CameraEdge,
        SmartStore,
        LiveOrNearline,
        Edge,
        Continuous = LiveOrNearline, // the recorder's continuous recording, which the investigation plays: one storage under two names
        AllClips,
        Event,
        Default,
        Current,
        EDGE,
        DownloadedOnly,
        OriginalOnly,
        Both,
        Cloud,
        IngestedVideo,
        EdgeVideo,
        Recorded,
        Unknown,
        None,
        Remote,
        Local,
        AUTO,
        EdgeRecording,
        DownloadedClips,
        Server,
    }
}
