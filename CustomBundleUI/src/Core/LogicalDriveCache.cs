/*
 * Decides whether a volume sits on an external or USB disk by querying WMI, and caches the answer
 * per volume. Results are keyed by lowercased drive name without the trailing backslash plus total
 * size, so a different volume under the same letter misses the cache. A miss rebuilds both static
 * dictionaries by walking disk drives to partitions to logical disks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;

namespace CustomBundleUI.Core
{
    internal class LogicalDriveCache
    {
        private static IDictionary<string, DriveInfo> _driveInfos = new Dictionary<string, DriveInfo>();
        /// <summary>
        /// Maps (name, size) to the external flag; for example, E:\ of 64000000000 bytes is stored
        /// as ("e:", 64000000000).
        /// </summary>
        private static IDictionary<Tuple<string, long>, bool> _logicalDrivesExternal = new Dictionary<Tuple<string, long>, bool>();

        public static bool IsExternalDiskDrive(DriveInfo driveInfo)
        {
            var driveInfoTupleToCheck = MakeDriveInfoTuple(driveInfo);

            // Volumes that WMI never links to a disk drive get no entry, so each query for them
            // repeats the refresh and then returns false.
            if (!_logicalDrivesExternal.ContainsKey(driveInfoTupleToCheck))
            {
                Refresh();
            }

            return _logicalDrivesExternal.ContainsKey(driveInfoTupleToCheck) &&
                   _logicalDrivesExternal[driveInfoTupleToCheck];
        }

        private static void Refresh()
        {
            _driveInfos.Clear();

            foreach (var driveInfo in DriveInfo.GetDrives())
            {
                if (driveInfo.IsReady)
                {
                    _driveInfos[SanitizeDriveName(driveInfo.Name)] = driveInfo;
                }
            }

            // Only ready drives are in _driveInfos, so volumes that were not ready during the
            // refresh get no flag.
            _logicalDrivesExternal.Clear();

            foreach (ManagementObject disk in
                new ManagementObjectSearcher("select DeviceID, MediaType,InterfaceType from Win32_DiskDrive")
                    .Get())
            {
                var manObjects =
                    new ManagementObjectSearcher(
                            $"associators of {{Win32_DiskDrive.DeviceID='{disk["DeviceID"]}'}} where AssocClass = Win32_DiskDriveToDiskPartition")
                        .Get();
                foreach (ManagementObject partition in manObjects)
                {
                    if (partition != null)
                    {
                        foreach (ManagementObject ldisk in new ManagementObjectSearcher(
                            $"associators of {{Win32_DiskPartition.DeviceID='{partition["DeviceID"]}'}} where AssocClass= Win32_LogicalDiskToPartition").Get())
                        {
                            if (ldisk != null)
                            {
                                // Win32_LogicalDisk DeviceID has the form "E:", which lowercased
                                // matches the sanitized DriveInfo name used as the key.
                                var deviceID = new ManagementObjectSearcher(string.Format(
                                    "select DeviceID from Win32_LogicalDisk where Name = '{0}'",
                                    ldisk["Name"]))
                                    .Get().Cast<ManagementObject>().First()["DeviceID"].ToString().ToLowerInvariant();
                                var mediaType = disk["MediaType"].ToString().ToLowerInvariant();
                                var interfaceType = disk["InterfaceType"].ToString().ToLowerInvariant();

                                if (_driveInfos.ContainsKey(deviceID) && _driveInfos[deviceID] != null)
                                {
                                    // A disk counts as external when its media type mentions
                                    // "external" or its interface type mentions "usb"; the flag
                                    // applies to every volume on that disk.
                                    var isExternal = mediaType.Contains("external") || interfaceType.Contains("usb");
                                    _logicalDrivesExternal[MakeDriveInfoTuple(_driveInfos[deviceID])] = isExternal;
                                }
                            }
                        }
                    }
                }
            }
        }

        private static Tuple<string, long> MakeDriveInfoTuple(DriveInfo driveInfo)
        {
            return new Tuple<string, long>(SanitizeDriveName(driveInfo.Name), driveInfo.TotalSize);
        }

        private static string SanitizeDriveName(string driveName)
        {
            return driveName.TrimEnd('\\').ToLowerInvariant();
        }
    }
}
