using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls
{
    /// <summary>
    /// Interaction logic for MonitorListView.xaml
    /// </summary>
    public partial class MonitorListView : UserControl
    {
        public MonitorListView()
        {
            // The monitor list is defined in XAML; this class only loads it.
            InitializeComponent();
        }
    }
}
