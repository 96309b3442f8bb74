/*
 * Picks a drive for installation and classifies drives and paths. Ready drives are listed,
 * removable or external ones are screened out with help from LogicalDriveCache, and the drive with
 * the most free space is chosen. The path helpers map a path to its root drive and then apply the
 * same removability test.
 */
using System;
using System.Linq;
using System.IO;

namespace CustomBundleUI.Core
{
    public class DriveUtils
    {
        public static DriveInfo FindInstallDriveCandidate()
        {
            DriveInfo[] drives = GetValidDrives();
            // On a tie, >= keeps the earlier drive: with C: at 50 GB, D: at 80 GB and E: at 80 GB,
            // D: wins. If no drive passes the filter, Aggregate throws InvalidOperationException.
            DriveInfo drive = drives
                // Filter out non-usable drives
                .Where(d => d.IsReady && !IsRemovableDrive(d))
                .Aggregate((a, b) => a.AvailableFreeSpace >= b.AvailableFreeSpace ? a : b);

            return drive;
        }

        public static bool IsSystemDrive(DriveInfo drive)
        {
            return Path.GetPathRoot(Environment.SystemDirectory).Equals(drive.Name);
        }

        public static bool IsSupportedDriveType(DriveInfo drive)
        {
            return drive.DriveType == DriveType.Fixed || drive.DriveType == DriveType.Network || drive.DriveType == DriveType.Removable;
        }

        // Unparitioned drives are of DriveType.Removable
        // But so are external USB drives that do have a usable partition and filesystem
        // So we use LogicalDriveCache.IsExternalDiskDrive to make a judgement
        public static bool IsRemovableDrive(DriveInfo drive)
        {
            return drive.DriveType != DriveType.Fixed || LogicalDriveCache.IsExternalDiskDrive(drive);
        }
        
        public static bool IsPathOnRemovableDrive(string path)
        {
            return IsRemovableDrive(GetDriveInfoFromPath(path));
        }

        public static DriveInfo GetDriveInfoFromPath(string path)
        {
            // Expects a drive-rooted path such as C:\data, because DriveInfo accepts only a drive
            // root or letter.
            return new DriveInfo(Path.GetPathRoot(path));
        }

        public static DriveInfo[] GetValidDrives()
        {
            DriveInfo[] drives = DriveInfo.GetDrives()
                            .Where(drive => drive.IsReady)
                            .ToArray();

            return drives;
        }
    }
}
