/*
 * Code-behind for a WPF user control for external notification settings; its only logic is the
 * constructor, which loads the control's XAML-defined content.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ExternalNotificationSettingsView.xaml
    /// </summary>
    public partial class ExternalNotificationSettingsView : UserControl
    {
        public ExternalNotificationSettingsView()
        {
            InitializeComponent();
        }
    }
}
