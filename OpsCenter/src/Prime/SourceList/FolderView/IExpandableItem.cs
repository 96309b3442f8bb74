/*
 * Enumerable tree item with an expandable flag and a settable expanded state; with no access
 * modifier it is internal.
 */
using System.Collections;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    interface IExpandableItem : IEnumerable
    {
        bool IsExpanded { get; set; }
        bool IsExpandable { get; }
    }
}
