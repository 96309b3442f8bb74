namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// The "exit the application?" confirmation; it stays on top of the application's windows.
    /// </summary>
    public class ShutdownConfirmationDialog : ConfirmationDialog
    {
        public ShutdownConfirmationDialog(ShutdownConfirmationDialogViewModel viewModel)
            : base(viewModel)
        {
            Topmost = true;
        }
    }
}
