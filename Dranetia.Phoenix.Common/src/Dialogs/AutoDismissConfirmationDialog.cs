namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// The dialog that shows an <see cref="AutoDismissConfirmationViewModel"/>: it closes by itself when its time is up.
    /// </summary>
    public class AutoDismissConfirmationDialog : ConfirmationDialog
    {
        public AutoDismissConfirmationDialog(AutoDismissConfirmationViewModel viewModel)
            : base(viewModel)
        {
            Closed += (s, e) => viewModel.Cleanup();
        }
    }
}
