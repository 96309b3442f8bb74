/*
 * Code-behind for a WPF user control; the constructor only loads the XAML markup that defines its
 * content.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    /// <summary>
    /// Interaction logic for RecordingSchedulesView.xaml
    /// </summary>
    public partial class RecordingSchedulesView : UserControl
    {
        public RecordingSchedulesView()
        {
            InitializeComponent();
        }
    }
}
