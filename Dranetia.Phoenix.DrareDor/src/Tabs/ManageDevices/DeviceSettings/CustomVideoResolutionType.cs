/*
 * Each member's integer value equals the number in its name; zero is the choose-one placeholder.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    public enum CustomVideoResolutionType
    {
        ANALYSIS_RESOLUTION_CHOOSE_ONE = 0,
        ANALYSIS_RESOLUTION_640 = 640,
        ANALYSIS_RESOLUTION_800 = 800,
        ANALYSIS_RESOLUTION_1280 = 1280,
        ANALYSIS_RESOLUTION_2048 = 2048
    }
}
