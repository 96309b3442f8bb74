/*
 * Display modes for the device tab: devices, data sources, device IO and access points.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    public enum DeviceTabDisplayType
    {
        DEVICES,
        DATASOURCES,
        DEVICE_IO,
        ACCESS_POINTS
    }
}
