/*
 * Hosts a native child window inside WPF through HwndHost. A custom window class is registered
 * once when the type is first used, with a window procedure that runs handlers from a shared
 * message table, reports hit tests as transparent and passes everything else to the default
 * procedure. BuildWindowCore creates the child window of that class and publishes its handle
 * through the WindowHandle dependency property, and DestroyWindowCore destroys it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    ///  Holds a child window that is not a Windows Presentation Foundation window (ie Direct3D video surface)
    /// 
    /// Derived from HwndHost sample code at https://msdn.microsoft.com/en-us/library/ms742522.aspx
    /// </summary>
    public class WindowHost : HwndHost
    {
        public delegate IntPtr VxWndProc( IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam );
        private const int WS_CHILD = 0x40000000;
        private const int WS_VISIBLE = 0x10000000;

        private const string WND_CLASS_NAME = "dranetia_wndclass";
        /// <summary>
        /// Held in a static field so the delegate behind the native function pointer is not garbage
        /// collected while the class can still receive messages.
        /// </summary>
        private static readonly VxWndProc WND_PROC_DELEGATE;
        static WindowHost()
        {
            WND_PROC_DELEGATE = new VxWndProc( CustomWndProc );
            HT_TRANSPARENT = new IntPtr( -1 );
            WindowHandleProperty = DependencyProperty.Register( "WindowHandle", typeof( int ), typeof( WindowHost ), new FrameworkPropertyMetadata( 0 ) );
            MessageActions = new Dictionary<uint, Action<IntPtr, IntPtr, IntPtr>>();

            WndClassRegistration reg = new WndClassRegistration( WND_CLASS_NAME, WND_PROC_DELEGATE );
            reg.Register();
        }
        private static readonly IntPtr HT_TRANSPARENT;

        public static readonly DependencyProperty WindowHandleProperty;

        protected override HandleRef BuildWindowCore( HandleRef hwndParent )
        {
            // Created as a visible child of the WPF parent with the element's Width and Height, at
            // position (0, 0).
            IntPtr hwndHost = Win32.CreateWindowEx(
                0,
                WND_CLASS_NAME,
                string.Empty,
                WS_CHILD | WS_VISIBLE,
                0,
                0,
                ( int )Width,
                ( int )Height,
                hwndParent.Handle,
                IntPtr.Zero,
                IntPtr.Zero,
                0 );

            WindowHandle = ( int )hwndHost;

            return new HandleRef( this, hwndHost );
        }
        public int WindowHandle
        {
            get
            {
                return ( int )GetValue( WindowHandleProperty );
            }

            set
            {
                SetValue( WindowHandleProperty, value );
            }
        }

        /// <summary>
        /// One table shared by every WindowHost and subclass; a message found here goes to its
        /// handler and the procedure returns zero without default processing.
        /// </summary>
        protected static Dictionary<uint, Action<IntPtr, IntPtr, IntPtr>> MessageActions { get; }
        protected static IntPtr CustomWndProc( IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam )
        {
            if( MessageActions.TryGetValue( msg, out Action<IntPtr, IntPtr, IntPtr> action ) )
            {
                action( hwnd, wParam, lParam );
                return IntPtr.Zero;
            }

            switch( msg )
            {
                case 0x84: //WM_NCHITTEST
                    // HTTRANSPARENT makes Windows skip this window for mouse hit testing and send
                    // the input to the window beneath it in the same thread.
                    return HT_TRANSPARENT;
                // The default will forward events to the parent, causing weird behaviors on the UI.
                default:
                    return Win32.DefWindowProc( hwnd, msg, wParam, lParam );
            }
        }

        protected override void DestroyWindowCore( HandleRef hwnd )
        {
            Win32.DestroyWindow( hwnd.Handle );
        }
    }
}
