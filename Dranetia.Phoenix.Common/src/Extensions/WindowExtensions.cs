using System;
using System.Configuration;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>
    /// Keeps a window's place and size in an application setting between runs; where a window stands, whether it is in
    /// front, the front window's title, and software rendering for one window.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// Restores the window from the string setting <paramref name="settingKey"/> ("left,top,width,height,state")
        /// when it opens, and writes its place back there when it closes.
        /// </summary>
        public static void EnabledSaveRestorePositionHelper(this Window window, string settingKey, ApplicationSettingsBase settings)
        {
            var helper = new WindowSaveRestorePositionHelper(window, settingKey, settings);
            window.SourceInitialized += (s, e) => helper.OnWindowShown();
        }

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
        public static void ForceSoftwareRenderingForWindow(this Window window)
        {
            if (PresentationSource.FromVisual(window) is HwndSource source)
            {
                source.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
            }
        }

        /// <summary>The screen that holds the window (the one with most of it).</summary>
        public static System.Windows.Forms.Screen GetScreen(this Window window) =>
            System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle);

        /// <summary>Whether a window asked to show maximized did not become so (checked once layout has run).</summary>
        public static bool HasMaximizeFailed(this Window window) => window.IsVisible && window.WindowState != WindowState.Maximized;
    }
}
