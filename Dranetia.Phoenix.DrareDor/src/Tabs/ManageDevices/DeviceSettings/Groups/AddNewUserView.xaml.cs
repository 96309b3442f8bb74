/*
 * Code-behind for the add-new-user view that only loads its XAML-defined layout through
 * InitializeComponent and holds no logic of its own.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
    /// <summary>
    /// Interaction logic for AddNewUserView.xaml
    /// </summary>
    public partial class AddNewUserView : UserControl
    {
        public AddNewUserView()
        {
            InitializeComponent();
        }
    }
}
