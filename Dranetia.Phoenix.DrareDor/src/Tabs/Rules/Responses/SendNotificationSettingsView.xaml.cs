/*
 * Code-behind for the notification settings view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Interaction logic for SendNotificationSettingsView.xaml
    /// </summary>
    public partial class SendNotificationSettingsView : UserControl
    {
        public SendNotificationSettingsView()
        {
            InitializeComponent();
        }

    }
}
