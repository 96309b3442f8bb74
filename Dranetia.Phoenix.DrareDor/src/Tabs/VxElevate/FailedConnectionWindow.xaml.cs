/*
 * Code-behind for a high-visibility dialog about a failed connection; the window only loads its
 * XAML, and its view model adds nothing to the shared base class.
 */
using System.Windows;

using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.VxElevate
{
    /// <summary>
    /// Interaction logic for FailedConnectionWindow.xaml
    /// </summary>
    public partial class FailedConnectionWindow : HighVisibilityDialog
    {
        public FailedConnectionWindow()
        {
            this.InitializeComponent();
        }
    }

    public class FailedConnectionWindowViewModel : Common.ViewModel.CommonViewModelBase
    {
        
    }
}
