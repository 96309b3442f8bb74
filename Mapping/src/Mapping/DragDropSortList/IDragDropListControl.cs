/*
 * Callbacks a drop handler calls before a drop, which may cancel it, and after it.
 */
using GongSolutions.Wpf.DragDrop;

namespace Mapping.DragDropSortList
{
    public interface IDragDropListControl
    {
        void OnBeforeDrop(IDropInfo dropInfo, BeforeDropArgs bda);
        void OnDropOccurred(IDropInfo dropInfo);
    }
}
