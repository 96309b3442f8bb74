using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    /// <summary>
    /// Helpers of the client's drag and drop: where the mouse is, which presses may start a drag, the drag sources,
    /// and the item (drag context) that a drag from an element carries.
    /// </summary>
    public static class DragHelper
    {
        public static readonly DependencyProperty DragContextProperty = DependencyProperty.RegisterAttached(
            "DragContext", typeof(object), typeof(DragHelper), new PropertyMetadata(null));

        public static object GetDragContext(this DependencyObject element) => element.GetValue(DragContextProperty);

        /// <summary>Sets the item that a drag started from the element carries.</summary>
        public static void SetDragContext(this DependencyObject element, object context) => element.SetValue(DragContextProperty, context);

        /// <summary>
        /// Lets the user drag from the element: once the mouse has moved the system's drag distance with the left button
        /// down, the element's drag source (its view model) is asked whether it can start, for the object dragged and its
        /// format, and is told how the drag ended.
        /// </summary>
        public static void AttachDragSource(FrameworkElement element, Func<IDragSource> dragSourceProvider)
        {
            Point? start = null;
            element.PreviewMouseLeftButtonDown += (s, e) => start = e.GetPosition(element);
            element.PreviewMouseLeftButtonUp += (s, e) => start = null;
            element.PreviewMouseMove += (s, e) =>
            {
                if (start == null || e.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }

                var delta = e.GetPosition(element) - start.Value;
                if (Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }

                start = null;
                var dragSource = dragSourceProvider();
                if (dragSource == null || !dragSource.CanStartDrag(element))
                {
                    return;
                }

                var dragObject = new DataObject(dragSource.GetDragObjectType(), dragSource.GetDragObject(element));
                var result = System.Windows.DragDrop.DoDragDrop(element, dragObject, DragDropEffects.Copy | DragDropEffects.Move);
                dragSource.DragCompleted(result, dragObject, Rect.Empty);
            };
        }

        /// <summary>Makes the element a drag source (or no longer one).</summary>
        public static void SetIsDragSource(UIElement element, bool value) => GongSolutions.Wpf.DragDrop.DragDrop.SetIsDragSource(element, value);

        /// <summary>Whether the mouse is over the element's bounds.</summary>
        public static bool IsMouseInBounds(FrameworkElement element)
        {
            if (element == null)
            {
                return false;
            }

            var position = Mouse.GetPosition(element);
            return position.X >= 0 && position.Y >= 0 && position.X <= element.ActualWidth && position.Y <= element.ActualHeight;
        }

        /// <summary>A press on a scroll bar, button or text box works that control and starts no drag.</summary>
        public static bool IsValidOriginalSource(object originalSource)
        {
            for (var element = originalSource as DependencyObject; element != null; element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element))
            {
                if (element is ScrollBar || element is ButtonBase || element is TextBoxBase)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
