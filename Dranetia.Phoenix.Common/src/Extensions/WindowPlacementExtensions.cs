using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Where a window stands and which caption buttons it shows.</summary>
    public static class WindowPlacementExtensions
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        /// <summary>The window's top; a maximized window reports its restored Top, so the work area's top is used.</summary>
        public static double GetActualTop(this Window window) =>
            window.WindowState == WindowState.Maximized ? SystemParameters.WorkArea.Top : window.Top;

        /// <summary>Centres the window in the work area, moved by the offsets.</summary>
        public static void CenterWindowOnScreen(this Window window, double offsetX, double offsetY)
        {
            var area = SystemParameters.WorkArea;
            window.Left = area.Left + (area.Width - window.ActualWidth) / 2 + offsetX;
            window.Top = area.Top + (area.Height - window.ActualHeight) / 2 + offsetY;
        }

        /// <summary>Shows or hides the minimize and maximize buttons of the window's caption (after SourceInitialized).</summary>
        public static void SetWindowOptions(this Window window, bool showMinimize, bool showMaximize)
        {
            var handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
            {
                return;
            }

            var style = GetWindowLong(handle, GWL_STYLE);
            style = showMinimize ? style | WS_MINIMIZEBOX : style & ~WS_MINIMIZEBOX;
            style = showMaximize ? style | WS_MAXIMIZEBOX : style & ~WS_MAXIMIZEBOX;
            SetWindowLong(handle, GWL_STYLE, style);
        }

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
