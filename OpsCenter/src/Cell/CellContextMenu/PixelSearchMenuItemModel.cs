/*
 * A distinct menu item type, so the template selector can give pixel-search entries their own
 * template. Both constructors pass straight to MenuItemModel; the second builds a header-less,
 * initially hidden, command-less entry.
 */
using System;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    public class PixelSearchMenuItemModel : MenuItemModel
    {
        public PixelSearchMenuItemModel(string header, bool isVisible, MenuItemGroup menuItemGroup,
            ICommand command, Func<bool> getIsVisible) : base(header, isVisible, menuItemGroup, command, false,
            getIsVisible)
        {
        }

        public PixelSearchMenuItemModel(MenuItemGroup menuItemGroup, Func<bool> getIsVisible) : base(menuItemGroup, getIsVisible)
        {
        }
    }
}
