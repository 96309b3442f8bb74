using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// The base for device setting groups gated by a license; LicenseState notifies on change.
    /// </summary>
    public abstract class DeviceFeatureSettingGroupModel : DeviceSettingGroupModel
    {
        private LicenseStateType _licenseState;

        /// <summary>
        /// Type of license for the device setting group
        /// </summary>
        public LicenseStateType LicenseState
        {
            get => _licenseState;
            set
            {
                Set(ref _licenseState, value);
            }
        }
    }
}
