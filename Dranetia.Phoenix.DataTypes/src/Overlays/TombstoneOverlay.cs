namespace Dranetia.Phoenix.DataTypes.Overlays
{
    /// <summary>
    /// The analytics overlays the decoder can draw itself on a cell's video (the other names are
    /// older callers' names for the same two).
    /// </summary>
    public enum TombstoneOverlay
    {
        SimpleMotion,
        DrawingData,
        SimpleMotionOverlay = SimpleMotion,
        AnalyticsDrawingDataOverlay = DrawingData
    }
}
