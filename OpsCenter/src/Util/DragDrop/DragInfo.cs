/*
 * Defines BeforeDropArgs, whose CancelDrop flag (false by default) lets a receiver stop a drop,
 * and SeDragObject, a DragObject with a settable IsCancelled flag.
 */
using System.Windows;
using System;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
   public class BeforeDropArgs : EventArgs
   {
      public bool CancelDrop { get; set; }

      public BeforeDropArgs()
      {
         CancelDrop = false;
      }
   }

   public class SeDragObject : DragObject
   {
      private bool _isCancelled;

      public SeDragObject( Type format, object data ) :
         base( format, data )
      {
      }

      public bool IsCancelled
      {
         get { return _isCancelled; }
         set { _isCancelled = value; }
      }
   }
}
