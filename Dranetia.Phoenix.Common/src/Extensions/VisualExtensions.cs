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
        /// <summary>The nearest ancestor (visual, else logical parent) that is a T.</summary>
        public static T FindVisualParent<T>(this DependencyObject child) where T : class
        {
            DependencyObject current = child == null ? null : GetParent(child);
            while (current != null)
            {
                if (current is T found)
                {
                    return found;
                }
                current = GetParent(current);
            }
            return null;
        }

        public static T FindParent<T>(this DependencyObject child) where T : class => child.FindVisualParent<T>();

        /// <summary>The nearest ancestor that is a T and matches the predicate, stopping at the first one that stopAt accepts.</summary>
        public static T FindAncestor<T>(this DependencyObject current, Func<DependencyObject, bool> stopAt, Func<T, bool> predicate) where T : class
        {
            for (DependencyObject node = current; node != null; node = GetParent(node))
            {
                if (node is T found && (predicate == null || predicate(found)))
                {
                    return found;
                }
                if (stopAt != null && stopAt(node))
                {
                    break;
                }
            }
            return null;
        }

        /// <summary>Every descendant that is a T, depth first.</summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : class
        {
            if (parent == null)
            {
                yield break;
            }
            foreach (DependencyObject child in parent.GetVisualChildren())
            {
                if (child is T found)
                {
                    yield return found;
                }
                foreach (T descendant in child.FindVisualChildren<T>())
                {
                    yield return descendant;
                }
            }
        }

        public static IEnumerable<DependencyObject> GetVisualChildren(this DependencyObject parent)
        {
            int count = parent is Visual || parent is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(parent) : 0;
            for (int i = 0; i < count; i++)
            {
                yield return VisualTreeHelper.GetChild(parent, i);
            }
        }

        /// <summary>The first descendant that is a T with the given name (any T when the name is empty).</summary>
        public static T FindChild<T>(this DependencyObject parent, string childName) where T : DependencyObject
        {
            foreach (T child in parent.FindVisualChildren<T>())
            {
                if (string.IsNullOrEmpty(childName) || (child as FrameworkElement)?.Name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>Takes the child out of whatever panel, decorator or content control holds it.</summary>
        public static void RemoveChild(this DependencyObject parent, UIElement child)
        {
            switch (parent)
            {
                case Panel panel:
                    panel.Children.Remove(child);
                    break;
                case Decorator decorator when decorator.Child == child:
                    decorator.Child = null;
                    break;
                case ContentPresenter presenter when presenter.Content == child:
                    presenter.Content = null;
                    break;
                case ContentControl control when control.Content == child:
                    control.Content = null;
                    break;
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
        public static void DispatcherFocus(this UIElement element, Dispatcher dispatcher)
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

        private static DependencyObject GetParent(DependencyObject node)
        {
            DependencyObject parent = node is Visual || node is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(node) : null;
            return parent ?? LogicalTreeHelper.GetParent(node) ?? (node as FrameworkContentElement)?.Parent;
        }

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
