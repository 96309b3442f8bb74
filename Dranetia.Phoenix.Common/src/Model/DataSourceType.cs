namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The kind of stream a data source carries (the names the server and the lists use).</summary>
    public enum DataSourceType
    {
        Unknown,
        Video,
        Audio,
        Metadata,
        AudioOnly,
        Camera,
        Device,
        Live,
        Playback,
        Motion,
        PsiaMedia,
        BulkExportSystem,
        All,
        None = Unknown,
        UNDEFINED = Unknown,
        VIDEO = Video,
        AUDIO = Audio,
        METADATA = Metadata,
        LIVE = Live,
        PLAYBACK = Playback,
        MOTION = Motion,
        PSIA_MEDIA = PsiaMedia,
        BULK_EXPORT_SYSTEM = BulkExportSystem,
        ALL = All,
        OM
    }
}
