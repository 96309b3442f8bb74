using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// User control to show details for a specific device.
    /// </summary>
    public partial class DeviceDetailsView : UserControl
    {
        public DeviceDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 'Handled' event called before native events for smoother scrolling.
        /// It marks the preview event handled and passes a new mouse wheel event through RaiseEvent.
        /// Ensures that custom datagrid is not reacting to preview event.
        /// </summary>
        private void CustomDataGridControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            //Event has been handled set the prob to true
            e.Handled = true;
            // Copies the mouse device, timestamp and delta into a plain MouseWheel event that
            // bubbles from the sender up to its parents.
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent
            };
            // Raise the event 
            (sender as UIElement)?.RaiseEvent(eventArg);
        }
    }
}
