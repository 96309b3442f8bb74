using System;
using System.Collections.Generic;
using System.Runtime.Caching;
using System.Windows;
using System.Windows.Interop;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Util.WindowManager;
using System.Windows.Threading;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    /// <summary>
    /// Monitors Windows for Z-Index changes when they are activated, when their state changes and when Closed.
    /// This class is responsible for assigning each Window a z-index value while the application is running.
    /// Z-Index assignment relies on Windwows GetTopWindow and GetNextWindow APIs. 
    /// </summary>
    public class WindowZIndexComponent : IWindowZIndexComponent
    {
        private const int GW_HWNDNEXT = 2;    // Returns a handle to the next window in the Z order. The next window is below the specified window. The system uses the Z order to sort all top-level windows.

        /// <summary>
        /// Placeholder value for a window that has not been activated yet. RefreshZIndexValues
        /// never assigns more than the number of windows with a handle, so 999 sits above every
        /// refreshed value while fewer windows than that are tracked.
        /// </summary>
        private const int NEW_WINDOW_ZINDEX = 999;
        private readonly WindowManagerStateInfo _stateInfo;

        /// <summary>
        /// Holds the shared state rather than its own map, so every component built on the same
        /// state info sees the same window to z-index entries.
        /// </summary>
        public WindowZIndexComponent(WindowManagerStateInfo stateInfo)
        {
            _stateInfo = stateInfo;
        }

        /// <summary>
        /// Adding the same window twice throws, because Dictionary.Add rejects a duplicate key. A
        /// window must therefore be passed in once only.
        /// </summary>
        public void MonitorWindowZIndexChanges(Window window)
        {
            // The main App Window will always have the biggest ZIndex number.
            _stateInfo.Windows.Add(window, NEW_WINDOW_ZINDEX);  //add the Window and assign it a temporary zindex value until it is activated.

            window.Activated += Window_Activated; //call RefessZIndex which uses the native GetTopWindow and GetNextWindow commands.
            window.StateChanged += Window_StateChanged; //call RefessZIndex which uses the native GetTopWindow and GetNextWindow commands.
            window.Closed += Window_Closed; //Unhook the event, remove the current Window key and rediscover ZIndex through Activate events.
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Unhooking Closed here keeps this handler from running again for the same window, and
            // unhooking the other events keeps a closed window from triggering more refreshes.
            if (sender is Window window) //must ensure that event handler is only called ONCE per Window.
            {
                window.Activated -= Window_Activated;
                window.StateChanged -= Window_StateChanged;
                window.Closed -= Window_Closed;

                //clear the temp key/value
                _stateInfo.Windows.Remove(window);
            }
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            RefreshZIndexValues();
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            var window = sender as Window;
            Log.Debug($"{window?.Title}");
            RefreshZIndexValues();
        }

        /// <summary>
        /// Walks the native top-level z-order from top to bottom and numbers the tracked windows
        /// from the count downward. With three tracked windows that have handles, the topmost gets
        /// 3, the next 2 and the lowest 1.
        /// </summary>
        private void RefreshZIndexValues()
        {
            Dictionary<IntPtr, Window> hwd_window = new Dictionary<IntPtr, Window>();
            foreach (var window in _stateInfo.Windows.Keys)
            {
                // A window that has not been shown has no HwndSource yet. It is left out of the
                // walk and keeps whatever value it already has, such as the 999 placeholder.
                var source = PresentationSource.FromVisual(window) as HwndSource;
                if (source != null) hwd_window.Add(source.Handle, window);
            }

            // The count includes the main window, but the main window consumes no number. With
            // three windows where the main one is second from the top, the others get 3 and 2.
            var zindex = hwd_window.Count;
            for (var hwnd = Win32.GetTopWindow(IntPtr.Zero);
                 hwnd != IntPtr.Zero;
                 hwnd = Win32.GetNextWindow(hwnd, GW_HWNDNEXT))
            {
                if (hwd_window.ContainsKey(hwnd))
                {
                    var window = hwd_window[hwnd];
                    // The main window is never renumbered, so it keeps the value it was added
                    // with.
                    if (window != Application.Current.MainWindow) //the AppWindow keeps its assigned value
                        _stateInfo.Windows[window] = zindex--;
                }
            }
        }

        /// <summary>
        /// Returns the number of monitored Windows.
        /// </summary>
        /// <returns></returns>
        public int GetWindowCount()
        {
            return _stateInfo.Windows.Count;
        }
    }
}
