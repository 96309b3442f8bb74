using System.Windows;

namespace Dranetia.Phoenix.Common.Components.CustomTabControl
{
    /// <summary>
    /// A tab control whose views learn when the selected tab changes, and which finds the tab under a point (for
    /// dragging tabs).
    /// </summary>
    public interface ICustomTabControl : IInputElement
    {
        int SelectedIndex { get; }

        event RoutedEventHandler SelectedTabChanged;

        /// <summary>
        /// The tab under the point (relative to the control), or null.
        /// </summary>
        ICustomTabItem HitTestTabItem(Point point);

        /// <summary>The point (relative to the control) relative to another element.</summary>
        Point TranslatePoint(Point point, UIElement relativeTo);
    }
}
