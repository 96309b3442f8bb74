/*
 * Code-behind for the ThermalEtd setting group view; besides initialization, its only logic
 * scrolls an expander into view when it expands.
 */
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Models;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.ThermalEtd
{
    /// <summary>
    /// Interaction logic for ThermalEtdSettingGroupView.xaml
    /// </summary>
    public partial class ThermalEtdSettingGroupView : UserControl
    {
        public ThermalEtdSettingGroupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ignores senders that are not an SeExpander or are not expanded, then asks the expander
        /// to bring itself into view.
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
