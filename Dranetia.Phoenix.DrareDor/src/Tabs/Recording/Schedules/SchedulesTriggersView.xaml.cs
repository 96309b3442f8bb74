/*
 * Code-behind for a WPF user control with no logic beyond loading its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    /// <summary>
    /// Interaction logic for SchedulesTriggersView.xaml
    /// </summary>
    public partial class SchedulesTriggersView : UserControl
    {
        public SchedulesTriggersView()
        {
            InitializeComponent();
        }
    }
}
