using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// The base of the views of video cells. A tab that hides its cells hides their native video through
    /// ChangeVideoSourceVisibility, which hides or shows the overlay panel over that video.
    /// </summary>
    public abstract class VideoCellViewBase : CellViewBase
    {
        /// <summary>
        /// The panel over the cell's native video.
        /// </summary>
        protected abstract OverlayPanel VideoOverlayPanel { get; }

        public void ChangeVideoSourceVisibility(bool isVisible)
        {
            var overlayPanel = VideoOverlayPanel;
            if (overlayPanel != null)
            {
                overlayPanel.IsHidden = !isVisible;
            }
        }
    }
}
