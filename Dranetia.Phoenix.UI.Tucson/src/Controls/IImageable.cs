using System.Windows;
using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;
using Dranetia.Phoenix.UI.Tucson.Transport;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// IImageable offers a common abstraction by which controlling classes
    /// can interact with DisplayWindow subclasses, or the cell of a traditional grid.
    /// </summary>
    public interface IImageable : IElement, ICropable
    {
        /// <summary>
        /// The size in WPF units; SizeChanged reports changes to it.
        /// </summary>
        double ActualWidth { get; }
        double ActualHeight { get; }

        event SizeChangedEventHandler SizeChanged;

        /// <summary>
        /// Draws an overlay on this IImageable
        /// </summary>
        /// <param name="overlay">The overlay to be drawn</param>
        void DrawOverlay(OverlayDrawing overlay);

        /// <summary>
        /// Updates an overlay on this IImageable
        /// </summary>
        /// <param name="overlay">The overlay to be updated</param>
        void UpdateOverlay(OverlayDrawing overlay);

        /// <summary>
        /// remove the overlay - based on overlayId
        /// </summary>
        /// <param name="overlayId"></param>
        void RemoveOverlay(string overlayId);

        /// <summary>
        /// Removes all overlays from this IImageable
        /// </summary>
        void RemoveAllOverlays();

        /// <summary>
        /// Rotates the video content of this IImageable in alignment with a camera source
        /// </summary>
        /// <param name="rotation">How far to rotate the video content of this IImageable</param>
        void SetRotation(VideoRotation rotation);

        /// <summary>
        /// Receives changes made to this video cell.
        /// </summary>
        IVideoCellChangeReceiver VideoCellChangeHandler { get; }
    }
}
