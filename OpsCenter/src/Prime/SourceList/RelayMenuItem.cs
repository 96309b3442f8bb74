/*
 * WPF MenuItem that also implements SortableRelayMenuItem, exposing a RelayMenuItemSortCriteria
 * built once from its name, action and id so menu code can order relay items.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Cell.CellContextMenu;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class RelayMenuItem : MenuItem, SortableRelayMenuItem
    {
        public RelayMenuItemSortCriteria SortCriteria { get; private set; }

        public RelayMenuItem(string name, string action, string id)
        {
            SortCriteria = new RelayMenuItemSortCriteria(name, action, id);
        }
    }
}
