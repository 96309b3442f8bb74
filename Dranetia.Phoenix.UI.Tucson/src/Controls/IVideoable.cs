/*
 * A croppable video surface that exposes its WPF visual, owning layer, native window handle,
 * bounds, and ready and shown flags, with events for update requests and size changes and
 * callbacks for updates and moves.
 */
using System;
using System.Windows;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    public interface IVideoable : ICropable
    {
        FrameworkElement Visual { get; }
        ILayer Layer { get; }
        bool IsReady { get; }
        IntPtr VideoWindowHandle { get; }
        Rect GetBounds();
        bool IsShown { get; }
        event EventHandler<UpdateRequestedEventArgs> UpdateRequested;
        event SizeChangedEventHandler SizeChanged;

        void OnUpdateRequested(object sender);
        void OnVideoMoved();
    }
}
