using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dranetia.Phoenix.Common.Components.Buttons
{
    /// <summary>
    /// A toggle button that opens its context menu below itself and stays checked while the menu is open.
    /// </summary>
    public class ImageDropDownButton : ToggleButton
    {
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            if (ContextMenu == null)
            {
                return;
            }
            ContextMenu.PlacementTarget = this;
            ContextMenu.Placement = PlacementMode.Bottom;
            ContextMenu.Closed -= ContextMenuClosed;
            ContextMenu.Closed += ContextMenuClosed;
            ContextMenu.IsOpen = true;
        }

        private void ContextMenuClosed(object sender, RoutedEventArgs e)
        {
            IsChecked = false;
        }
    }
}
