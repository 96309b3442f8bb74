/*
 * Turns a list of root setting groups into the flat list of command-type settings the view binds
 * to. It looks at each root's children and one level into any DeviceSettingGroupModel child,
 * collecting settings whose schema type is COMMAND, then filters that list before returning it.
 * The conversion works in one direction only.
 */
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services.Settings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.CommandTypeSettings
{
    public class CommandListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or unset bindings give null, while any other value that is not a
            // List<RootSettingGroupModel> gives an empty list.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return null;
            }

            // Settings are collected in tree order. The final filter keeps a setting with a null
            // Id, because the prefix test then yields null rather than true.
            IList<DeviceSettingModel> valueNames = new List<DeviceSettingModel>();
            if (value is List<RootSettingGroupModel> rootSettingGroup)
            {
                foreach (var r in rootSettingGroup)
                {
                    if (r != null && r.ChildSettings != null)
                    {
                        foreach (var child in r.ChildSettings)
                        {
                            // Only one level of grouping is searched; settings nested deeper than
                            // a DeviceSettingGroupModel child are not collected.
                            if (child is DeviceSettingGroupModel deviceSettingGroup)
                            {
                                if (deviceSettingGroup.ChildSettings == null)
                                {
                                    continue;
                                }
                                foreach (var deviceSetting in deviceSettingGroup.ChildSettings)
                                {
									// Null settings and settings without a schema are skipped.
									if ((deviceSetting != null) && (deviceSetting.Schema != null) && deviceSetting.Schema.DataType == SchemaDataType.COMMAND)
									{
										valueNames.Add(deviceSetting);
									}
								}
                            }
                            else if ((child != null) && (child.Schema != null) && child.Schema.DataType == SchemaDataType.COMMAND)
                            {
                                valueNames.Add(child);
                            }
                        }
                    }
                }
            }
            // Keeps only settings whose value count matches ExpectedValueCount, so partly loaded
            // settings show no button. The settings backup and restore move a file: they run on
            // their buttons in the settings list (ButtonTemplateViewModelBase), not here.
            return valueNames.Where(c => c.Values != null && c.Values.Count == c.ExpectedValueCount
                && c.Id?.StartsWith($"{SettingType.Backup}|") != true).ToList();
        }

        /// <summary>
        /// Writing back through the binding throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
