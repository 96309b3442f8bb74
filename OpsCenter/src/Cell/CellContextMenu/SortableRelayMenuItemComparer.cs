using System.Collections.Generic;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    /// <summary>
    /// Compares RelayMenuItems by their SortCriteria. This comparer presents first by Name and then by Id.
    /// </summary>
    public class SortableRelayMenuItemComparer : StringNaturalComparer, IComparer<SortableRelayMenuItem>
    {
        /// <summary>
        /// Compares two RelayMenuItems
        /// </summary>
        /// <param name="relayMenuItem1">The first to compare against</param>
        /// <param name="relayMenuItem2">The second to compare against the first</param>
        /// <returns>-1 indicates that relayMenu1 precedes relayMenu2, 0 indicates no preference in sorting,
        /// 1 indicates that relayMenu2 precedes relayMenu1</returns>
        public new int Compare(SortableRelayMenuItem relayMenuItem1, SortableRelayMenuItem relayMenuItem2)
        {
            // Items with different names are ordered by natural string order of Name; items with
            // equal names are ordered by Id. Both items are dereferenced here, so the
            // null-conditional operators below never see null.
            if (relayMenuItem1.SortCriteria.Name != relayMenuItem2.SortCriteria.Name)
            {
                return base.Compare(relayMenuItem1?.SortCriteria.Name, relayMenuItem2?.SortCriteria.Name);
            }
            // This resolves to the inherited natural comparer on the Id values, because the
            // arguments are Ids rather than menu items.
            return Compare(relayMenuItem1?.SortCriteria.Id, relayMenuItem2?.SortCriteria.Id);
        }
    }
}
