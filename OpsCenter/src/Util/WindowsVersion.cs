using System;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>The version of Windows the client runs on, read from the operating system.</summary>
    public class WindowsVersion : IWindowsVersion
    {
        private static readonly Version Windows8 = new Version(6, 2);

        public static bool IsOSWindows8OrNewer =>
            Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= Windows8;

        public bool IsOSWindows8Plus => IsOSWindows8OrNewer;
    }
}
