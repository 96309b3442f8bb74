using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CustomBundleUI.Properties;

namespace CustomBundleUI.Core
{
    /// <summary>
    /// Checks the folders chosen on the wizard pages. A message from the first checks (up to the
    /// network drive) is an error for the page; the later ones only ask the user to confirm.
    /// </summary>
    public static class PathValidator
    {
        private const long FIVE_GB = 5L * 1024 * 1024 * 1024;

        public static bool IsFiveGBHDSpaceAvailable(string path, BundleModel model)
        {
            var free = GetFreeBytes(path, model);
            return free.HasValue && free.Value >= FIVE_GB;
        }

        public static string GetAvailableFreeSpace(string path, BundleModel model)
        {
            var free = GetFreeBytes(path, model) ?? 0;
            return string.Format("{0:0.##} GB", free / (1024.0 * 1024 * 1024));
        }

        /// <summary>
        /// Returns null for a usable folder, else the message to show. A recording volume (isVolume)
        /// also needs 5 GB free.
        /// </summary>
        public static string ValidatePathNonRemovable(string path, BundleModel model, bool isVolume)
        {
            if (string.IsNullOrWhiteSpace(path))
                return Resources.strInvalidPath;
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || path.IndexOfAny(new[] { '*', '?', '"', '<', '>', '|' }) >= 0)
                return Resources.strInvalidCharsInPath;
            if (path.Any(c => c > 127))
                return Resources.strPathCannotContainAnyNonEnglishCharacters;
            if (!Regex.IsMatch(path, @"^[A-Za-z]:\\") || path.IndexOf(':', 2) >= 0)
                return Resources.strInvalidRootInPath;

            var drive = FindDrive(path);
            if (drive == null)
                return Resources.strDriveCannotBeFound;
            if (drive.DriveType == DriveType.Network)
                return Resources.strInvalidNetworkMappedDriveInPath;
            if (DriveUtils.IsRemovableDrive(drive))
                return Resources.strRemovableDriveTooltipMessage;
            if (isVolume && !IsFiveGBHDSpaceAvailable(path, model))
                return string.Format(Resources.strFiveGBHDSpaceNotAvailable, drive.Name, GetAvailableFreeSpace(path, model));

            return null;
        }

        private static DriveInfo FindDrive(string path)
        {
            var root = path.Substring(0, 3);
            return DriveUtils.GetValidDrives().FirstOrDefault(d => string.Equals(d.Name, root, StringComparison.OrdinalIgnoreCase));
        }

        private static long? GetFreeBytes(string path, BundleModel model)
        {
            try
            {
                var drive = DriveUtils.GetDriveInfoFromPath(path);
                return drive.IsReady ? drive.AvailableFreeSpace : (long?)null;
            }
            catch (Exception e)
            {
                model.LogError($"Unable to read the free space for '{path}': {e.Message}");
                return null;
            }
        }
    }
}
