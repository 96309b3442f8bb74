using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.AddDevices
{
    /// <summary>
    /// Interaction logic for AddDeviceView.xaml
    /// </summary>
    public partial class AddDeviceView : UserControl
    {
        /// <summary>
        /// Hosts the add-devices tab; all behaviour lives in its view model.
        /// </summary>
        public AddDeviceView()
        {
            InitializeComponent();
        }
    }
}
