/*
 * Drop handler for list controls. It accepts any drag that the library's default handler can
 * accept, showing a move effect and the adorner type given to the constructor. On a drop, the list
 * control is consulted first through OnBeforeDrop, then the default drop runs, and finally
 * OnDropOccurred notifies the control.
 */
using GongSolutions.Wpf.DragDrop;
using System;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
   public class ListControlDropHandler : DefaultDropHandler
   {
      private Type _dropTargetAdornerType;
      private IDragDropListControl _listControl;

      public ListControlDropHandler( IDragDropListControl listControl, Type dropTargetAdornerType )
      {
         _listControl = listControl;
         _dropTargetAdornerType = dropTargetAdornerType;
      }

      public override void DragOver( IDropInfo dropInfo )
      {
         // For data that the default handler rejects, the drop info's effects are left untouched,
         // so no drop is offered.
         if (DefaultDropHandler.CanAcceptData( dropInfo ))
         {
            AcceptDragOver( dropInfo );
         }
      }

      public override void Drop( IDropInfo dropInfo )
      {

         // The list control is notified before the default drop. Setting CancelDrop on the
         // BeforeDropArgs passed here stops the drop.
         var beforeDropArgs = new BeforeDropArgs();
         _listControl.OnBeforeDrop( dropInfo, beforeDropArgs );
         if (beforeDropArgs.CancelDrop)
         {
            return;
         }

         base.Drop( dropInfo );

         _listControl.OnDropOccurred( dropInfo );
      }


      #region Internal Methods

      internal void AcceptDragOver( IDropInfo dropInfo )
      {
         // Always Move, whatever keys are held.
         dropInfo.Effects = System.Windows.DragDropEffects.Move;
         dropInfo.DropTargetAdorner = _dropTargetAdornerType;
      }


      #endregion


   }
}
