using Dranetia.Phoenix.Common.GridSettings;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.DrareDor.Resources;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using Size = System.Windows.Size;

namespace Dranetia.Phoenix.DrareDor.Extensions
{
    /// <summary>
    /// A class with methods for Saving/Restore DranetiaTool Grid Column Settings
    /// </summary>
    public static class DrareDorGridColumnSettingsHelper
    {
        /// <summary>
        /// Save Grid Column Settings If Valid.
        /// </summary>
        /// <param name="settings">Grid Column Settings</param>
        /// <param name="fileName">The File Name/Path of where to save.</param>
        /// <returns>If Grid Was Saved Successfully.</returns>
        public static bool SaveGridColumnSettings(GridColumnSettings settings, string fileName)
        {
            bool successfulSave = true;
            try
            {

                // Write serialize new info & save
                string settingsSerialized = SerializationHelper.SerializeObjectUsingDataContractSerializer(settings);

                // fileName is relative to the common application data folder; every read and write
                // here resolves it the same way.
                var saveLocationFinal = Path.Combine(DrareDorCommonDirectories.CommonAppDataFolder, fileName);
                if (File.Exists(saveLocationFinal))
                {
                    // The old file is removed before the new text is written. If the write then
                    // fails, no settings file is left.
                    File.Delete(saveLocationFinal);
                }

                File.WriteAllText(saveLocationFinal, settingsSerialized);
            }
            catch (Exception ex)
            {
                successfulSave = false;
                // Errors go to the debug log only and the caller sees false.
                Log.DebugException(ex);
            }

            return successfulSave;
        }

        /// <summary>
        /// Get Grid Column Settings - If it exists.
        /// </summary>
        /// <returns>The Loaded Grid Column Settings.</returns>
        public static GridColumnSettings GetGridColumnSettings(string fileName)
        {
            try
            {
                var loadLocation = Path.Combine(DrareDorCommonDirectories.CommonAppDataFolder, fileName);
                if (File.Exists(loadLocation))
                {
                    var gridColumnSettingsSerialized = File.ReadAllText(loadLocation);
                    GridColumnSettings gridColumnSettings = SerializationHelper.DeserializeObjectUsingDataContractSerializer<GridColumnSettings>(gridColumnSettingsSerialized);
                    // The device status column is always forced visible on load, whatever the file
                    // says, so users cannot keep it hidden.
                    var deviceStatusColumn = gridColumnSettings?.DevicesGridColumnSettings?.FirstOrDefault(c => c.Header == PhoenixStrings.TypeStatusLabel);
                    if (deviceStatusColumn != null)
                    {
                        deviceStatusColumn.Visibility = Visibility.Visible;
                    }

                    return gridColumnSettings;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            // Null means no file, or a file that could not be read or deserialized. Callers treat
            // this as "no saved layout".
            return null;
        }


        /// <summary>
        /// Save Sort Info If Valid.
        /// </summary>
        /// <param name="settings">Grid Sort Settings</param>
        /// <param name="fileName">The File Name/Path of where to save.</param>
        /// <returns>If Sort Was Saved Successfully.</returns>
        public static bool SaveSortInfo(GridSortSettings settings, string fileName)
        {
            bool successfulSave = true;
            try
            {

                // Write serialize new info & save
                string settingsSerialized = SerializationHelper.SerializeObjectUsingDataContractSerializer(settings);

                // Resolved under the same folder as the column settings; pass distinct file names
                // so sort and column data do not overwrite each other.
                var saveLocationFinal = Path.Combine(DrareDorCommonDirectories.CommonAppDataFolder, fileName);
                if (File.Exists(saveLocationFinal))
                {
                    File.Delete(saveLocationFinal);
                }

                File.WriteAllText(saveLocationFinal, settingsSerialized);
            }
            catch (Exception ex)
            {
                successfulSave = false;
                Log.DebugException(ex);
            }

            return successfulSave;
        }

        /// <summary>
        /// Gets the grid sort info.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>GridSortSettingsSerializer.</returns>
        public static GridSortSettings GetSortInfo(string fileName)
        {
            try
            {
                var loadLocation = Path.Combine(DrareDorCommonDirectories.CommonAppDataFolder, fileName);
                if (File.Exists(loadLocation))
                {
                    var gridSortSettingsSerialized = File.ReadAllText(loadLocation);
                    return SerializationHelper.DeserializeObjectUsingDataContractSerializer<GridSortSettings>(gridSortSettingsSerialized);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            // Returns an empty object instead of null so callers can assign into it or read from
            // it without a null check.
            return new GridSortSettings();
        }
    }
}
