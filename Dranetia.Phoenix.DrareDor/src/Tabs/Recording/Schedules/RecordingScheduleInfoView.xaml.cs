/*
 * Code-behind for a WPF user control whose only logic is loading its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    /// <summary>
    /// Interaction logic for RecordingScheduleInfoView.xaml
    /// </summary>
    public partial class RecordingScheduleInfoView : UserControl
    {
        public RecordingScheduleInfoView()
        {
            InitializeComponent();
        }
    }
}
