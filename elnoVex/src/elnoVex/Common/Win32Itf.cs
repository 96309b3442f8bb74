// C# interface to the Win32 stuff that we need.

using System;
using System.Runtime.InteropServices;

namespace elnoVex.Common
{
  /// <summary>
  /// Holds Win32 constant values and user32 and Kernel32 P/Invoke signatures as static members,
  /// with no wrapping logic. Each caller passes raw handles and reads raw results.
  /// </summary>
  public class Win32Itf
  {

    /// <summary>
    /// These pseudo-handles go in the hWndInsertAfter argument of SetWindowPos. HWND_TOPMOST (-1)
    /// makes the window topmost, and HWND_NOTOPMOST (-2) removes that status.
    /// </summary>
    public static IntPtr HWND_TOP = new IntPtr(0);
    public static IntPtr HWND_BOTTOM = new IntPtr(1);
    public static IntPtr HWND_TOPMOST = new IntPtr(-1);
    public static IntPtr HWND_NOTOPMOST = new IntPtr(-2);

    /// <summary>
    /// SWP_ flags are ORed into the wFlags argument of SetWindowPos. For example, SWP_NOMOVE |
    /// SWP_NOSIZE gives 0x2 | 0x1 = 0x3, which keeps position and size so that only the z-order or
    /// the show state changes; the short values widen to int.
    /// </summary>
    public const short SWP_NOMOVE = 0X2;
    public const short SWP_NOSIZE = 1;
    public const short SWP_NOZORDER = 0X4;
    public const short SWP_ASYNCWINDOWPOS = 16384;

    public const int SWP_SHOWWINDOW = 0x0040;
    public const int SWP_HIDEWINDOW = 0x0080;


    public const int SW_FORCEMINIMIZE = 11;
    public const int SW_HIDE = 0;
    public const int SW_MAXIMIZE = 3;
    public const int SW_MINIMIZE = 6;
    public const int SW_RESTORE = 9;
    public const int SW_SHOW = 5;
    public const int SW_SHOWDEFAULT = 10;
    public const int SW_SHOWMAXIMIZED = 3;
    public const int SW_SHOWMINIMIZED = 2;
    public const int SW_SHOWMINNOACTIVE = 7;
    public const int SW_SHOWNA = 8;
    public const int SW_SHOWNOACTIVATE = 4;
    public const int SW_SHOWNORMAL = 1;

    public const int GW_CHILD = 5;
    public const int GW_ENABLEDPOPUP = 6;
    public const int GW_HWNDFIRST = 0;
    public const int GW_HWNDLAST = 1;
    public const int GW_HWNDNEXT = 2;
    public const int GW_HWNDPREV = 3;
    public const int GW_OWNER = 4;

    // Assorted window styles.

    public const int GWL_STYLE = (-16);
    /// <summary>
    /// GWL_STYLE and GWL_EXSTYLE are the nIndex values for GetWindowLong and SetWindowLong that
    /// read or write the style and the extended style, where the WS_ and WS_EX_ bits below live.
    /// </summary>
    public const int GWL_EXSTYLE = (-20);

    /// <summary>
    /// Message numbers from WM_USER upward are free for a window class's own messages. WM_CPUSER is
    /// 0x0400 + 0x64.
    /// </summary>
    public const uint WM_USER = 0x0400;   // WM_USER
    public const uint WM_CPUSER = 0x0464; // WM_USER + 100
    public const uint WM_COPYDATA = 0x004A;

    public const uint WM_MOVE = 0x0003;
    public const uint WM_PAINT = 0x000F;
    public const uint WM_ERASEBKGND = 0x0014;
    public const uint WM_SHOWWINDOW = 0x0018;

    /// <summary>
    /// WM_KEYFIRST to WM_KEYLAST is an inclusive range: WM_SYSKEYUP (0x0105) lies in
    /// 0x0100..0x0109, so msg &gt;= WM_KEYFIRST &amp;&amp; msg &lt;= WM_KEYLAST treats it as
    /// keyboard input. The mouse pair below works the same way.
    /// </summary>
    public const uint WM_KEYFIRST = 0x0100;
    public const uint WM_KEYLAST = 0x0109;

    public const uint WM_MOUSEFIRST = 0x0200;
    public const uint WM_MOUSELAST = 0x020D;

    // These are for actual keyboard messages.
    public const uint WM_KEYDOWN = 0x0100;
    public const uint WM_KEYUP = 0x0101;
    public const uint WM_CHAR = 0x0102;
    public const uint WM_DEADCHAR = 0x0103;
    public const uint WM_SYSKEYDOWN = 0x0104;
    public const uint WM_SYSKEYUP = 0x0105;
    public const uint WM_SYSCHAR = 0x0106;
    public const uint WM_SYSDEADCHAR = 0x0107;

    public const uint WM_MOUSEMOVE = 0x0200;
    public const uint WM_LBUTTONDOWN = 0x0201;
    public const uint WM_LBUTTONUP = 0x0202;
    public const uint WM_LBUTTONDBLCLK = 0x0203;
    public const uint WM_RBUTTONDOWN = 0x0204;
    public const uint WM_RBUTTONUP = 0x0205;
    public const uint WM_RBUTTONDBLCLK = 0x0206;
    public const uint WM_MBUTTONDOWN = 0x0207;
    public const uint WM_MBUTTONUP = 0x0208;
    public const uint WM_MBUTTONDBLCLK = 0x0209;

