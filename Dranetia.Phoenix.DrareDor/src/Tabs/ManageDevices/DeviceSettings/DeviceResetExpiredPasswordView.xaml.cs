/*
 * Code-behind for a WPF user control; its constructor just loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    /// <summary>
    /// Interaction logic for DeviceResetExpiredPasswordView.xaml
    /// </summary>
    public partial class DeviceResetExpiredPasswordView : UserControl
    {
        public DeviceResetExpiredPasswordView()
        {
            InitializeComponent();
        }
    }
}
