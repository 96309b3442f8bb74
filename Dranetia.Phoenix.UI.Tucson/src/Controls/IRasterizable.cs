using System;
using System.Windows;
using Dranetia.Phoenix.UI.Tucson.SourceManagers;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// An IRasterizable is a video or graphics layer.  It can contain a wpf UI element, a shared memory bitmap, or both.
    /// </summary>
    public interface IRasterizable
    {
        /// <summary>
        /// The Guid identifies the layer, whereas IVideoable is identified through its window
        /// handle.
        /// </summary>
        Guid Id { get; }
        FrameworkElement Visual { get; }
        ILayer Layer { get; }
        bool IsReady { get; }
        Rect GetBounds();
        bool IsShown { get; }
        /// <summary>
        /// Setting the refresh rate is expected to raise RefreshRateChanged.
        /// </summary>
        RefreshRate RefreshRate { get; set; }
        event EventHandler RefreshRateChanged;
        event EventHandler<UpdateRequestedEventArgs> UpdateRequested;

        /// <summary>
        /// Raises UpdateRequested with the given sender.
        /// </summary>
        void OnUpdateRequested(object sender);
    }
}