    /// <summary>
    /// WS_POPUP is 0x80000000, which is above int.MaxValue, so writing it through SetWindowLong's
    /// int parameter needs an unchecked cast. WS_CHILD and WS_POPUP cannot be used together in one
    /// style.
    /// </summary>
    public const uint WS_CHILD = 0x40000000;
    public const uint WS_POPUP = 0x80000000;

    public const uint WS_OVERLAPPED = 0x00000000;

    /// <summary>
    /// These are extended style bits, read and written with GWL_EXSTYLE. For example,
    /// GetWindowLong(h, GWL_EXSTYLE) | (int)WS_EX_TOOLWINDOW adds 0x80 and keeps the other bits.
    /// </summary>
    public const uint WS_EX_LAYERED = 0x00080000;
    public const uint WS_EX_TOOLWINDOW = 0x00000080;

    /// <summary>
    /// SetLastError = true makes the runtime save the Win32 error right after the call. When the
    /// result is false, read it through Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool SetWindowPos(
      IntPtr hWnd,
      IntPtr hWndInsertAfter,
      int x,
      int Y,
      int cx,
      int cy,
      int wFlags);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr GetTopWindow(IntPtr hWnd);

    #region Structures

    /// <summary>
    /// This is the payload for WM_COPYDATA: dwData is a value the caller chooses, and cbData is the
    /// byte count at lpData. Without an attribute, a C# struct is already laid out in declaration
    /// order.
    /// </summary>
    public struct COPYDATASTRUCT
    {
      public IntPtr dwData;
      public uint cbData;
      public IntPtr lpData;
    }

    /// <summary>
    /// Right and Bottom are exclusive edges: Left 10 and Right 110 give a width of Right - Left =
    /// 100. The rectangle from GetClientRect has Left and Top of 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
      public int Left;
      public int Top;
      public int Right;
      public int Bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
      public Int32 X;
      public Int32 Y;
    }

    /// <summary>
    /// GetWindowInfo needs cbSize set to the struct's size before the call, for example
    /// (uint)Marshal.SizeOf(typeof(WINDOWINFO)), and the struct is then passed by ref.
    /// </summary>
    public struct WINDOWINFO
    {
      public uint cbSize;
      public RECT rcWindow;
      public RECT rcClient;
      public uint dwStyle;
      public uint dwExStyle;
      public uint dwWindowStatus;
      public uint cxWindowBorders;
      public uint cyWindowBorders;
      public ushort atomWindowType;
      public ushort wCreatorVersion;
    }


    #endregion
    #region Prototypes

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr SetParent(IntPtr childhWnd, IntPtr parenthWnd);

    [DllImport("Kernel32.dll", SetLastError = true)]
    public static extern void SetLastError(uint err);

    [DllImport("Kernel32.dll", SetLastError = true)]
    public static extern uint GetLastError();

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool BringWindowToTop(IntPtr hWnd);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool IsWindowVisible(IntPtr hWnd);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool GetWindowInfo(IntPtr hWnd, ref WINDOWINFO pwi);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr GetParent(IntPtr hWnd);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool IsWindow(IntPtr hWnd);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr WindowFromPoint(POINT Point);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr WindowFromPhysicalPoint(POINT Point);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr ChildWindowFromPoint(IntPtr hWnd, POINT Point);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool IsChild(IntPtr child, IntPtr parent);

    /// <summary>
    /// Binds to PostMessageA, which queues the message and returns at once without waiting for it
    /// to be handled. A true result only means the message was queued.
    /// </summary>
    [DllImport("User32.Dll", EntryPoint = "PostMessageA", SetLastError = true)]
    public static extern bool PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

    /// <summary>
    /// EnumWindows calls this once per top-level window, synchronously, before it returns.
    /// Returning false stops the walk early.
    /// </summary>
    public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool EnumWindows(EnumWindowsProc callback, IntPtr extraData);

    public delegate bool EnumChildWindowsProc(IntPtr hWnd, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool EnumChildWindows(IntPtr hWnd, EnumChildWindowsProc callback,
      IntPtr extraData);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern IntPtr SetFocus(IntPtr hWnd);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern IntPtr GetFocus();

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern IntPtr SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern IntPtr GetForegroundWindow();

    /// <summary>
    /// SetWindowLong returns the previous value, and 0 is also a valid old value, so failure shows
    /// only through the saved last error. GetWindowLong pairs with it for a read-modify-write of
    /// GWL_STYLE.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

    /// <summary>
    /// Both calls convert the POINT in place through ref, between screen coordinates and hWnd's
    /// client coordinates. A client point (0,0) maps to the screen position of the client area's
    /// top-left corner.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool ScreenToClient(IntPtr hWnd, ref POINT pt);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool ClientToScreen(IntPtr hwnd, ref POINT pt);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool MoveWindow(IntPtr hwnd, int ulx, int uly, int w,
      int h, bool repaint);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool InvalidateRect(IntPtr hWnd, IntPtr lpRect, bool bErase);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    #endregion
  }
}
