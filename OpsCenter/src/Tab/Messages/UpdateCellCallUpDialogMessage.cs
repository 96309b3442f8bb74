/*
 * Messenger payload for refreshing the cell call-up dialog; with both defaults it carries no view
 * model and UseSelected true, and both remain settable afterwards.
 */
using Dranetia.Phoenix.UI.Cell;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    public class UpdateCellCallUpDialogMessage : MessageBase
    {
        public UpdateCellCallUpDialogMessage(CellViewModelBase viewModel = null, bool useSelected = true)
        {
            ViewModel = viewModel;
            UseSelected = useSelected;
        }

        public CellViewModelBase ViewModel { get; set; }
        public bool UseSelected { get; set; }
    }
}
