/*
 * Code-behind for the device users group view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
    public partial class DeviceUsersSettingGroupView : UserControl
    {
        public DeviceUsersSettingGroupView()
        {
            InitializeComponent();
        }
    }
}
