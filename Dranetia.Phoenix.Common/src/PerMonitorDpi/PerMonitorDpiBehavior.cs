using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.Common.PerMonitorDpi
{
    /// <summary>
    /// Keeps a window sharp and at its size on monitors whose DPI differs from the system DPI: its content is scaled
    /// by the monitor's ratio, and on WM_DPICHANGED the window takes the size Windows suggests. Create it before the
    /// window is shown; the window keeps it alive through its handlers.
    /// </summary>
    public class PerMonitorDpiBehavior
    {
        private readonly Window _window;

        public PerMonitorDpiBehavior(Window window)
        {
            _window = window ?? throw new ArgumentNullException(nameof(window));
            _window.SourceInitialized += OnSourceInitialized;
        }

        private void OnSourceInitialized(object sender, EventArgs e)
        {
            var source = PresentationSource.FromVisual(_window) as HwndSource;
            if (source == null)
            {
                return;
            }
            source.AddHook(WndProc);
            ApplyScale(MonitorDpi.GetScaleRatioForWindow(source.Handle));
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == (int)WindowMessage.WM_DPICHANGED)
            {
                var dpi = wParam.ToInt64() & 0xFFFF;
                ApplyScale(dpi / MonitorDpi.GetSystemDpi());
                var suggested = (RECT)Marshal.PtrToStructure(lParam, typeof(RECT));
                Win32.SetWindowPos(hwnd, IntPtr.Zero, suggested.Left, suggested.Top, suggested.Width, suggested.Height,
                    SetWindowPosFlags.SWP_NOZORDER | SetWindowPosFlags.SWP_NOACTIVATE);
                handled = true;
            }
            return IntPtr.Zero;
        }

        private void ApplyScale(double ratio)
        {
            if (_window.Content is FrameworkElement content)
            {
                content.LayoutTransform = Math.Abs(ratio - 1.0) < 0.001 ? Transform.Identity : new ScaleTransform(ratio, ratio);
            }
        }
    }
}
