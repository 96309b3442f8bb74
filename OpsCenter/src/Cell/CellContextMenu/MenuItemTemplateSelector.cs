/*
 * Chooses a WPF DataTemplate for a context-menu entry from the runtime type of its view model.
 * There is one settable template property per entry kind. The container must be a MenuItem or sit
 * inside one; otherwise an exception is thrown before any type is checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    public class MenuItemTemplateSelector : DataTemplateSelector
    {
        #region ContextMenuTemplateSelector
        public DataTemplate SeparatorTemplate { get; set; } 
        public DataTemplate MenuItemTemplate { get; set; } 
        public DataTemplate PresetMenuItemTemplate { get; set; }
        public DataTemplate PixelSearchMenuItemTemplate { get; set; }
        public DataTemplate NoneMenuItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var contextMenuItem = container is MenuItem ? container as MenuItem : container.FindVisualParent<MenuItem>();

            if (contextMenuItem == null)
            {
                throw new Exception("Unknown MenuItem type");
            }

            // Checks run in order and the first match wins. Anything else falls back to
            // MenuItemTemplate, including relay, rotate and overlay items and plain MenuItemModel
            // instances.
            if (item is SeparatorMenuItemModel)
            {
                return SeparatorTemplate;
            }
            if (item is PresetMenuItemModel)
            {
                return PresetMenuItemTemplate;
            }
            if (item is PixelSearchMenuItemModel)
            {
                return PixelSearchMenuItemTemplate;
            }
            if (item is NoneMenuItemModel)
            {
                return NoneMenuItemTemplate;
            }

            return MenuItemTemplate;
        }
        #endregion
    }
}
