/*
 * Code-behind for the source filter view; it only loads the content defined in XAML.
 */
using Dranetia.Phoenix.DrareDor.ViewModel;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine.Filter
{
    public partial class FilterSourcesView : UserControl
    {
        public FilterSourcesView()
        {
            InitializeComponent();
        }
    }
}
