namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// The view model of the "exit the application?" confirmation.
    /// </summary>
    public class ShutdownConfirmationDialogViewModel : ConfirmationDialogViewModel
    {
        public ShutdownConfirmationDialogViewModel(string title, string message, params DialogButtonModel[] buttons)
            : base(title, message, buttons)
        {
        }
    }
}
