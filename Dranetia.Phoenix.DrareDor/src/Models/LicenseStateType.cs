/*
 * License states that a device can report.
 */
namespace Dranetia.Phoenix.DrareDor.Models
{
    public enum LicenseStateType
    {
        LicensedAndAvailable,
        RequiresLicense,
        NotCommissioned
    }
}
