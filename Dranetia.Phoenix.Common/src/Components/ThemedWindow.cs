using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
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

        public ThemedWindow()
        {
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, ExecuteCloseWindowCommand, (s, e) => e.CanExecute = IsWindowClosable));
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, ExecuteMinimizeWindowCommand, (s, e) => e.CanExecute = IsWindowMinimizable));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, ExecuteMaximizeWindowCommand, (s, e) => e.CanExecute = IsWindowMaximizable));
            CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, ExecuteRestoreWindowCommand, (s, e) => e.CanExecute = IsWindowRestorable));
        }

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
    }
}
