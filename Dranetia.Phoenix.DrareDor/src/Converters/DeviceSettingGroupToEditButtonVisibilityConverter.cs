/*
 * Decides whether a settings group shows its Edit button. The group must be editable, must have
 * child settings, and must yield at least one writeable child whose schema type is neither file-id
 * nor command. A non-group value, or any group that fails these checks, collapses the button.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Provides a converter class that controls the visibility of a group's Edit button.
    /// </summary>
    public class DeviceSettingGroupToEditButtonVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var group = value as DeviceSettingGroupModel;
            // Any() stops at the first item the iterator yields, and that is always a direct
            // child, so in practice this checks only the group's own children.
            if (group != null && group.IsEditable && group.ChildSettings?.Any() == true && GetEditableChildSettings(group).Any())
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IValueConverter Members

        /// <summary>
        /// Yields each editable child and then recurses into it if it is itself a group; a child
        /// that is not editable is skipped along with everything beneath it.
        /// </summary>
        private IEnumerable<DeviceSettingModel> GetEditableChildSettings(DeviceSettingGroupModel group)
        {
            foreach (var childSetting in group.ChildSettings)
            {
                if (IsSettingEditable(childSetting))
                {
                    yield return childSetting;

                    var childGroup = childSetting as DeviceSettingGroupModel;
                    if (childGroup != null)
                    {
                        foreach (var setting in GetEditableChildSettings(childGroup))
                        {
                            yield return childSetting;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null Schema leaves dataType null, which matches neither excluded type, so the result
        /// then rests on IsWriteable alone.
        /// </summary>
        private bool IsSettingEditable(DeviceSettingModel setting)
        {
            if (setting == null)
            {
                return false;
            }

            var dataType = setting.Schema?.DataType;
            return setting.IsWriteable
                   && dataType != SchemaDataType.FILE_ID
                   && dataType != SchemaDataType.COMMAND;
        }
    }
}
