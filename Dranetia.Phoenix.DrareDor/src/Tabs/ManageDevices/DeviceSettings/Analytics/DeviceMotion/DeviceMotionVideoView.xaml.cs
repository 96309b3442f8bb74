/*
 * Code-behind for a video view that only loads its XAML-defined content through
 * InitializeComponent and has no logic of its own.
 */
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DeviceMotion
{
    /// <summary>
    /// Interaction logic for DeviceMotionVideoView.xaml
    /// </summary>
    public partial class DeviceMotionVideoView : UserControl
    {
        public DeviceMotionVideoView()
        {
            InitializeComponent();
        }
    }
}
