namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Whether a snapshot was taken from the live stream or from a recording.</summary>
    public enum SnapshotTypes
    {
        Unknown,
        Live,
        Recorded
    }
}
