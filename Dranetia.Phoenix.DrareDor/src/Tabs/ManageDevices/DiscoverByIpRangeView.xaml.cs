/*
 * Code-behind for a user control; the constructor only calls InitializeComponent to load the XAML
 * layout.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Interaction logic for DiscoverByIpRangeView.xaml
    /// </summary>
    public partial class DiscoverByIpRangeView : UserControl
    {
        public DiscoverByIpRangeView()
        {
            InitializeComponent();
        }
    }
}
