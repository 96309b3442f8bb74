/*
 * Drag handler for list controls. Its start, cancel and drop overrides each pass straight through
 * to the library's default drag handler.
 */
using GongSolutions.Wpf.DragDrop;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
   public class ListControlDragHandler : GongSolutions.Wpf.DragDrop.DefaultDragHandler
   {
      public override void StartDrag( IDragInfo dragInfo )
      {
         base.StartDrag( dragInfo );
      }

      public override void DragCancelled()
      {
         base.DragCancelled();
      }

      public override void Dropped( IDropInfo dropInfo )
      {
         base.Dropped( dropInfo );
      }
   }
}
