/*
 * Code-behind for the recording groups view; its constructor only loads the layout defined in
 * XAML.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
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
