using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    /// <summary>The device-type filter masks that the filter panel saves and restores.</summary>
    public static class BitwiseDeviceTypeCollection
    {
        /// <summary>Every type: cast to <see cref="DeviceType"/> it is <see cref="DeviceType.ALL_DEVICE_TYPES"/>.</summary>
        public const int AllDevices = -1;
    }
}
