namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// Win32 window message numbers that the windows handle.
    /// </summary>
    public enum WindowMessage
    {
        WM_GETMINMAXINFO = 0x0024,
        WM_WINDOWPOSCHANGING = 0x0046,
        WM_WINDOWPOSCHANGED = 0x0047,
        WM_NCHITTEST = 0x0084,
        WM_NCLBUTTONDOWN = 0x00A1,
        WM_NCLBUTTONDBLCLK = 0x00A3,
        WM_SYSCOMMAND = 0x0112,
        WM_SIZING = 0x0214,
        WM_MOVING = 0x0216,
        WM_ENTERSIZEMOVE = 0x0231,
        WM_EXITSIZEMOVE = 0x0232,
        WM_DPICHANGED = 0x02E0,
        MNSIZE = 0x0005,
        MNMOVE = 0x0003,
        MNWINDOWPOSCHANGED = 0x0047,
        MNNCHITTEST = 0x0084
    }
}
