using System.Windows;
using System.Windows.Interop;
using WinFormsScreen = System.Windows.Forms.Screen;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// A monitor of the desktop; two wrappers are equal when they wrap the same monitor.
    /// </summary>
    public class ScreenWrapper
    {
        public ScreenWrapper(WinFormsScreen screen)
        {
            Screen = screen;
        }

        public WinFormsScreen Screen { get; }

        public override bool Equals(object obj)
        {
            return obj is ScreenWrapper other && Screen?.DeviceName == other.Screen?.DeviceName;
        }

        public override int GetHashCode()
        {
            return Screen?.DeviceName?.GetHashCode() ?? 0;
        }
    }

    public static class ScreenWrapperExtensions
    {
        /// <summary>
        /// The monitor that holds most of the window.
        /// </summary>
        public static ScreenWrapper GetScreenWrapper(this Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            return new ScreenWrapper(handle != System.IntPtr.Zero ? WinFormsScreen.FromHandle(handle) : WinFormsScreen.PrimaryScreen);
        }
    }
}
