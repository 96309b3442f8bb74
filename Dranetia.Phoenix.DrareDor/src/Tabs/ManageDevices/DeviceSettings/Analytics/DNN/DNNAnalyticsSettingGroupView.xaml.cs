/*
 * Code-behind for the DNN analytics settings group view. When an expander reports that it has
 * opened, the view scrolls that expander into view.
 */
using Dranetia.Phoenix.Common.Components;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN
{
    /// <summary>
    /// View for group of analytic device settings.
    /// </summary>
    public partial class DNNAnalyticsSettingGroupView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DNNAnalyticsSettingGroupView()
        {
            InitializeComponent();
        }

        private void SeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // The state is checked again because the handler only acts when the sender is a
            // SeExpander that is actually expanded.
            if ((sender as SeExpander)?.IsExpanded == true)
            {
                (sender as SeExpander)?.BringIntoView();
            }
        }
    }
}
