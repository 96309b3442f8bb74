/*
 * Code-behind for the retention limits group view: after loading the XAML, it asks each expander
 * that opens to bring itself into view so its new content is visible.
 */
using Dranetia.Phoenix.Common.Components;
using System.Windows.Controls;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.RetentionLimits
{
    public partial class RetentionLimitsSettingGroupView : UserControl
    {
        public RetentionLimitsSettingGroupView()
        {
            InitializeComponent();
        }

        private void SeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            var expander = sender as SeExpander;
            // Skips senders that are not an SeExpander or are no longer expanded.
            if (expander?.IsExpanded == true)
            {
                expander?.BringIntoView();
            }
        }
    }
}
