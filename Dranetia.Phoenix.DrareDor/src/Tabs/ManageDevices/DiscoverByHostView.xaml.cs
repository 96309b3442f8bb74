/*
 * Code-behind for a user control whose constructor only loads its XAML layout; it holds no other
 * logic.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Interaction logic for DiscoverByHostView.xaml
    /// </summary>
    public partial class DiscoverByHostView : UserControl
    {
        public DiscoverByHostView()
        {
            InitializeComponent();
        }
    }
}
