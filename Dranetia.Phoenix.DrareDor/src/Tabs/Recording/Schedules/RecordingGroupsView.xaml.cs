/*
 * Code-behind for the recording groups view; its constructor only builds the controls declared in
 * the XAML.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    /// <summary>
    /// Interaction logic for RecordingGroupsView.xaml
    /// </summary>
    public partial class RecordingGroupsView : UserControl
    {
        public RecordingGroupsView()
        {
            InitializeComponent();
        }
    }
}
