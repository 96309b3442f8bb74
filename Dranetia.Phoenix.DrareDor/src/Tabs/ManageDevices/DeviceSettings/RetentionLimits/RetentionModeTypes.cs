/*
 * Ways retention limits are set: manually, by the recorder, or mixed.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.RetentionLimits
{
    public enum RetentionModeTypes
    {
        Manual,
        Recorder,
        Mixed
    }
}
