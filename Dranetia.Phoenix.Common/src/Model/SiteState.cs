namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The connection state of a system (site).</summary>
    public enum SiteState
    {
        DISCONNECTED,
        CONNECTED,
        LOCKED
    }
}
