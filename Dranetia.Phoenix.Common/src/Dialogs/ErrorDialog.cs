namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// The dialog that shows an <see cref="ErrorDialogViewModel"/>.
    /// </summary>
    public class ErrorDialog : ConfirmationDialog
    {
        public ErrorDialog(ErrorDialogViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
