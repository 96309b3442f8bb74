using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Plain stand-in for the video underlay process: the window under a tab window, which video is drawn into while the tab
    /// window's own content lies over it. Here the underlay is a plain borderless window of this
    /// process that follows its owner's bounds; its handle is handed on once it is shown.
    /// </summary>
    public class UnderlayWindowProxy : IDisposable
    {
        private readonly Window _owner;
        private readonly Color _background;
        private readonly TaskCompletionSource<IntPtr> _started = new TaskCompletionSource<IntPtr>();
        private Window _underlay;

        public UnderlayWindowProxy(Window owner) : this(owner, Colors.Black)
        {
        }

        public UnderlayWindowProxy(Window owner, Color background)
        {
            _owner = owner;
            _background = background;
            if (_owner.IsLoaded)
            {
                Open();
            }
            else
            {
                _owner.Loaded += OwnerLoaded;
            }
        }

        /// <summary>Zero until the underlay window is shown.</summary>
        public IntPtr UnderlayWindowHandle { get; private set; }

        /// <summary>Completes with <see cref="UnderlayWindowHandle"/> once the underlay window is shown.</summary>
        public Task<IntPtr> UnderlayProcssStarted => _started.Task;

        private void OwnerLoaded(object sender, RoutedEventArgs e)
        {
            _owner.Loaded -= OwnerLoaded;
            Open();
        }

        private void Open()
        {
            if (_underlay != null)
            {
                return;
            }

            _underlay = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                ShowActivated = false,
                Background = new SolidColorBrush(_background),
            };
            Follow();
            _underlay.Show();
            _owner.LocationChanged += OwnerBoundsChanged;
            _owner.SizeChanged += OwnerBoundsChanged;
            _owner.StateChanged += OwnerBoundsChanged;
            _owner.Activated += OwnerBoundsChanged;
            UnderlayWindowHandle = new WindowInteropHelper(_underlay).Handle;
            _started.TrySetResult(UnderlayWindowHandle);
        }

        private void OwnerBoundsChanged(object sender, EventArgs e) => Follow();

        /// <summary>Keeps the underlay on the owner's bounds and just behind it.</summary>
        private void Follow()
        {
            if (_underlay == null)
            {
                return;
            }

            _underlay.WindowState = _owner.WindowState == WindowState.Minimized ? WindowState.Minimized : WindowState.Normal;
            var topLeft = _owner.WindowState == WindowState.Maximized ? new Point(0, 0) : new Point(_owner.Left, _owner.Top);
            _underlay.Left = topLeft.X;
            _underlay.Top = topLeft.Y;
            _underlay.Width = _owner.ActualWidth;
            _underlay.Height = _owner.ActualHeight;
            var ownerHandle = new WindowInteropHelper(_owner).Handle;
            var underlayHandle = new WindowInteropHelper(_underlay).Handle;
            if (ownerHandle != IntPtr.Zero && underlayHandle != IntPtr.Zero)
            {
                SetWindowPos(underlayHandle, ownerHandle, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
            }
        }

        public void Dispose()
        {
            _owner.Loaded -= OwnerLoaded;
            _owner.LocationChanged -= OwnerBoundsChanged;
            _owner.SizeChanged -= OwnerBoundsChanged;
            _owner.StateChanged -= OwnerBoundsChanged;
            _owner.Activated -= OwnerBoundsChanged;
            _underlay?.Close();
            _underlay = null;
            UnderlayWindowHandle = IntPtr.Zero;
            _started.TrySetCanceled();
        }

        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOACTIVATE = 0x0010;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
    }
}
