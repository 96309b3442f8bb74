using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Components.CustomTabControl
{
    /// <summary>
    /// A tab control that raises the bubbling <see cref="SelectedTabChangedEvent"/> when its selected tab changes; the
    /// event's source is the view model of the newly selected tab. Windows listen to it as an attached event.
    /// </summary>
    public class CustomTabControl : TabControl, ICustomTabControl
    {
        public static readonly RoutedEvent SelectedTabChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedTabChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomTabControl));

        public event RoutedEventHandler SelectedTabChanged
        {
            add { AddHandler(SelectedTabChangedEvent, value); }
            remove { RemoveHandler(SelectedTabChangedEvent, value); }
        }

        public static void AddSelectedTabChangedHandler(DependencyObject element, RoutedEventHandler handler)
        {
            (element as UIElement)?.AddHandler(SelectedTabChangedEvent, handler);
        }

        public static void RemoveSelectedTabChangedHandler(DependencyObject element, RoutedEventHandler handler)
        {
            (element as UIElement)?.RemoveHandler(SelectedTabChangedEvent, handler);
        }

        public ICustomTabItem HitTestTabItem(Point point)
        {
            var hit = InputHitTest(point) as DependencyObject;
            while (hit != null && !(hit is ICustomTabItem))
            {
                hit = hit is Visual ? VisualTreeHelper.GetParent(hit) : LogicalTreeHelper.GetParent(hit);
            }
            return hit as ICustomTabItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CustomTabItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CustomTabItem;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (ReferenceEquals(e.OriginalSource, this))
            {
                RaiseEvent(new RoutedEventArgs(SelectedTabChangedEvent, SelectedItem ?? this));
            }
        }
    }
}
