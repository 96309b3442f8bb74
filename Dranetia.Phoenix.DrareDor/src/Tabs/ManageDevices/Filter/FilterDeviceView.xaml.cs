/*
 * Code-behind for the filter view; its constructor only loads the XAML content.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    public partial class FilterDeviceView : UserControl
    {
        public FilterDeviceView()
        {
            InitializeComponent();
        }
    }
}
