using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Shell;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// Base of the product's windows: the close, minimize, maximize and restore commands of its title bar, which of them
    /// the window allows, and a hook for the window's Win32 messages.
    /// </summary>
    public class ThemedWindow : Window
    {
        public static readonly DependencyProperty IsWindowClosableProperty =
            DependencyProperty.Register(nameof(IsWindowClosable), typeof(bool), typeof(ThemedWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty IsWindowMinimizableProperty =
            DependencyProperty.Register(nameof(IsWindowMinimizable), typeof(bool), typeof(ThemedWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty IsWindowMaximizableProperty =
            DependencyProperty.Register(nameof(IsWindowMaximizable), typeof(bool), typeof(ThemedWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty IsWindowRestorableProperty =
            DependencyProperty.Register(nameof(IsWindowRestorable), typeof(bool), typeof(ThemedWindow), new PropertyMetadata(true));

        /// <summary>
        /// The padding of the window's content while it is maximized.
        /// </summary>
        public static readonly DependencyProperty MaximizedWindowMarginProperty =
            DependencyProperty.Register(nameof(MaximizedWindowMargin), typeof(Thickness), typeof(ThemedWindow),
                new PropertyMetadata(new Thickness(), (d, e) => ((ThemedWindow)d).ApplyMaximizedWindowMargin()));

        private Thickness _normalPadding;

        /// <summary>Whether the window orders its owned overlay windows itself (the video layer reads it).</summary>
        public bool IsManualZIndexEnabled { get; set; }

        public ThemedWindow()
        {
            StateChanged += (s, e) => ApplyMaximizedWindowMargin();
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, ExecuteCloseWindowCommand, (s, e) => e.CanExecute = IsWindowClosable));
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, ExecuteMinimizeWindowCommand, (s, e) => e.CanExecute = IsWindowMinimizable));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, ExecuteMaximizeWindowCommand, (s, e) => e.CanExecute = IsWindowMaximizable));
            CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, ExecuteRestoreWindowCommand, (s, e) => e.CanExecute = IsWindowRestorable));
        }

        /// <summary>
        /// Set when the user closes the window (its close button), as opposed to the application closing it.
        /// </summary>
        public bool IsUserControlledClose { get; set; }

        /// <summary>
        /// Set when the application closes the window itself (log-off, shutdown).
        /// </summary>
        public bool IsSystemControlledClose { get; set; }

        public bool IsWindowClosable
        {
            get { return (bool)GetValue(IsWindowClosableProperty); }
            set { SetValue(IsWindowClosableProperty, value); }
        }

        public bool IsWindowMinimizable
        {
            get { return (bool)GetValue(IsWindowMinimizableProperty); }
            set { SetValue(IsWindowMinimizableProperty, value); }
        }

        public bool IsWindowMaximizable
        {
            get { return (bool)GetValue(IsWindowMaximizableProperty); }
            set { SetValue(IsWindowMaximizableProperty, value); }
        }

        public bool IsWindowRestorable
        {
            get { return (bool)GetValue(IsWindowRestorableProperty); }
            set { SetValue(IsWindowRestorableProperty, value); }
        }

        public Thickness MaximizedWindowMargin
        {
            get { return (Thickness)GetValue(MaximizedWindowMarginProperty); }
            set { SetValue(MaximizedWindowMarginProperty, value); }
        }

        private void ApplyMaximizedWindowMargin()
        {
            if (WindowState == WindowState.Maximized)
            {
                if (Padding != MaximizedWindowMargin)
                {
                    _normalPadding = Padding;
                }
                Padding = MaximizedWindowMargin;
            }
            else if (Padding == MaximizedWindowMargin)
            {
                Padding = _normalPadding;
            }
        }

        /// <summary>
        /// Which part of the window's frame a point is on, for a window whose frame is drawn through
        /// <see cref="WindowChrome"/>: the resize borders, the caption or the client area.
        /// </summary>
        public static HT HitTestNca(WindowChrome chrome, Rect windowRect, Point hitPoint)
        {
            var border = chrome?.ResizeBorderThickness ?? new Thickness();
            var captionHeight = chrome?.CaptionHeight ?? 0d;
            if (!windowRect.Contains(hitPoint))
            {
                return HT.NOWHERE;
            }

            int row = 1;
            if (hitPoint.Y < windowRect.Top + border.Top)
            {
                row = 0;
            }
            else if (hitPoint.Y >= windowRect.Bottom - border.Bottom)
            {
                row = 2;
            }

            int column = 1;
            if (hitPoint.X < windowRect.Left + border.Left)
            {
                column = 0;
            }
            else if (hitPoint.X >= windowRect.Right - border.Right)
            {
                column = 2;
            }

            if (row == 1 && column == 1)
            {
                return hitPoint.Y < windowRect.Top + border.Top + captionHeight ? HT.CAPTION : HT.CLIENT;
            }
            var frame = new[,]
            {
                { HT.TOPLEFT, HT.TOP, HT.TOPRIGHT },
                { HT.LEFT, HT.CLIENT, HT.RIGHT },
                { HT.BOTTOMLEFT, HT.BOTTOM, HT.BOTTOMRIGHT }
            };
            return frame[row, column];
        }

        /// <summary>
        /// Answers WM_GETMINMAXINFO so that a maximized borderless window fills the work area of its monitor and does
        /// not cover the task bar.
        /// </summary>
        public static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            var info = (MINMAXINFO)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
            RECT work;
            RECT monitor;
            if (Win32.GetMonitorRects(hwnd, out work, out monitor))
            {
                info.ptMaxPosition.X = work.Left - monitor.Left;
                info.ptMaxPosition.Y = work.Top - monitor.Top;
                info.ptMaxSize.X = work.Width;
                info.ptMaxSize.Y = work.Height;
            }
            System.Runtime.InteropServices.Marshal.StructureToPtr(info, lParam, true);
        }

        public void MaximizeWindow()
        {
            WindowState = WindowState.Maximized;
        }

        protected virtual void ExecuteCloseWindowCommand(object target, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        protected virtual void ExecuteMinimizeWindowCommand(object target, ExecutedRoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        protected virtual void ExecuteMaximizeWindowCommand(object target, ExecutedRoutedEventArgs e)
        {
            MaximizeWindow();
        }

        protected virtual void ExecuteRestoreWindowCommand(object target, ExecutedRoutedEventArgs e)
        {
            WindowState = WindowState.Normal;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            (PresentationSource.FromVisual(this) as HwndSource)?.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            return OnWindowMessage(hwnd, (WindowMessage)msg, wParam, lParam, ref handled);
        }

        /// <summary>
        /// Called for each Win32 message of the window; set <paramref name="handled"/> to stop its default handling.
        /// </summary>
        protected virtual IntPtr OnWindowMessage(IntPtr hwnd, WindowMessage msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            return IntPtr.Zero;
        }

        public void RestoreWindow()
        {
            WindowState = WindowState.Normal;
        }
    }
}
