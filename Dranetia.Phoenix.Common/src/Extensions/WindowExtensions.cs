using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>
    /// Window helpers: where a window stands, whether it is in front, the front window's title, and software
    /// rendering for one window.
    /// </summary>
    public static class WindowExtensions
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        /// <summary>The window's bounds in screen units (its restore bounds' size when maximized is not known).</summary>
        public static Rect GetWindowRect(this Window window)
        {
            if (window.WindowState == WindowState.Maximized)
            {
                var handle = new WindowInteropHelper(window).Handle;
                if (handle != IntPtr.Zero)
                {
                    var source = PresentationSource.FromVisual(window);
                    var rect = Win32.GetWindowRect(handle);
                    var toDevice = source?.CompositionTarget?.TransformFromDevice ?? Matrix.Identity;
                    var topLeft = toDevice.Transform(new Point(rect.Left, rect.Top));
                    var bottomRight = toDevice.Transform(new Point(rect.Right, rect.Bottom));
                    return new Rect(topLeft, bottomRight);
                }
            }

            return new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight);
        }

        public static bool IsForegroundWindow(Window window) =>
            window != null && new WindowInteropHelper(window).Handle == Win32.GetForegroundWindow();

        public static string GetForegroundWindowTitle()
        {
            var text = new StringBuilder(256);
            return GetWindowText(Win32.GetForegroundWindow(), text, text.Capacity) > 0 ? text.ToString() : string.Empty;
        }

        /// <summary>Renders this window in software (for content the graphics card draws wrongly).</summary>
        public static void ForceSoftwareRenderingForWindow(Window window)
        {
            if (PresentationSource.FromVisual(window) is HwndSource source)
            {
                source.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
            }
        }
    }
}
