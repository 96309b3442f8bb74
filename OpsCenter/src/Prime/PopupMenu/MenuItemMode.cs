/*
 * Lists the modes of a popup menu item; None is the default.
 */
namespace Dranetia.Phoenix.UI.Prime.PopupMenu
{
    public enum MenuItemMode
    {
        None,
        Display,
        Edit,
        NewEntity,
        EmptyContent,
    }
}
