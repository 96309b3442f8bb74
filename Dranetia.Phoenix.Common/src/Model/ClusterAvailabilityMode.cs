namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>How the nodes of a server cluster share the work.</summary>
    public enum ClusterAvailabilityMode
    {
        Invalid,
        AllActive,
        Full,
        HIGH_AVAILABILITY
    }
}
