/*
 * A ListView whose GetContainerForItemOverride makes WPF wrap every item in an EventListViewItem
 * instead of a plain ListViewItem, so each row container has that subclass's overrides.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.EventViewer.Controls
{
    class EventListView : ListView
    {
        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new EventListViewItem();
        }
    }

    class EventListViewItem : ListViewItem
    {
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
        }
    }
}
