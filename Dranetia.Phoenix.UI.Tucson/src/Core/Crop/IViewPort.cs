using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.UI.Tucson.Core.Crop
{
    /// <summary>
    /// This interface defines methods responsible for modifying the crop bounds on an ICropable
    /// </summary>
    public interface IViewPort
    {
        /// <summary>
        /// Gets or sets the crop bounds of a display control
        /// </summary>
        Rect CropBounds { get; set; }

        /// <summary>
        /// Zoom factor applied to the display control through its crop bounds.
        /// </summary>
        double ZoomLevel { get; set; }

        /// <summary>
        /// Gets or sets the size of the video in the video screens overlaid on the display control
        /// </summary>
        Size VideoResolution { get; set; }

        /// <summary>
        /// Moves the crop bounds by the given offsets.
        /// </summary>
        void UpdateCropBounds(double xOffset, double yOffset);

        void UpdateCropBounds(Point center);

        /// <summary>
        /// Replaces the crop bounds with the given rectangle.
        /// </summary>
        void UpdateCropBounds(Rect newBounds);

        /// <summary>
        /// Asynchronous, so callers must await it before relying on the crop bounds.
        /// </summary>
        Task Reset();
    }
}
