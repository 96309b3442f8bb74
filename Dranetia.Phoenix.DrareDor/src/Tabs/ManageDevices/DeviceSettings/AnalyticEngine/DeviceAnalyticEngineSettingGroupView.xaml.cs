/*
 * Code-behind for the analytic engine settings group view, which scrolls an expander into view
 * when the user expands it.
 */
using Dranetia.Phoenix.Common.Components;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine
{
    public partial class DeviceAnalyticEngineSettingGroupView : UserControl
    {
        public DeviceAnalyticEngineSettingGroupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Acts only when the sender is a SeExpander that is now expanded; other senders or a
        /// collapsed state do nothing.
        /// </summary>
        private void SeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            var expander = sender as SeExpander;
            if (expander?.IsExpanded == true)
            {
                expander.BringIntoView();
            }
        }
    }
}
