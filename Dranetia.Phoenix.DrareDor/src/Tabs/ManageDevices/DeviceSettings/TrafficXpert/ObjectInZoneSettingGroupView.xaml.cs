/*
 * Code-behind for the object-in-zone settings group view; when an expander opens, it scrolls
 * itself into view so its newly shown content is visible.
 */
using System.Windows;
using Dranetia.Phoenix.Common.Components;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert
{
    public partial class ObjectInZoneSettingGroupView
    {
        public ObjectInZoneSettingGroupView()
        {
            InitializeComponent();
        }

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
