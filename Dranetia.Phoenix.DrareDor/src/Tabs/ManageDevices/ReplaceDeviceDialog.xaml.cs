/*
 * Code-behind for the replace-device dialog; its constructor only loads the XAML and sets no
 * DataContext of its own.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Interaction logic for ReplaceDeviceDialog.xaml
    /// </summary>
    public partial class ReplaceDeviceDialog : LargeHighVisibilityDialog
    {
        public ReplaceDeviceDialog()
        {
            InitializeComponent();
        }
    }
}
