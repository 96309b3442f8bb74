/*
 * Code-behind for the process dialog; it assigns the supplied view model as DataContext before
 * InitializeComponent builds the XAML.
 */
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// Interaction logic for ProcessWindow.xaml
    /// </summary>
    public partial class ProcessWindow : HighVisibilityDialog
    {
        public ProcessWindow(ProcessWindowViewModel viewModel)
        {

            DataContext = viewModel;
            InitializeComponent();
        }


    }
}
