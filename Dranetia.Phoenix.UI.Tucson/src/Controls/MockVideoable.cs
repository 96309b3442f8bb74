using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// Mock videoable
    /// </summary>
    public class MockVideoable : IVideoable
    {
        /// <summary>
        /// Gets or sets the crop bounds.
        /// </summary>
        public Rect CropBounds { get; set; }

        /// <summary>
        /// Gets whether or not this videoable contains a valid video.
        /// </summary>
        public bool IsReady { get; }

        /// <summary>
        /// Gets whether the video is actually shown.
        /// </summary>
        public bool IsShown { get; }

        /// <summary>
        /// Gets the video backing layer.
        /// </summary>
        public ILayer Layer { get; }

        /// <summary>
        /// Gets or sets the video window handle corresponding to the video hosted in this video screen.
        /// </summary>
        public IntPtr VideoWindowHandle { get; set; }

        /// <summary>
        /// Gets the overlay window handle that corresponds to a window to push overlays into.
        /// </summary>
        public IntPtr OverlayWindowHandle { get; private set; }

        /// <summary>
        /// Never assigned, so reading it gives null, and awaiting it throws.
        /// </summary>
        public Task<int> OverlayWindowHandleSetTask { get; }

        /// <summary>
        /// Gets the visual root.
        /// </summary>
        public Visual Root { get; }

        /// <summary>
        /// The only property here that keeps a value once set, apart from the crop bounds and the
        /// video window handle.
        /// </summary>
        public VideoScreen VideoScreen { get; set; }

        /// <summary>
        /// Gets the Visual.
        /// </summary>
        public FrameworkElement Visual { get; }

        /// <summary>
        /// Crop data changed
        /// </summary>
        public event EventHandler CropDataChanged;

        /// <summary>
        /// Never raised, along with the crop and update events.
        /// </summary>
        public event SizeChangedEventHandler SizeChanged;

        public event EventHandler<UpdateRequestedEventArgs> UpdateRequested;

        public Rect GetBounds()
        {
            // Always an empty default rectangle at the origin with zero size.
            return default(Rect);
        }

        /// <summary>
        /// Takes no action and does not raise UpdateRequested.
        /// </summary>
        public void OnUpdateRequested(object sender) { }

        public void OnVideoMoved() { }
    }
}
