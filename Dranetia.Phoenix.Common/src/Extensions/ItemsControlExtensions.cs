using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Questions about the items of an items control (a list, a menu).</summary>
    public static class ItemsControlExtensions
    {
        /// <summary>True when the menu holds an item that is shown (items that are not elements count as shown).</summary>
        public static bool HasVisibleItems(this ItemsControl itemsControl) =>
            itemsControl != null && itemsControl.Items.Cast<object>().Any(item => !(item is UIElement element) || element.Visibility == Visibility.Visible);

        /// <summary>True when the object is an items control and the index is that of its last item.</summary>
        public static bool IsLastItemInItemsControl(this DependencyObject itemsControl, int index) =>
            itemsControl is ItemsControl control && control.Items.Count > 0 && index == control.Items.Count - 1;
    }
}
