/*
 * Commands a settings button can issue, each applying an analytics license.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
    public enum ButtonSettingCommandType
    {
        DnnAnalyticsApplyLicense,
        DranetiaVideoAnalyticsApplyLicense
    }
}
