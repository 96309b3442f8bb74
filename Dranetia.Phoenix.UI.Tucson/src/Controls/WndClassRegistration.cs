using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// A class to register a Window Class and get notifications when window messages are sent to that window.
    /// </summary>
    public class WndClassRegistration
    {
        /// <summary>
        /// Choose this color to be all the color key that is used in the UI.
        /// 0xD3D3D3 has been very effective at skipping all the blend modes.
        /// Color of 0x000000, when used by the windows transform, causes a flickering where Windows updates the window, then our
        /// custom wndproc, makes it transparent on teh next wm_paint.
        /// </summary>
        public static Color WindowHostBackgroundColor { get; set; } = ( Color )System.Windows.Application.Current.FindResource( "ColorD3" );
        /// <summary>
        /// RegisterClassW reports this when the class name is already registered. That case counts
        /// as success, so registering again does not throw.
        /// </summary>
        private const int ERROR_CLASS_ALREADY_EXISTS = 1410;

        private readonly string _wndClassName;
        private readonly WindowHost.VxWndProc _wndProcDelegate;

        public WndClassRegistration( string wndClassName, WindowHost.VxWndProc wndProc, Color backgroundColor )
        {
            _wndProcDelegate = wndProc;
            _wndClassName = wndClassName;
            // This overwrites the shared static, so the colour applies to every later
            // registration, not just this one.
            WindowHostBackgroundColor = backgroundColor;
        }

        public WndClassRegistration( string wndClassName, WindowHost.VxWndProc wndProc )
        {
            _wndProcDelegate = wndProc;
            _wndClassName = wndClassName;
        }

        public void Register()
        {
            WNDCLASS wc = new WNDCLASS()
            {
                lpszClassName = _wndClassName,
                lpfnWndProc   = Marshal.GetFunctionPointerForDelegate( _wndProcDelegate ),
                hbrBackground = Win32.CreateSolidBrush( WindowHostBackgroundColor.ToOle() )
            };

            ushort classAtom = Win32.RegisterClassW( ref wc );
            // Read immediately after the call, before another native call can replace the error.
            // An atom of 0 means registration failed.
            int lastError = Marshal.GetLastWin32Error();
            if( classAtom == 0 && lastError != ERROR_CLASS_ALREADY_EXISTS )
            {
                throw new Exception( "Could not register window class" );
            }
        }
    }
}
