namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>How far the discovery of a device got.</summary>
    public enum DiscoveryStatus
    {
        Unset,
        None,
        INITIALIZED,
        FOUND,
        WITH_ERRORS,
        ALL
    }
}
