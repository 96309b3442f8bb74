/*
 * Code-behind for the object counter group view; it scrolls an expander into view when it opens.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Components;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert
{
    /// <summary>
    /// Interaction logic for ObjectCounterSettingGroupView.xaml
    /// </summary>
    public partial class ObjectCounterSettingGroupView : UserControl
    {
        #region Ctors

        /// <summary>
        /// Ctor.
        /// </summary>
        public ObjectCounterSettingGroupView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The handler checks IsExpanded, so only expanders that are really open are scrolled into
        /// view; other senders are ignored.
        /// </summary>
        private void SeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            SeExpander se = sender as SeExpander;
            if (se?.IsExpanded == true)
            {
                se.BringIntoView();
            }
        }

        #endregion
    }
}
