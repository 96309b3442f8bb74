using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;
using Dranetia.Phoenix.UI.Tucson.Transport;
using System;
using System.Windows;
using System.Windows.Media;
using NodaTime;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// Mock overlay panel
    /// </summary>
    public class MockOverlayPanel : IOverlayPanel
    {
        /// <summary>
        /// Gets or sets the DataContext
        /// </summary>
        public object DataContext { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether or not the overlay panel is hidden.
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        /// Gets Overlay
        /// </summary>
        public IRasterizable Overlay { get; }

        /// <summary>
        /// The Time property.
        /// </summary>
        public Instant Time
        {
            // Values written to the panel are discarded, and there is no getter to read them back.
            set { }
        }

        private IVideoable _videoable = new MockVideoable();
        public IVideoable Video
        {
            get { return _videoable; }
        }

        /// <summary>
        /// Gets the video cell change handler
        /// </summary>
        public IVideoCellChangeReceiver VideoCellChangeHandler => new NullVideoCellChangeReceiver();

        /// <summary>
        /// Gets or sets the chroma key.
        /// </summary>
        public Brush ChromaKey { get; set; }

        /// <summary>
        /// Gets or sets the crop bounds.
        /// </summary>
        public Rect CropBounds { get; set; }

        /// <summary>
        /// Gets the actual height.
        /// </summary>
        public double ActualHeight
        {
            // Always zero, since nothing is ever laid out here.
            get { return 0; }
        }


        /// <summary>
        /// Gets the actual width.
        /// </summary>
        public double ActualWidth
        {
            // Always zero, like the height.
            get { return 0; }
        }

        /// <summary>
        /// Crop data changed
        /// </summary>
        public event EventHandler CropDataChanged;

        /// <summary>
        /// Create Overlay
        /// </summary>
        /// <param name="overlay">The overlay drawing</param>
        public void DrawOverlay(OverlayDrawing overlay)
        {
        }

        /// <summary>
        ///     Hide Overlay
        /// </summary>
        public void HideOverlay()
        {
        }

        /// <summary>
        ///     Remove all overlays
        /// </summary>
        public void RemoveAllOverlays()
        {
        }

        /// <summary>
        ///     Update overlays
        /// </summary>
        /// <param name="overlay">The overlay drawing</param>
        public void UpdateOverlay(OverlayDrawing overlay)
        {
        }

        /// <summary>
        ///     Remove an overlay
        /// </summary>
        public void RemoveOverlay(string overlayId)
        {
        }

        /// <summary>
        /// Does nothing, like the other overlay operations on this panel.
        /// </summary>
        public void SetRotation(VideoRotation rotation)
        {
        }

        /// <summary>
        ///     Show Overlay
        /// </summary>
        public void ShowOverlay()
        {
        }

        /// <summary>
        /// Never raised by this class.
        /// </summary>
        public event SizeChangedEventHandler SizeChanged;

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Clears only the settable references; nothing is unsubscribed or released.
            ChromaKey = null;
            DataContext = null;
        }
    }
}
