using System.Collections.Generic;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Describes what a setting accepts: its type, default, allowed values or range, access mode
    /// and field style. Values are set internally when the schema is built.
    /// </summary>
    public class DeviceSettingSchemaModel : SeObservableObject
    {
        /// <summary>
        /// Gets list of settings that are available to be selected.
        /// <para>This property is applicable only for settings with predefined value or values</para>
        /// </summary>
        public IList<object> AvailableValues { get; internal set; }

        /// <summary>
        /// Gets valur type of associated <see cref="DeviceSettingModel"/>
        /// </summary>
        public SchemaDataType DataType { get; internal set; }

        /// <summary>
        /// Gets default value of associated <see cref="DeviceSettingModel"/>
        /// </summary>
        public object DefaultValue { get; internal set; }

        /// <summary>
        /// Gets value of the parent setting to determine if this setting should be available for modification
        /// </summary>
        public object DependentParentValue { get; internal set; }

        /// <summary>
        /// Gets value indicating if the associated <see cref="DeviceSettingModel"/> is read only (cannot be represented in Dranetia.Phoenix.DrareDorToolsImplementation) 
        /// </summary>
        public bool IsReadOnly { get; internal set; }

        /// <summary>
        /// Gets value indicating if the associated <see cref="DeviceSettingModel"/> read-write (its value can be retrieved and changed)
        /// </summary>
        public bool IsReadWrite { get; internal set; }

        /// <summary>
        /// Gets value indicating if the associated <see cref="DeviceSettingModel"/> is write-only
        /// </summary>
        public bool IsWriteOnly { get; internal set; }

        /// <summary>
        /// Gets maximum value allowed for associated <see cref="DeviceSettingModel"/>. Applicable for settings with <see cref="IntegerValueSchemaModel"/>
        /// </summary>
        public int MaxValue { get; internal set; }

        /// <summary>
        /// Gets minimum value allowed for associated <see cref="DeviceSettingModel"/>. Applicable for settings with <see cref="IntegerValueSchemaModel"/>
        /// </summary>
        public int MinValue { get; internal set; }

        /// <summary>
        /// Is a normal text field
        /// </summary>
        public bool IsNormal { get; internal set; }

        /// <summary>
        /// Is a password text field
        /// </summary>
        public bool IsPassword { get; internal set; }

        /// <summary>
        /// Gets/sets field that confirms its predecessor value (les_confirm)
        /// </summary>
        public bool IsConfirm { get; internal set; }

        /// <summary>
        /// Gets/sets setting required flag (each value should explicitly set)
        /// </summary>
        public bool IsRequired { get; internal set; }

        /// <summary>
        /// Indicates that setting is compatible with multiple device/item editing in settings panel
        /// </summary>
        public bool IsMultipleDeviceSelectionSupported { get; internal set; }

        /// <summary>
        /// Optional warning attached to the schema.
        /// </summary>
        public string WarningText { get; internal set; }
    }
}
