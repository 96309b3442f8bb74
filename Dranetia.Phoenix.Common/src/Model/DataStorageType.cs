namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The kind of a storage (recorder) a data source records to.</summary>
    public enum DataStorageType
    {
        UNDEFINED,
        RECORDER,
        RECORDER_EMBEDDED,
        NVR,
        DVR,
        NSM,
        Edge,
        Cloud,
        Hybrid
    }
}
