/*
 * Supplies the title and text of the shared display login failure dialog. It has a single button
 * labelled with the cancel string, and that button's command performs no action.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Login;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class SharedDisplayLoginFailureDialogViewModel : ConfirmationDialogViewModel
    {
        public SharedDisplayLoginFailureDialogViewModel(ILoginManager loginManager)
            : base(PhoenixStrings.SharedDisplayLoginFailedDialogTitle, PhoenixStrings.SharedDisplayLoginFailedDialogText)
        {
            SetButtons(new DialogButtonModel(PhoenixStrings.CancelButton, new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteCancelButton), null));
        }

        private void ExecuteCancelButton()
        {
        }
    }
}
