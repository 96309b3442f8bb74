using System;
using System.ComponentModel;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// The product's message box: shows a <see cref="ConfirmationDialogViewModel"/> and closes with the result of the
    /// button that was pressed.
    /// </summary>
    public partial class ConfirmationDialog : HighVisibilityDialog
    {
        public ConfirmationDialog(ConfirmationDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.AttachWindow(this);
            ContentRendered += (s, e) => viewModel.OnContentRendered();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            var result = (DataContext as ConfirmationDialogViewModel)?.DialogResult;
            if (!e.Cancel && result.HasValue)
            {
                try
                {
                    // Only a modal dialog has a DialogResult; a dialog shown with Show() just closes.
                    DialogResult = result;
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
