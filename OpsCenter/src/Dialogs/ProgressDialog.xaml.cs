/*
 * A dialog window that binds to the given view model, set as its DataContext before the XAML
 * loads.
 */
namespace Dranetia.Phoenix.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml
    /// </summary>
    public partial class ProgressDialog : Dranetia.Phoenix.Common.Dialogs.DialogWindow
    {
        public ProgressDialog(ProgressDialogViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
