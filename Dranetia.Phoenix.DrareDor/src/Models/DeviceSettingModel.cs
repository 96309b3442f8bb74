using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Converters;
using System;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// A single device setting with its schema, its per-item values and the edit state. DirtyValue
    /// holds the pending edit and _originalValue the value captured at the last reset.
    /// </summary>
    public class DeviceSettingModel : SeObservableObject
    {
        #region Fields

        private CopyableText _displayValue;
        private string _displayValueHash;

        private object _dirtyValue;

        private object _originalValue;

        private bool _isDirty;

        /// <summary>
        /// Suppresses the dirty recalculation while ResetDirtyValue assigns DirtyValue, so a reset
        /// cannot mark the setting dirty or reset dependent children.
        /// </summary>
        private bool _resettingDirtyValue;

        /// <summary>
        /// Null means position-derived; an explicit value overrides the position check.
        /// </summary>
        private bool? _isFirst;

        private bool _isDisplayValueOriginal = true;

        private string _warningMessage;

        #endregion

        /// <summary>
        /// Gets ID of the associated <see cref="DeviceSettingModel"/>
        /// </summary>
        public string Id { get; internal set; }

        /// <summary>
        /// Gets or sets group the associated <see cref="DeviceSettingModel"/> belongs to
        /// </summary>
        public DeviceSettingGroupModel ParentGroup { get; set; }

        /// <summary>
        /// Gets name of the parent group the associated <see cref="DeviceSettingModel"/> belongs to.
        /// <para>This property uses original setting group name</para>
        /// </summary>
        public string ParentGroupName { get; internal set; }

        /// <summary>
        /// Gets name of the associated <see cref="DeviceSettingModel"/>
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets- or sets tooltip that should be shown for the associated <see cref="DeviceSettingModel"/>
        /// </summary>
        public string TooltipText { get; set; }

        /// <summary>
        /// Gets or sets schema of the associated <see cref="DeviceSettingModel"/>
        /// </summary>
        public DeviceSettingSchemaModel Schema { get; internal set; }

        /// <summary>
        /// Gets values of the associated <see cref="DeviceSettingModel"/>.
        /// <para>If more than one value is available, then <see cref="ConfigItem"/> needs to be checked to find out, which object/device/item the value is for.</para>
        /// <para>The key in the dictionary is the <see cref="ConfigItem"/> ID, while the value is the value of the setting with specific format.</para>
        /// <para>
        /// In some cases, the key can be a blank string [""], it happens, when a setting is applicable for an object
        /// and not a specific item inside that object. For an example check <see cref="ConfigSettingFactory.BolTransform"/>.
        /// </para>
        /// </summary>
        public ConcurrentDictionary<string, DeviceSettingValueModel> Values { get; internal set; }

        /// <summary>
        /// Gets the expected number of values for this model
        /// Used to determine in case multiple setting models compressed to one
        /// that this one represents all the settings
        /// </summary>
        public int? ExpectedValueCount { get; internal set; }

        /// <summary>
        /// Gets child settings that depend on the value of the associated <see cref="DeviceSettingModel"/>
        /// </summary>
        public IList<DeviceSettingModel> ValueDependentChildSettings { get; internal set; }

        /// <summary>
        /// Gets parent setting which controls this setting value. If property value is not null then this setting cannot be selectable.
        /// </summary>
        public DeviceSettingModel DependentParent { get; internal set; }

        public bool IsParentValueDependent
        {
            get { return DependentParent != null; }
        }

        public string WarningText { get; internal set; }

        public short SortIndex { get; internal set; }

        public bool IsWriteable
        {
            get  { return Schema != null && (Schema.IsWriteOnly || Schema.IsReadWrite);  }
        }

        /// <summary>
        /// Indicates that setting should be updated, even if value haven't changed
        /// Used for some action settings
        /// </summary>
        public virtual bool ForceSaveIfDirty { get; }

        public override string ToString() { return $"{Name}: ValuesCount={Values?.Count ?? 0}"; }

        public bool IsFirst
        {
            // True when this is the first entry of the parent's child list. Without a parent or
            // child list it is false unless set explicitly.
            get { return _isFirst ?? ParentGroup?.ChildSettings!=null && ParentGroup.ChildSettings.IndexOf(this) == 0; }
            set { _isFirst = value; }
        }

        public bool IsLast { get { return ParentGroup?.ChildSettings != null && ParentGroup.ChildSettings.IndexOf(this) == ParentGroup.ChildSettings.Count - 1; } }

        /// <summary>
        /// Gets or sets value indicating if this setting should be visible in settings panel
        /// </summary>
        public bool IsVisibleOnlyInSettingsPanel { get; set; }

        public string WarningMessage
        {
            get { return _warningMessage; }
            set { Set(ref _warningMessage, value); }
        }

        public CopyableText DisplayValue
        {
            get
            {
                // The cached text is rebuilt only when the count or instance of Values changes. A
                // value replaced inside the same dictionary, with an unchanged count, does not
                // refresh it.
                if (!string.Equals(GetDisplayValueHash(), _displayValueHash))
                {
                    // Display is out of sync with Values
                    var result = ConfigSettingValueToStringConverter.GetDisplayValue(Values, null, ExpectedValueCount);
                    _displayValue = result.Item1;
                    _displayValueHash = GetDisplayValueHash();

                    // Records whether the shown text is a real common value rather than, for
                    // example, a mixed placeholder.
                    IsDisplayValueOriginal = result.Item2 == ConfigSettingValueType.ORIGINAL;
                }
                return _displayValue;
            }
        }

        public object DirtyValue
        {
            get { return _dirtyValue; }
            set
            {
                // Set raises the change notification before the dirty state is recomputed.
                Set(ref _dirtyValue, value);

                if (!_resettingDirtyValue)
                {
                    UpdateIsDirty();
                }
            }
        }

        protected void UpdateIsDirty()
        {
            // Dirty when the edit differs from the original by Equals, so boxed values of
            // different types compare unequal. A derived class can also force dirty.
            IsDirty = !Equals(_dirtyValue, _originalValue) || CustomIsDirtyPredicate();

            if (ValueDependentChildSettings != null)
            {
                // Children whose DependentParentValue equals the new parent value are reset to a
                // default. ToList snapshots them before their DirtyValue setters run.
                var childSettingsToReset = ValueDependentChildSettings.Where(childSetting => Equals(DirtyValue, childSetting.Schema.DependentParentValue)).ToList();
                foreach (var childSetting in childSettingsToReset)
                {
                    if (childSetting.Schema.DataType == SchemaDataType.INTEGER)
                    {
                        childSetting.DirtyValue = childSetting.Schema.DefaultValue;
                    }
                    else if (childSetting.Schema.DataType == SchemaDataType.BOOLEAN)
                    {
                        var valueToSet = false;
                        // setting boolean to its default value fails if the type isn't cast properly
                        if (childSetting.Schema.DefaultValue != null && Boolean.TryParse(childSetting.Schema.DefaultValue.ToString(), out bool result))
                        {
                            valueToSet = result;
                        }
                        // Falls back to false when the default is missing or does not parse as a
                        // boolean.
                        childSetting.DirtyValue = valueToSet;
                    }
                    else
                    {
                        // Other types take the first available value, or null when there are none.
                        // AvailableValues must not be null here.
                        childSetting.DirtyValue = childSetting.Schema.AvailableValues.FirstOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// Do additional dirty checking specified by the derived class.  This method should return
        /// [true] if the setting is dirty, [false] otherwise.
        /// </summary>
        protected virtual bool CustomIsDirtyPredicate()
        {
            return false;
        }

        public bool IsDisplayValueOriginal
        {
            get { return _isDisplayValueOriginal; }
            set { Set(ref _isDisplayValueOriginal, value); }
        }


        public bool IsDirty
        {
            get { return _isDirty; }
            // Read-only settings never become dirty; assignments are ignored when the setting is
            // not writeable.
            private set
            {
                if (IsWriteable)
                {
                    Set(ref _isDirty, value);
                }
            }
        }
        
        public string RawData { get; internal set; }

        public object DataObject { get; internal set; }

        public bool IsVisible { get; internal set; }

        public string PropertyName { get; internal set; }

        public SaveMethod SaveMethod { get; set; } = SaveMethod.SET_CONFIG;

        public bool AllowMultiEdit { get; set; } = true;

        #region Private Methods

        /// <summary>
        /// Count plus dictionary instance hash, for example "3_12345678". This detects a replaced
        /// dictionary or a size change, not edited entries.
        /// </summary>
        private string GetDisplayValueHash() { return $"{Values?.Count ?? 0}_{Values?.GetHashCode()}"; }
        #endregion
        #region Internal Methods

        /// <summary>
        /// Takes DirtyValue from the values common to all items, or null when they differ. Then the
        /// current value becomes the new baseline and the dirty flag is cleared.
        /// </summary>
        internal virtual void ResetDirtyValue()
        {
            _resettingDirtyValue = true;
            try
            {
                var commonValueGetResult = ConfigSettingValueToStringConverter.GetCommonValue(Values, ExpectedValueCount);
                if(commonValueGetResult.Item2 == ConfigSettingValueType.ORIGINAL)
                {
                    DirtyValue = commonValueGetResult.Item1;
                }
                else
                {
                    DirtyValue = null;
                }
            }
            finally
            {
                // Runs even when the common value lookup throws, so the guard flag is always
                // released and the baseline always updated.
                IsDirty = false;
                _resettingDirtyValue = false;
                _originalValue = DirtyValue;
            }
        }

        #endregion
    }
}
