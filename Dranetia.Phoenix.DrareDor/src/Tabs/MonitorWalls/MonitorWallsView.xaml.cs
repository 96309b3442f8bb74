/*
 * Code-behind for the monitor walls view that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls
{
    /// <summary>
    /// Interaction logic for MonitorWallsView.xaml
    /// </summary>
    public partial class MonitorWallsView : UserControl
    {
        public MonitorWallsView()
        {
            InitializeComponent();
        }
    }
}
