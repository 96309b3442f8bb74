/*
 * Code-behind for a high-visibility dialog: the given view model becomes the DataContext and is
 * kept in a field before the markup is loaded.
 */
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public partial class ActionableItemDialog : HighVisibilityDialog
    {
        private ActionableItemDialogViewModel _viewModel;

        public ActionableItemDialog(ActionableItemDialogViewModel viewModel)
        {
            DataContext = viewModel;
            _viewModel = viewModel;
            InitializeComponent();
        }
    }
}
