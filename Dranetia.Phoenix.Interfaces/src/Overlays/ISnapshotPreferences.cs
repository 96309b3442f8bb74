namespace Dranetia.Phoenix.Interfaces.Overlays
{
    /// <summary>How the text overlay on a saved snapshot looks.</summary>
    public interface ISnapshotPreferences
    {
        bool ShowOverlayOnSnapshots { get; }

        SnapshotOverlayPosition OverlayPosition { get; }

        OverlayTextSizeOptions TextSizeType { get; }

        decimal TextSizePercentage { get; }

        OverlayColorOptions TextColorType { get; }

        double TextBackgroundOpacity { get; }
    }

    public enum SnapshotOverlayPosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    public enum OverlayTextSizeOptions
    {
        Default,
        ImageSizePercentage
    }

    public enum OverlayColorOptions
    {
        Theme
    }
}
