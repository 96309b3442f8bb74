namespace Dranetia.Phoenix.Interfaces.Overlays
{
    /// <summary>The image format a snapshot is saved in.</summary>
    public enum SnapshotFileFormat
    {
        PNG,
        JPEG
    }
}
