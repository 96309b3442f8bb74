/*
 * Code-behind for a user control whose constructor only loads its XAML layout via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Interaction logic for QuickDiscoveryView.xaml
    /// </summary>
    public partial class QuickDiscoveryView : UserControl
    {
        public QuickDiscoveryView()
        {
            InitializeComponent();
        }
    }
}
