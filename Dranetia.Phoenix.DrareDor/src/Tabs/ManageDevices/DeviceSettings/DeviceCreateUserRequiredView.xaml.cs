/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    /// <summary>
    /// Interaction logic for DeviceCreateUserRequiredView.xaml
    /// </summary>
    public partial class DeviceCreateUserRequiredView : UserControl
    {
        #region Constructors
        public DeviceCreateUserRequiredView()
        {
            {
                InitializeComponent();
            }
        }
        #endregion
    }
}
