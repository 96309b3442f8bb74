/*
 * Picks the editor template for a device setting from its schema. Items that are not settings,
 * settings without a schema and read-only schemas get ReadOnlyEditor. An editable setting gets
 * MixedEditor when its dependent parent's pending value does not match the schema's expected
 * parent value, or when a selection schema has an empty, non-null list of values. Otherwise the
 * schema's data type picks the editor, and data types with no case in the switch fall through to
 * ReadOnlyEditor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    public class EditDeviceSettingDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TextBoxEditor { get; set; }
        public DataTemplate ComboBoxEditor { get; set; }
        public DataTemplate NumericUpDownEditor { get; set; }
        public DataTemplate CheckBoxEditor { get; set; }
        public DataTemplate ReadOnlyEditor { get; set; }
        public DataTemplate DateTimeEditor { get; set; }
        public DataTemplate ButtonEditor { get; set; }
        public DataTemplate WarningEditor { get; set; }
        public DataTemplate MixedEditor { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var setting = item as DeviceSettingModel;
            var schema = setting?.Schema;
            if (schema != null && !schema.IsReadOnly)
            {
                // Both sides are compared as strings, with null read as empty, so a setting with
                // no dependent parent matches a schema whose DependentParentValue is null; a
                // parent pending value of integer 5 matches an expected value of "5".
                if ((Convert.ToString(setting.DependentParent?.DirtyValue) ?? string.Empty).Equals(Convert.ToString(setting.Schema.DependentParentValue) ?? string.Empty)
                    && (schema.AvailableValues?.Count != 0 || schema.DataType != SchemaDataType.SELECTION))
                {
                    switch (schema.DataType)
                    {
                        case SchemaDataType.SELECTION:
                            return ComboBoxEditor;
                        case SchemaDataType.STRING:
                            return TextBoxEditor;
                        case SchemaDataType.INTEGER:
                            return NumericUpDownEditor;
                        case SchemaDataType.BOOLEAN:
                            return CheckBoxEditor;
                        case SchemaDataType.RUNNING_TIME:
                            return DateTimeEditor;
                        case SchemaDataType.FILE_ID:
                        // File IDs and commands share the button editor.
                        case SchemaDataType.COMMAND:
                            return ButtonEditor;
                        case SchemaDataType.WARNING:
                            return WarningEditor;
                    }
                }
                else 
                {
                    return MixedEditor;
                }
            }
            // Also reached from the switch when the data type has no matching case.
            return ReadOnlyEditor;
        }
    }
}
