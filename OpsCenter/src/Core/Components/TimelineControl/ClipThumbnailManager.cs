namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// The registered manager of the timeline's clip thumbnails. The clip rows lay their thumbnails out themselves
    /// (ThumbnailStripPanel) and no caller asks this class for anything, so it holds nothing.
    /// </summary>
    public class ClipThumbnailManager
    {
    }
}
