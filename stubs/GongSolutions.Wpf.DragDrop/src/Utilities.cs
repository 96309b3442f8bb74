// Stand-in for gong-wpf-dragdrop's GongSolutions.Wpf.DragDrop.Utilities: the visual-tree helpers the drag code uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop.Utilities
{
    public static class ItemsControlExtensions
    {
        /// <summary>The item container of <paramref name="itemsControl"/> that holds this element, or null.</summary>
        public static UIElement GetItemContainer(this DependencyObject element, ItemsControl itemsControl)
        {
            while (element != null && element != itemsControl)
            {
                if (itemsControl != null && itemsControl.ItemContainerGenerator.IndexFromContainer(element) >= 0)
                    return element as UIElement;
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return null;
        }

        /// <summary>The orientation of the panel that lays out the items; vertical when it has none.</summary>
        public static Orientation GetItemsOrientation(this ItemsControl itemsControl)
        {
            if (itemsControl.Items.Count > 0 &&
                itemsControl.ItemContainerGenerator.ContainerFromIndex(0) is DependencyObject first &&
                VisualTreeHelper.GetParent(first) is StackPanel panel)
                return panel.Orientation;
            return itemsControl is TabControl ? Orientation.Horizontal : Orientation.Vertical;
        }
    }
}
