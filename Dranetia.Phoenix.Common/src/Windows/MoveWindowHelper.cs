using System;
using System.Windows;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// Places a window on the visible desktop: moves and sizes it to saved bounds, and brings back a window whose bounds
    /// lie off every screen (or minimizes it, when asked to).
    /// </summary>
    public class MoveWindowHelper
    {
        public static readonly DependencyProperty IsMoveWindowHelperWindowProperty =
            DependencyProperty.RegisterAttached("IsMoveWindowHelperWindow", typeof(bool), typeof(MoveWindowHelper), new PropertyMetadata(false));

        private readonly Window _window;
        private readonly bool _minimizeIfOffScreen;

        public MoveWindowHelper(Window window, bool minimizeIfOffScreen = true)
        {
            _window = window ?? throw new ArgumentNullException(nameof(window));
            _minimizeIfOffScreen = minimizeIfOffScreen;
            SetIsMoveWindowHelperWindow(window, true);
        }

        public static bool GetIsMoveWindowHelperWindow(DependencyObject window)
        {
            return (bool)window.GetValue(IsMoveWindowHelperWindowProperty);
        }

        public static void SetIsMoveWindowHelperWindow(DependencyObject window, bool value)
        {
            window.SetValue(IsMoveWindowHelperWindowProperty, value);
        }

        /// <summary>
        /// Moves and sizes the window to the given bounds (device-independent units). Bounds that are on no screen
        /// minimize the window or, without that option, move it onto the primary work area.
        /// </summary>
        public void MoveAndResizeWindow(double left, double top, double width, double height)
        {
            _window.WindowStartupLocation = WindowStartupLocation.Manual;
            _window.Width = width;
            _window.Height = height;
            _window.Left = left;
            _window.Top = top;
            if (!IsOnScreen(new Rect(left, top, width, height)))
            {
                if (_minimizeIfOffScreen)
                {
                    _window.WindowState = WindowState.Minimized;
                }
                else
                {
                    EnsureWindowOnWorkspace(true);
                }
            }
            (_window as IMoveWindowHelperCallback)?.MoveWindowHelperCompleted();
        }

        /// <summary>
        /// Moves the window so that it lies inside the desktop; with <paramref name="fitToWorkspace"/> a window that
        /// is larger than the primary work area is also made smaller.
        /// </summary>
        public void EnsureWindowOnWorkspace(bool fitToWorkspace = false)
        {
            if (_window.IsLoaded)
            {
                Place(fitToWorkspace);
            }
            else
            {
                _window.Loaded += (s, e) => Place(fitToWorkspace);
            }
        }

        private void Place(bool fitToWorkspace)
        {
            var workArea = SystemParameters.WorkArea;
            var width = _window.ActualWidth > 0 ? _window.ActualWidth : _window.Width;
            var height = _window.ActualHeight > 0 ? _window.ActualHeight : _window.Height;
            if (fitToWorkspace)
            {
                if (width > workArea.Width)
                {
                    _window.Width = width = workArea.Width;
                }
                if (height > workArea.Height)
                {
                    _window.Height = height = workArea.Height;
                }
            }

            var bounds = new Rect(_window.Left, _window.Top, double.IsNaN(width) ? 0 : width, double.IsNaN(height) ? 0 : height);
            if (double.IsNaN(bounds.Left) || double.IsNaN(bounds.Top) || !IsOnScreen(bounds))
            {
                _window.Left = workArea.Left + Math.Max(0, (workArea.Width - bounds.Width) / 2);
                _window.Top = workArea.Top + Math.Max(0, (workArea.Height - bounds.Height) / 2);
            }
            (_window as IMoveWindowHelperCallback)?.MoveWindowHelperCompleted();
        }

        private static bool IsOnScreen(Rect bounds)
        {
            var desktop = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
                SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
            return desktop.IntersectsWith(bounds);
        }
    }
}
