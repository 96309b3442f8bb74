using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.View;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Base of the cell views. To its cell view model it is the parent detail: the tab window the cell shows in, the
    /// window's message token, the tab container, and the window's call-up dialog, which goes to the cell that wants it.
    /// It is the cell's drop target.
    /// </summary>
    public class CellViewBase : UserControl, ICellParentDetail
    {
        public CellViewBase()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            // Sources, bookmarks, plug-ins and cells are dropped on the cell; its view model takes the drop.
            AllowDrop = true;
            DragEnter += (s, e) => (DataContext as CellViewModelBase)?.CellDragEnterCommand.Execute(e);
            DragLeave += (s, e) => (DataContext as CellViewModelBase)?.CellDragLeaveCommand.Execute(e);
            Drop += (s, e) => (DataContext as CellViewModelBase)?.CellDropCommand.Execute(e);
        }

        public Window ParentWindow => Window.GetWindow(this);

        public TabContainerViewModelBase ContainerViewModel => (ParentWindow?.DataContext as TabWindowViewModel)?.TabCVM;

        public object ParentWindowMessengerToken => (ParentWindow as IMessengerToken)?.MessengerToken;

        /// <summary>Whether the cell this view shows may be enlarged to full screen.</summary>
        public bool CanGoFullScreen { get; set; } = true;

        /// <summary>Where this view shows the window's call-up dialog while its cell has it; none shows it nowhere.</summary>
        public ContentControl CellCallUpDialogContainer { get; set; }

        /// <summary>
        /// Gives the window's call-up dialog to this view's cell, or takes it away: a cell that wants it gets it, one
        /// that does not want it loses it, and otherwise the selected cell has it. forceClosed closes the dialog of a
        /// cell that loses it.
        /// </summary>
        public void SetCellCallUpDialog(bool forceClosed = false, CellCallUpDialogParentDesire cellCallUpDialogDesire = CellCallUpDialogParentDesire.UseSelected)
        {
            if (!(DataContext is CellViewModelBase cell))
            {
                return;
            }

            bool wantsDialog = cellCallUpDialogDesire == CellCallUpDialogParentDesire.WantsCellCallUpDialog
                || (cellCallUpDialogDesire == CellCallUpDialogParentDesire.UseSelected && cell.IsSelected);
            if (wantsDialog)
            {
                cell.CellCallUpDialog = (ParentWindow as TabWindow)?.CellCallUpDialog;
                if (CellCallUpDialogContainer != null && cell.CellCallUpDialog != null)
                {
                    // The one dialog of the window moves into this view, out of the view that showed it before.
                    (cell.CellCallUpDialog.Parent as ContentControl)?.SetValue(ContentControl.ContentProperty, null);
                    CellCallUpDialogContainer.Content = cell.CellCallUpDialog;
                }
            }
            else if (cell.CellCallUpDialog != null)
            {
                if (forceClosed)
                {
                    cell.HideCellCallUpDialog();
                }
                if (CellCallUpDialogContainer != null && CellCallUpDialogContainer.Content == cell.CellCallUpDialog)
                {
                    CellCallUpDialogContainer.Content = null;
                }
                cell.CellCallUpDialog = null;
            }
        }

        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        protected virtual void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
