/*
 * Code-behind for a high-visibility dialog whose constructor only loads its XAML layout via
 * InitializeComponent.
 */
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Interaction logic for ReplaceDeviceConfirmationDialog.xaml
    /// </summary>
    public partial class ReplaceDeviceConfirmationDialog : HighVisibilityDialog
    {
        public ReplaceDeviceConfirmationDialog()
        {
            InitializeComponent();
        }
    }
}
