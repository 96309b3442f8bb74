/*
 * Each override only forwards to DefaultDragHandler, so starting, cancelling and finishing a drag
 * behave exactly as the library's default does.
 */
using GongSolutions.Wpf.DragDrop;

namespace Mapping.DragDropSortList
{
    public class ListControlDragHandler : DefaultDragHandler
    {
        public override void StartDrag(IDragInfo dragInfo)
        {
            base.StartDrag(dragInfo);
        }

        public override void DragCancelled()
        {
            base.DragCancelled();
        }

        public override void Dropped(IDropInfo dropInfo)
        {
            base.Dropped(dropInfo);
        }
    }
}
