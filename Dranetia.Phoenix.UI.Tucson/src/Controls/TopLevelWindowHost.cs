/*
 * Pairs a Grid with its own separate top-level WPF window. The window is shown when the grid loads
 * and hidden when it unloads. Once the window has loaded, its native handle is published through
 * the WindowHandle dependency property for bindings. Dispose closes the window, and a closed
 * window can't be shown again, so the grid must not load again after Dispose.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// Creates a top level window for the purposes of displaying video streams
    /// as a Grid item
    /// </summary>
    public class TopLevelWindowHost : Grid, IDisposable
    {
        private readonly Window _window;

        public TopLevelWindowHost()
        {
            _window = new Window {Title = "Test Top Level Window."};
            _window.Loaded += _window_Loaded;

            Loaded += WindowHost_Loaded;
            Unloaded += WindowHost_Unloaded;
        }

        private void WindowHost_Unloaded(object sender, RoutedEventArgs e)
        {
            _window.Hide();
        }

        private void WindowHost_Loaded(object sender, RoutedEventArgs e)
        {
            _window.Show();
        }

        private void _window_Loaded(object sender, RoutedEventArgs e)
        {
            var windowHandle = new WindowInteropHelper(_window).Handle;
            // The handle is set only here, after the window's Loaded, when WindowInteropHelper can
            // return a real handle; until then the property keeps its default of 0.
            WindowHandle = windowHandle.ToInt32();
        }

        public static readonly DependencyProperty WindowHandleProperty =
            DependencyProperty.Register(nameof(WindowHandle), typeof(int), typeof(TopLevelWindowHost),
                                        new FrameworkPropertyMetadata(0));

        public int WindowHandle
        {
            get => (int) GetValue(WindowHandleProperty);
            set => SetValue(WindowHandleProperty, value);
        }

        public void Dispose()
        {
            _window.Close();
        }
    }
}
