using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Walks the WPF visual tree up and down.</summary>
    public static class VisualExtensions
    {
        public static IEnumerable<DependencyObject> GetVisualChildren(this DependencyObject parent)
        {
            int count = parent is Visual || parent is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(parent) : 0;
            for (int i = 0; i < count; i++)
            {
                yield return VisualTreeHelper.GetChild(parent, i);
            }
        }

        /// <summary>Puts the child into the panel, decorator or content control.</summary>
        public static void AddChild(this FrameworkElement parent, UIElement child)
        {
            switch (parent)
            {
                case Panel panel:
                    panel.Children.Add(child);
                    break;
                case Decorator decorator:
                    decorator.Child = child;
                    break;
                case ContentControl control:
                    control.Content = child;
                    break;
            }
        }

        /// <summary>Focuses the element once the dispatcher has laid it out.</summary>
        public static void DispatcherFocus(this UIElement element, Dispatcher dispatcher = null)
        {
            (dispatcher ?? element.Dispatcher).BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                element.Focus();
                Keyboard.Focus(element);
            }));
        }

        /// <summary>Whether the mouse is over the element, by screen coordinates (works while another element has capture).</summary>
        public static bool IsMouseOver_PointToScreenMethod(this FrameworkElement element)
        {
            if (element == null || !element.IsVisible || PresentationSource.FromVisual(element) == null)
            {
                return false;
            }
            Point topLeft = element.PointToScreen(new Point(0, 0));
            Point bottomRight = element.PointToScreen(new Point(element.ActualWidth, element.ActualHeight));
            var mouse = System.Windows.Forms.Control.MousePosition;
            return new Rect(topLeft, bottomRight).Contains(new Point(mouse.X, mouse.Y));
        }

        public static IntPtr Hwnd(this Window window) => window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle;

        /// <summary>Clears the data context of the element's descendants, so that closed views hold no view models.</summary>
        public static void CleanupChildren(this DependencyObject element)
        {
            for (var i = 0; element is Visual && i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                CleanupChildren(child);
                (child as FrameworkElement)?.ClearValue(FrameworkElement.DataContextProperty);
            }
        }
    }
}
