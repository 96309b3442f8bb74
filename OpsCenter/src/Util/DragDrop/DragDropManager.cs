/*
 * Sets drag-over and drop effects for tab definitions dragged onto tab windows. The constructor
 * registers with the default messenger so each NotifyDropTargetsMessage updates CurrentDragSource,
 * and the finalizer unregisters. Both handlers act only when the data carries a TabDefinitionModel
 * and the view is a TabWindow. When the mouse is over the Prime view, HandleDragEnter leaves the
 * event alone, while HandleDrop marks it copied and handled without opening anything. Otherwise
 * HandleDrop asks the workspace manager to open the tab in that window and marks it copied only on
 * success.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Serenity.Resources;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
   public class DragDropManager : IDragDropManager
   {
      private readonly IShutdownManager _shutdownManager;
      private readonly IWorkspaceManager _workspaceManager;
      private readonly IPrimeDockManager _primeDockManager;
      private readonly IGlobalWindowManager _globalWindowManager;

      public DragDropManager(IShutdownManager shutdownManager, IWorkspaceManager workspaceManager, IPrimeDockManager primeDockManager, IGlobalWindowManager globalWindowManager)
      {
         _shutdownManager = shutdownManager;
         _workspaceManager = workspaceManager;
         _primeDockManager = primeDockManager;
         _globalWindowManager = globalWindowManager;

         Messenger.Default.Register<NotifyDropTargetsMessage>(this, NotifyDropTargetsMessageReceived);
      }

      /// <summary>
      /// The drag source from the most recent NotifyDropTargetsMessage; null until one arrives.
      /// </summary>
      public UIElement CurrentDragSource { get; private set; }

      ~DragDropManager()
      {
         Messenger.Default.Unregister<NotifyDropTargetsMessage>(this);
      }

      private void NotifyDropTargetsMessageReceived(NotifyDropTargetsMessage obj)
      {
         CurrentDragSource = obj.DragSource;
      }

      #region IDragDropManager Members

      public void HandleDragEnter(FrameworkElement view, DragEventArgs e)
      {
         if (e.Data.GetDataPresent(typeof(TabDefinitionModel)))
         {
            if (view is TabWindow)
            {
               // Hovering over Prime UI (drop target area)
               if (DragHelper.IsMouseInBounds(_globalWindowManager.PrimeView))
                  return;

               // Copy with Handled set tells WPF this tab window accepts the drag; any other data
               // keeps the default effects.
               e.Effects = DragDropEffects.Copy;
               e.Handled = true;
            }
         }
      }

      public void HandleDrop(FrameworkElement view, DragEventArgs e)
      {
         if (e.Data.GetDataPresent(typeof(TabDefinitionModel)))
         {
            TabDefinitionModel dragged = (TabDefinitionModel)e.Data.GetData(typeof(TabDefinitionModel));

            if (view is TabWindow)
            {
               // A drop over the Prime view is claimed as handled here and no tab is opened in
               // this window.
               if (DragHelper.IsMouseInBounds(_globalWindowManager.PrimeView))
               {
                  e.Effects = DragDropEffects.Copy;
                  e.Handled = true;
                  return;
               }

               // If OpenTab returns false, the event stays unhandled and its effects are
               // unchanged.
               if (_workspaceManager.OpenTab(dragged, LaunchContentSourceTriggerType.DRAG_AND_DROP, view as TabWindow))
               {
                  e.Effects = DragDropEffects.Copy;
                  e.Handled = true;
               }
               return;
            }
         }
      }

      #endregion
   }
}
