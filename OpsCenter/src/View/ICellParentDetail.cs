using Dranetia.Phoenix.UI.Tab;
using System.Windows;

namespace Dranetia.Phoenix.UI.View
{
    /// <summary>
    /// What a cell needs from its parent: its window, its container and the messenger token.
    /// </summary>
    public interface ICellParentDetail
    {
        /// <summary>
        /// The parent window of the cell
        /// </summary>
        Window ParentWindow { get; }

        /// <summary>
        /// The tab container view model of the cell
        /// </summary>
        TabContainerViewModelBase ContainerViewModel { get; }

        /// <summary>
        /// The messenger token of the parent that is needed by the child to send messages
        /// </summary>
        object ParentWindowMessengerToken { get; }

        /// <summary>
        /// Activate the window view 
        /// </summary>
        /// <param name="forceClosed">true if window must be forced closed</param>
        /// <param name="cellCallUpDialogDesire">Defines whether the cell wants to activate a cell call up dialog and
        /// leaves the decision to set the call up dialog to the cell's parent.</param>
        void SetCellCallUpDialog(bool forceClosed = false, CellCallUpDialogParentDesire cellCallUpDialogDesire = CellCallUpDialogParentDesire.UseSelected);
    }
}
