using System;
using System.Windows;
using System.Windows.Interop;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// A top-level application window (shown in the task bar, resizable), as opposed to a dialog. It tells when the
    /// user starts and stops moving or sizing it (<see cref="IsDragging"/>), so that native video under it can follow.
    /// </summary>
    public class RegularWindow : ThemedWindow
    {
        public event EventHandler<IsDraggingChangedEventArgs> IsDraggingChanged;

        public bool IsDragging { get; private set; }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            (PresentationSource.FromVisual(this) as HwndSource)?.AddHook(TrackDragging);
        }

        protected virtual void OnIsDraggingChanged(bool isDragging)
        {
            IsDraggingChanged?.Invoke(this, new IsDraggingChangedEventArgs(isDragging));
        }

        private IntPtr TrackDragging(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == (int)WindowMessage.WM_ENTERSIZEMOVE || msg == (int)WindowMessage.WM_EXITSIZEMOVE)
            {
                var isDragging = msg == (int)WindowMessage.WM_ENTERSIZEMOVE;
                if (IsDragging != isDragging)
                {
                    IsDragging = isDragging;
                    OnIsDraggingChanged(isDragging);
                }
            }
            return IntPtr.Zero;
        }
    }
}
