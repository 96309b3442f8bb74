using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Provides a converter class that converts two object values to visibilities
    /// </summary>
    public class ConfigSettingToVisibilityConverter : IMultiValueConverter
    {
        /// <inheritdoc />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var dependentParentSetting = values.ExtractValue<DeviceSettingModel>(0);
            // The READONLY parameter is matched without regard to case.
            var isViewReadOnly = string.Equals(parameter?.ToString(), "READONLY", StringComparison.OrdinalIgnoreCase);

            return IsSettingVisible(dependentParentSetting, isViewReadOnly) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <inheritdoc />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Walks up the chain of dependent parents; a setting is visible only if every link's value
        /// matches what its schema expects, and a missing parent or schema ends the walk as
        /// visible.
        /// </summary>
        private static bool IsSettingVisible(
            DeviceSettingModel dependentParent,
            DeviceSettingSchemaModel schema,
            object dependentParentValue,
            bool isViewReadOnly)
        {
            if (dependentParent == null || schema == null)
            {
                return true;
            }

            // Values are compared by their string forms, so 1 and "1" match, and two nulls also
            // match.
            if (Equals(dependentParentValue?.ToString(), schema.DependentParentValue?.ToString()))
            {
                var parent = dependentParent.DependentParent;
                // The parent's DirtyValue is used, so a visibility change follows edits that have
                // not yet been saved.
                return parent == null || IsSettingVisible(parent, dependentParent.Schema, parent.DirtyValue, isViewReadOnly);
            }

            return false;
        }

        /// <summary>
        /// Indicates if the given setting is visible, that is, if the values of its chain of
        /// dependent parents match the values dictated by schema.
        /// </summary>
        /// <param name="setting">The device setting to evaluate</param>
        /// <param name="isViewReadOnly">indicates if we are in read only mode</param>
        /// <returns>true if the setting is visible; false otherwise</returns>
        public static bool IsSettingVisible(DeviceSettingModel setting, bool isViewReadOnly = false)
        {
            // A null setting is hidden, unlike a null parent in the private overload, which counts
            // as visible.
            if (setting == null)
            {
                return false;
            }

            return IsSettingVisible(setting.DependentParent, setting.Schema, setting.DependentParent?.DirtyValue, isViewReadOnly);
        }
    }
}
