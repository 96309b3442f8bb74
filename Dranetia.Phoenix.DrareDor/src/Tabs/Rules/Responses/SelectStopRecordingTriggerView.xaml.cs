/*
 * Code-behind for a WPF user control used to select the stop-recording trigger; its constructor
 * just loads the XAML content.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SelectStopRecordingTriggerView.xaml
    /// </summary>
    public partial class SelectStopRecordingTriggerView : UserControl
    {
        public SelectStopRecordingTriggerView()
        {
            InitializeComponent();
        }
    }
}
