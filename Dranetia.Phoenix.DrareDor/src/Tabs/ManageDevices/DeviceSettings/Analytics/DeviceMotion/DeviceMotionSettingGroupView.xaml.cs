/*
 * Code-behind for a settings-group view: when an SeExpander raises Expanded while IsExpanded is
 * true, it calls BringIntoView so the opened section is scrolled into sight.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Components;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DeviceMotion
{
    public partial class DeviceMotionSettingGroupView : UserControl
    {
        public DeviceMotionSettingGroupView()
        {
            InitializeComponent();
        }

        private void SeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // Other senders make the cast null, and the check then skips them.
            var expander = sender as SeExpander;
            if (expander?.IsExpanded == true)
            {
                expander.BringIntoView();
            }
        }
    }
}
