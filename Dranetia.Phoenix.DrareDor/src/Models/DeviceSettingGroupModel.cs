using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Represents a group setting for a device
    /// </summary>
    public class DeviceSettingGroupModel : DeviceSettingModel
    {
        /// <summary>
        /// Nullable so the first assignment can be told apart from a real user change; null means
        /// never set.
        /// </summary>
        private bool? _isExpanded;
        private bool _isEditable;

        /// <summary>
        /// Setting for the group
        /// </summary>
        public IList<DeviceSettingModel> ChildSettings { get; internal set; }

        public DeviceSettingGroupModel() { }

        /// <summary>
        /// Reports zero children when ChildSettings is null, so ToString never throws.
        /// </summary>
        public override string ToString() { return $"{Name}: ChildSettingsCount={ChildSettings?.Count ?? 0}"; }

        /// <summary>
        /// Gets or sets a value indicating whether the associated <see cref="DeviceSettingGroupModel"/> is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded ?? false; }
            set 
            {
                // The first assignment only initialises the state. Only later changes mark
                // IsExpandedDirty, so loading a group does not look like an edit.
                var updateDirty = _isExpanded != null;
                if (_isExpanded == null || _isExpanded != value)
                {
                    _isExpanded = value;
                    if (updateDirty) { IsExpandedDirty = true; }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the name of the associated <see cref="DeviceSettingGroupModel"/> can be changed.
        /// </summary>
        public bool IsEditable
        {
            get { return _isEditable; }
            set { Set(ref _isEditable, value); }
        }

        /// <summary>
        /// Set when expansion changes after the initial value; nothing here ever clears it.
        /// </summary>
        public bool IsExpandedDirty { get; internal set; }

        /// <summary>
        /// Gets all settings of the group that are not groups themselves, including the settings of nested groups
        /// </summary>
        public IEnumerable<DeviceSettingModel> GetChildSettings()
        {
            // A group with no children yields an empty sequence instead of throwing.
            if (ChildSettings == null) { yield break; }

            foreach (var setting in ChildSettings)
            {
                // Groups are flattened recursively, so the result contains only leaf settings in
                // depth-first order.
                if (setting is DeviceSettingGroupModel group)
                {
                    foreach (var child in GetChildSettings(group)) { yield return child; }
                }
                else
                {
                    yield return setting;
                }
            }
        }

        /// <summary>
        /// Unlike the public overload, this does not check for null, so a nested group with null
        /// ChildSettings throws here.
        /// </summary>
        private IEnumerable<DeviceSettingModel> GetChildSettings(DeviceSettingGroupModel group)
        {
            foreach (var setting in group.ChildSettings)
            {
                if (setting is DeviceSettingGroupModel nestedGroup)
                {
                    foreach (var child in GetChildSettings(nestedGroup)) { yield return child; }
                }
                else
                {
                    yield return setting;
                }
            }
        }
    }
}
