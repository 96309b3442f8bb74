namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// The dialog that shows a <see cref="BulletedListConfirmationDialogViewModel"/>.
    /// </summary>
    public class BulletedListConfirmationDialog : ConfirmationDialog
    {
        private readonly BulletedListConfirmationDialogViewModel _viewModel;

        public BulletedListConfirmationDialog(BulletedListConfirmationDialogViewModel viewModel)
            : base(viewModel)
        {
            _viewModel = viewModel;
        }

        /// <summary>
        /// A part of the header shown in bold after the title (e.g. the name of the device that failed).
        /// </summary>
        public string HeaderTextEmphasis
        {
            get { return _viewModel.DialogEmphasizedTitle; }
            set { _viewModel.DialogEmphasizedTitle = value; }
        }
    }
}
