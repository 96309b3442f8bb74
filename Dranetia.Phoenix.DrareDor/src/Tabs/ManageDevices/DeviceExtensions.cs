/*
 * Turns a device's licensable feature names into license models keyed by feature name, each taking
 * its licensed flag, remaining hours and installation text from the device's embedded license.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    internal static class DeviceExtensions
    {
        public static IDictionary<string, DeviceLicenseModel> GetDeviceLicenseModels(this ISerDevice device)
        {
            // ToDictionary throws if a feature name appears twice.
            return device.LicensableFeatures.ToDictionary(
                f => f,
                f => BuildDeviceLicense(f, device));
        }

        private static DeviceLicenseModel BuildDeviceLicense(string featureName, ISerDevice device)
        {
            var isLicensed = device.LicensedFeatures.Contains(featureName);
            var feature = device.EmbeddedLicense?.Features.FirstOrDefault(f => f.Name.Equals(featureName));

            // Features missing from the embedded license get zero hours and an empty installation
            // date; found ones count as licensed.
            if (feature == null)
            {
                return new DeviceLicenseModel(featureName, isLicensed, 0, string.Empty);
            }

            var currentUtc = DateTime.UtcNow;
            // Hours until expiration, zero when none is set. Example: expiring 48 hours from now
            // gives 48.
            var duration = ((feature.Expiration ?? currentUtc) - currentUtc).TotalHours;
            var installationDate = feature.Installation.ToString() ?? string.Empty;

            return new DeviceLicenseModel(featureName, true, (ulong)duration, installationDate);
        }
    }
}
