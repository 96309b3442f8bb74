using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine
{
    public partial class RemoveSessionsFailedWindow : HighVisibilityDialog
    {
        public RemoveSessionsFailedWindow()
        {
            InitializeComponent();
        }
    }
}
