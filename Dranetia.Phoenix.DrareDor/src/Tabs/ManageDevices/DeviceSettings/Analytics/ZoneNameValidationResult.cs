/*
 * Outcomes of checking a zone name: valid, or one of three failure reasons.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{

    public enum ZoneNameValidationResult
    {
        Valid,

        Duplicate,

        Required,

        ContainsInvalidCharacters
    }
}
