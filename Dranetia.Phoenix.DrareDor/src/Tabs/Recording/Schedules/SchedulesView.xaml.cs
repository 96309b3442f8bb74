/*
 * WPF user control code-behind whose constructor only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    /// <summary>
    /// Interaction logic for SchedulesView.xaml
    /// </summary>
    public partial class SchedulesView : UserControl
    {
        public SchedulesView()
        {
            InitializeComponent();
        }
    }
}
