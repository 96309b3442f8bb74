/*
 * Marks a relay menu item as exposing a criterion for sorting.
 */
namespace Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces
{
    public interface SortableRelayMenuItem
    {
        RelayMenuItemSortCriteria SortCriteria { get; }
    }
}
