namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The kind of stream a data source carries.</summary>
    public enum DataSourceType
    {
        Unknown,
        Video,
        Audio,
        Metadata
    }
}
