using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Extensions
{
    /// <summary>
    /// An extension class for <see cref="IList{ICanConfig}"/>.
    /// </summary>
    public static class DrareDorDeviceModelExtensions
    {
        /// <summary>
        /// Makes a method call to check if all devices are truly unknown in the provided <see cref="IList{ICanConfig}"/>.
        /// </summary>
        /// <param name="configs">A list of ICanConfig objects representing devices.</param>
        /// <returns>True if all devices are truly unknown; otherwise, false.</returns>
        public static bool AreAllDevicesTrulyUnknown(this IList<ICanConfig> configs)
        {
            // A null list yields false, while an empty list or one with no device models yields
            // true, because All is true over no items.
            if (configs == null)
            {
                return false;
            }

            // Check if all DrareDorDeviceModel items in the configs list are truly unknown.
            return configs.OfType<DrareDorDeviceModel>().All(d => d.IsDeviceTruelyUnknown);
        }

        /// <summary>
        /// Makes a method call to check if all devices are unsupported in the provided <see cref="IList{ICanConfig}"/>.
        /// </summary>
        /// <param name="configs">A list of ICanConfig objects representing devices.</param>
        /// <returns>True if all devices are unsupported; otherwise, false.</returns>
        public static bool AreAllDevicesUnsupported(this IList<ICanConfig> configs)
        {
            // Same rules as the unknown check: null gives false, a list with no device models
            // gives true.
            if (configs == null)
            {
                return false;
            }

            // Check if all DrareDorDeviceModel items in the configs list are unsupported.
            return configs.OfType<DrareDorDeviceModel>().All(d => d.IsDeviceUnsupported);
        }

        /// <summary>
        /// Makes a method call to check if all devices share the same initialization failure reason.
        /// </summary>
        /// <param name="configs">A list of ICanConfig objects representing devices.</param>
        /// <returns>True if all devices share the same initialization failure reason; otherwise, false.</returns>
        public static bool DoAllDevicesShareTheSameInitializationFailureReason(this IList<ICanConfig> configs)
        {
            if (configs == null)
            {
                return false;
            }

            // Items that are not device models are ignored. With no device models the distinct
            // count is zero, so the result then comes only from the unsupported check, which is
            // true for that case.
            if (configs.OfType<DrareDorDeviceModel>().Select(item => item.InitializationStatusReason).Distinct().Count() == 1
                || configs.AreAllDevicesUnsupported())
            {
                return true;
            }

            return false;
        }
    }
}
