using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// The user32, gdi32 and dwmapi calls that the client's windows, window hosts and settings make, with small helpers
    /// over them.
    /// </summary>
    public static class Win32
    {
        public const int GWL_EXSTYLE = -20;
        public const long WS_EX_TRANSPARENT = 0x00000020;

        private static readonly IntPtr HWND_TOP = IntPtr.Zero;
        private static readonly IntPtr HWND_BOTTOM = new IntPtr(1);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SystemParametersInfo(SPI uiAction, uint uiParam, ref bool pvParam, SPIF fWinIni);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SystemParametersInfo(SPI uiAction, uint uiParam, bool pvParam, SPIF fWinIni);

        /// <summary>
        /// Reads a flag; the same call as the <c>ref</c> form, for callers that pass an <c>out</c> variable.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SystemParametersInfo(SPI uiAction, int uiParam, out bool pvParam, SPIF fWinIni);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SystemParametersInfo(SPI uiAction, uint uiParam, ref ANIMATIONINFO pvParam, SPIF fWinIni);

        [DllImport("kernel32.dll")]
        public static extern uint GetLastError();

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [DllImport("user32.dll")]
        public static extern IntPtr GetTopWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetWindow")]
        public static extern IntPtr GetNextWindow(IntPtr hWnd, uint wCmd);

        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(int vKey);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, ShowWindowOptions nCmdShow);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SetWindowPosFlags uFlags);

        [DllImport("user32.dll", EntryPoint = "GetWindowPlacement", SetLastError = true)]
        private static extern bool GetWindowPlacementNative(IntPtr hWnd, [In, Out] WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRectNative(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
        private static extern bool GetCursorPos(out POINT lpPoint);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong32(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong32(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern ushort RegisterClassW([In] ref WNDCLASS lpWndClass);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, int dwStyle,
            int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, int lpParam);

        [DllImport("user32.dll")]
        public static extern IntPtr DefWindowProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool DestroyWindow(IntPtr hWnd);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateSolidBrush(uint crColor);

        [DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled")]
        private static extern int DwmIsCompositionEnabled(out bool enabled);

        [DllImport("dwmapi.dll", EntryPoint = "DwmEnableComposition")]
        private static extern int DwmEnableCompositionNative(uint uCompositionAction);

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        [StructLayout(LayoutKind.Sequential)]
        private struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
        }

        /// <summary>
        /// The work area and the bounds of the monitor that holds most of the window, in device pixels.
        /// </summary>
        internal static bool GetMonitorRects(IntPtr hwnd, out RECT workArea, out RECT monitorArea)
        {
            const uint MONITOR_DEFAULTTONEAREST = 2;
            var info = new MONITORINFO { cbSize = Marshal.SizeOf(typeof(MONITORINFO)) };
            var monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
            var found = monitor != IntPtr.Zero && GetMonitorInfo(monitor, ref info);
            workArea = info.rcWork;
            monitorArea = info.rcMonitor;
            return found;
        }

        public static bool IsDwmCompositionEnabled
        {
            get
            {
                bool enabled;
                return DwmIsCompositionEnabled(out enabled) == 0 && enabled;
            }
        }

        public static void DwmEnableComposition(bool enable)
        {
            DwmEnableCompositionNative(enable ? 1u : 0u);
        }

        public static WINDOWPLACEMENT GetWindowPlacement(IntPtr hWnd)
        {
            var placement = new WINDOWPLACEMENT();
            return GetWindowPlacementNative(hWnd, placement) ? placement : null;
        }

        public static RECT GetWindowRect(IntPtr hWnd)
        {
            RECT rect;
            GetWindowRectNative(hWnd, out rect);
            return rect;
        }

        /// <summary>
        /// The cursor's position on the screen, in device pixels.
        /// </summary>
        public static Point GetCursorPosition()
        {
            POINT point;
            GetCursorPos(out point);
            return new Point(point.X, point.Y);
        }

        public static IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex)
        {
            return IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, nIndex) : new IntPtr(GetWindowLong32(hWnd, nIndex));
        }

        public static IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, nIndex, dwNewLong) : new IntPtr(SetWindowLong32(hWnd, nIndex, dwNewLong.ToInt32()));
        }

        /// <summary>
        /// The x coordinate packed in the low word of a mouse message's lParam (signed, for multi-monitor set-ups).
        /// </summary>
        public static int GetXFromLParam(IntPtr lParam)
        {
            return unchecked((short)(long)lParam);
        }

        public static int GetYFromLParam(IntPtr lParam)
        {
            return unchecked((short)((long)lParam >> 16));
        }

        /// <summary>
        /// Makes <paramref name="ownerHandle"/> the owner of the window, which then stays above it.
        /// </summary>
        public static void SetWindowOwner(IntPtr windowHandle, IntPtr ownerHandle)
        {
            const int GWL_HWNDPARENT = -8;
            SetWindowLongPtr(windowHandle, GWL_HWNDPARENT, ownerHandle);
        }

        public static bool IsForegroundWindow(Window window)
        {
            if (window == null)
            {
                return false;
            }
            var handle = new WindowInteropHelper(window).Handle;
            return handle != IntPtr.Zero && handle == GetForegroundWindow();
        }

        /// <summary>
        /// True when the foreground window belongs to this process.
        /// </summary>
        public static bool ForegroundWindowIsCurrentApplication()
        {
            var foreground = GetForegroundWindow();
            if (foreground == IntPtr.Zero)
            {
                return false;
            }
            uint processId;
            GetWindowThreadProcessId(foreground, out processId);
            return processId == (uint)Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// Shows the window and places it directly above <paramref name="parent"/> in the Z order, without moving,
        /// sizing or activating it.
        /// </summary>
        public static bool ShowWindowBySetWindowPos(Window window, Window parent)
        {
            var handle = new WindowInteropHelper(window).Handle;
            var parentHandle = parent != null ? new WindowInteropHelper(parent).Handle : IntPtr.Zero;
            if (handle == IntPtr.Zero)
            {
                return false;
            }
            // Inserting the parent after the window puts the window just above the parent.
            var shown = SetWindowPos(handle, HWND_TOP, 0, 0, 0, 0,
                SetWindowPosFlags.SWP_NOMOVE | SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_SHOWWINDOW);
            if (shown && parentHandle != IntPtr.Zero)
            {
                shown = SetWindowPos(parentHandle, handle, 0, 0, 0, 0,
                    SetWindowPosFlags.SWP_NOMOVE | SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOACTIVATE);
            }
            return shown;
        }

        /// <summary>
        /// Hides the window without activating another one.
        /// </summary>
        public static bool HideWindowBySetWindowPos(Window window, Window parent)
        {
            var handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
            {
                return false;
            }
            return SetWindowPos(handle, HWND_BOTTOM, 0, 0, 0, 0,
                SetWindowPosFlags.SWP_NOMOVE | SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_HIDEWINDOW);
        }
    }
}
