/*
 * Kinds of top-level setting group: dynamic or users.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
    public enum RootSettingGroupType
    {
        DYNAMIC,
        USERS
    }
}
