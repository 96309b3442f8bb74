/*
 * Three license states: licensed and available, needing a license, or not commissioned.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN
{
    public enum LicenseStateType
    {
        LicensedAndAvailable,
        RequiresLicense,
        NotCommissioned
    }
}
