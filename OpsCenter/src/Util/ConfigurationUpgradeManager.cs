/*
 * Brings a loaded ConfigurationModel up to the current layout in place and writes it back only if
 * something changed. UpgradeIfNeeded runs three independent steps: filling in missing defaults,
 * copying a workstation id from an older standalone file, and moving a shared-mode display name
 * into the workstation name. Each step reports whether it changed the model. The first and third
 * need only the model, and the second also reads through IFileIO. The results are combined so that
 * at most one save happens per call.
 */
using System.IO;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.DataTypes.Enum;

namespace Dranetia.Phoenix.UI.Util
{
    public static class ConfigurationUpgradeManager
    {
        public static void UpgradeIfNeeded(IFileIO fileIO, ConfigurationModel configurationModel)
        {
            // The three steps are stored in locals before the check, so each one always runs;
            // folding the calls into the || condition would short-circuit and skip later steps
            // once an earlier one returned true.
            var setDefaultResults = SetDefaultValues(configurationModel);
            var deviceIdMoveResults = MoveDeviceIdToConfigurationFileIfNeeded(configurationModel, fileIO);
            var sharedDisplayNameResults = MoveSharedDisplayNameToWorkstationNameIfNeeded(configurationModel);

            if (setDefaultResults || deviceIdMoveResults || sharedDisplayNameResults)
            {
                // Saving goes through ConfigurationFileHelper rather than fileIO, which is used
                // here only to read the old id file.
                ConfigurationFileHelper.SaveConfiguration(configurationModel);
            }
        }

        /// <summary>
        /// Returns true when at least one of the two nullable flags was null.
        /// </summary>
        public static bool SetDefaultValues(ConfigurationModel configurationModel)
        {
            // Set defaults if the values are not already set
            if (configurationModel.EnableGpuDecoding == null ||
                configurationModel.SharedModeShowTitleBar == null)
            {
                // The ?? keeps any value already present, so only null fields take true; for
                // example, EnableGpuDecoding false and SharedModeShowTitleBar null leaves the
                // first false, sets the second true, and returns true.
                configurationModel.EnableGpuDecoding = configurationModel.EnableGpuDecoding ?? true;
                configurationModel.SharedModeShowTitleBar = configurationModel.SharedModeShowTitleBar ?? true;

                return true;
            }

            return false;
        }

        public static bool MoveDeviceIdToConfigurationFileIfNeeded(ConfigurationModel configurationModel, IFileIO fileIO)
        {
            // Only do this once, since now it is in the UserProfileConfigFilepath
            if (string.IsNullOrEmpty(configurationModel.WorkstationId))
            {
                // The legacy file sits in the common application data folder, shared by all users
                // rather than per profile.
                var oldDeviceIdConfigFilepath = Path.Combine(CommonDirectories.CommonAppDataFolder, "DeviceId.config");

                if (fileIO.Exists(oldDeviceIdConfigFilepath))
                {
                    var oldDeviceId = fileIO.ReadAllText(oldDeviceIdConfigFilepath);

                    // An existing but empty file counts as nothing to copy; the method returns
                    // false and WorkstationId stays empty, so the check repeats on the next start.
                    if (!string.IsNullOrEmpty(oldDeviceId))
                    {
                        // The file text is copied as read, with no trimming, and the old file is
                        // left in place.
                        configurationModel.WorkstationId = oldDeviceId;
                        return true;
                    }
                }
            }

            return false;
        }

        public static bool MoveSharedDisplayNameToWorkstationNameIfNeeded(ConfigurationModel configurationModel)
        {
            // only if the old workstation mode is shared and SharedModeDisplayName is used
            if (configurationModel.WorkstationMode == WorkstationModeOption.Shared &&
                configurationModel.SharedDisplayModeDisplayName != null)
            {
                // Any existing WorkstationName is overwritten by the shared display name.
                configurationModel.WorkstationName = configurationModel?.SharedDisplayModeDisplayName;
                // Clearing the old value makes this a one-time move, because the null test above
                // then fails on later runs; an empty string is not null and would still be moved.
                configurationModel.SharedDisplayModeDisplayName = null;

                return true;
            }

            return false;
        }
    }
}
