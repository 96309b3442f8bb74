using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    /// <summary>The device-state filter masks that the filter panel saves and restores.</summary>
    public static class BitwiseDeviceStateCollection
    {
        /// <summary>Every state, which the device list reads as no state filter.</summary>
        public const int AllStateAndDiscovery = (int)DeviceState.ALL_DEVICE_STATES;
    }
}
