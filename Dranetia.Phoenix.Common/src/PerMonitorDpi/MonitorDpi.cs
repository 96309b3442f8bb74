using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.PerMonitorDpi
{
    /// <summary>
    /// The DPI of the monitors against the DPI that WPF renders at. WPF renders every window at the system DPI; a window
    /// on a monitor with another DPI is scaled by Windows, and these ratios let the client correct for that.
    /// </summary>
    public static class MonitorDpi
    {
        private const double DefaultDpi = 96.0;
        private const uint MONITOR_DEFAULTTONEAREST = 2;
        private const int MDT_EFFECTIVE_DPI = 0;
        private const int LOGPIXELSX = 88;

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromPoint(POINTSTRUCT pt, uint dwFlags);

        [DllImport("shcore.dll")]
        private static extern int GetDpiForMonitor(IntPtr hmonitor, int dpiType, out uint dpiX, out uint dpiY);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [StructLayout(LayoutKind.Sequential)]
        private struct POINTSTRUCT
        {
            public int X;
            public int Y;
        }

        /// <summary>
        /// The DPI the system (and so WPF) renders at, 96 at 100 % scaling.
        /// </summary>
        public static double GetSystemDpi()
        {
            try
            {
                var dc = GetDC(IntPtr.Zero);
                try
                {
                    var dpi = GetDeviceCaps(dc, LOGPIXELSX);
                    return dpi > 0 ? dpi : DefaultDpi;
                }
                finally
                {
                    ReleaseDC(IntPtr.Zero, dc);
                }
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return DefaultDpi;
            }
        }

        /// <summary>
        /// The user's display scaling (system DPI / 96): 1.5 at 150 %.
        /// </summary>
        public static double GetCustomScalingFactor()
        {
            return GetSystemDpi() / DefaultDpi;
        }

        /// <summary>
        /// The DPI WPF renders the visual at.
        /// </summary>
        public static double GetWpfRenderingDpi(Visual visual)
        {
            var source = visual != null ? PresentationSource.FromVisual(visual) : null;
            return source?.CompositionTarget != null ? source.CompositionTarget.TransformToDevice.M11 * DefaultDpi : GetSystemDpi();
        }

        /// <summary>
        /// Monitor DPI / system DPI for the monitor that holds most of the window; 1 when they are the same or the
        /// monitor DPI cannot be read.
        /// </summary>
        public static double GetScaleRatioForWindow(IntPtr hwnd)
        {
            return GetScaleRatioForMonitor(() => MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST));
        }

        public static double GetScaleRatioForWindow(this Window window)
        {
            return window == null ? 1.0 : GetScaleRatioForWindow(new WindowInteropHelper(window).Handle);
        }

        /// <summary>
        /// The ratio for the monitor nearest to a point given in device pixels.
        /// </summary>
        public static double GetScaleRatioForPoint(Point point)
        {
            return GetScaleRatioForMonitor(() => MonitorFromPoint(new POINTSTRUCT { X = (int)point.X, Y = (int)point.Y }, MONITOR_DEFAULTTONEAREST));
        }

        private static double GetScaleRatioForMonitor(Func<IntPtr> monitorOf)
        {
            try
            {
                var monitor = monitorOf();
                uint dpiX, dpiY;
                if (monitor == IntPtr.Zero || GetDpiForMonitor(monitor, MDT_EFFECTIVE_DPI, out dpiX, out dpiY) != 0 || dpiX == 0)
                {
                    return 1.0;
                }
                return dpiX / GetSystemDpi();
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                // Before Windows 8.1 every monitor has the system DPI.
                return 1.0;
            }
        }
    }
}
