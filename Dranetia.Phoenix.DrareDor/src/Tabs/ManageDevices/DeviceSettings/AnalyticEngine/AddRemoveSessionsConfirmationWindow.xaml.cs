using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine
{
    public partial class AddRemoveSessionsConfirmationWindow : HighVisibilityDialog
    {
        public AddRemoveSessionsConfirmationWindow()
        {
            InitializeComponent();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
