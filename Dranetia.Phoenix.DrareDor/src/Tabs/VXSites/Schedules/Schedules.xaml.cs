/*
 * Code-behind for the schedules view; the constructor only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{
    /// Interaction logic for SchedulesView.xaml
    public partial class SchedulesView : UserControl
    {
        public SchedulesView()
        {
            InitializeComponent();
        }
    }
}
