using System.Collections.Generic;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Converters;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
	/// <summary>
	/// Class that returns a list of Devices and Settings which either are Dirty or can be saved
	/// </summary>
	public class GetDirtyValuesHelper
	{
		#region Public members

		/// <summary>
		/// Boolean that tells if dirty values exist for provided group
		/// </summary>
		public bool CanSave => DirtyValues.Count > 0 && MissingRequiredFields.Count == 0;

		/// <summary>
		/// List of found dirty values
		/// </summary>
		public IList<DeviceSettingValueModel> DirtyValues { get; } = new List<DeviceSettingValueModel>();

        /// <summary>
        /// List of required settings that are missing values
        /// </summary>
        public IList<DeviceSettingModel> MissingRequiredFields { get; } = new List<DeviceSettingModel>();

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructor that accepts the setting group the user wants to save
        /// </summary>
        /// <param name="settingGroups">The object containing the settings to save</param>
        public GetDirtyValuesHelper(IList<DeviceSettingGroupModel> settingGroups)
		{
			// All work runs here, so both lists are complete once the constructor returns. Calling
			// GetDirtyValuesForGroup again appends to them.
			SettingGroups = settingGroups;
			Execute();
		}

        #endregion

        #region Private members

        /// <summary>
        /// Stores the settings group
        /// </summary>
        public IList<DeviceSettingGroupModel> SettingGroups { get; }

        /// <summary>
        /// Performs the work of getting the dirty values and organizing them
        /// </summary>
        private void Execute()
		{
			// Base case
			if (SettingGroups == null)
			{
				// With no groups, both lists stay empty and CanSave is false.
				return;
			}

			// Then foreach setting group, call the other method
			foreach (var group in SettingGroups)
			{
				// Results keep the order of the groups and the depth-first order of their
				// children.
				GetDirtyValuesForGroup(group);
			}
		}

		/// <summary>
        /// Method that gets the dirty values for a settings group
        /// </summary>
        /// <param name="group">The group to search</param>
        public void GetDirtyValuesForGroup(DeviceSettingGroupModel group)
        {
	        // Add if required and missing a value
	        AddIfMissingRequired(group);
	        
	        // If dirty and visible
	        if (group.IsDirty && ConfigSettingToVisibilityConverter.IsSettingVisible(group))
	        {
		        // Get the values that are dirty and add
		        foreach (var model in group.Values.Values)
		        {
			        // Every stored value of the group is compared with the group's single
			        // DirtyValue. Those that differ are added, and force is never passed here.
			        AddIfDifferent(model, group.DirtyValue);
		        }
	        }

	        // For each setting, get the dirty values
	        foreach (var setting in group.ChildSettings)
	        {
		        // If group, then do the other function
		        if (setting is DeviceSettingGroupModel deviceDefinition)
		        {
			        // A nested group is walked fully, with its own child settings in order. It is
			        // not passed on below as a plain setting.
			        GetDirtyValuesForGroup(deviceDefinition);
			        continue;
		        }

		        // Once done, get the dirty values of the setting itself
		        GetDirtyValuesForSetting(setting);
	        }
        }

        /// <summary>
        /// Method that gets the dirty values for a setting
        /// </summary>
        /// <param name="setting">The setting</param>
        private void GetDirtyValuesForSetting(DeviceSettingModel setting)
        {
	        // Add if required and missing a value
	        AddIfMissingRequired(setting);
	        
	        // If dirty and visible
	        if (setting.IsDirty && ConfigSettingToVisibilityConverter.IsSettingVisible(setting))
	        {
		        // Get the values that are dirty and add
		        var values = setting.Values?.Values;
		        // A setting may have no values collection, in which case it adds nothing to
		        // DirtyValues even when dirty.
		        if (values != null)
		        {
			        foreach (var model in values)
			        {
				        // With ForceSaveIfDirty set, a copy is added even when the stored value
				        // already equals the new one. This applies only to settings, never to
				        // group values.
				        AddIfDifferent(model, setting.DirtyValue, setting.ForceSaveIfDirty);
			        }
		        }
	        }
        }

        /// <summary>
        /// Helper method that adds the settingValueModel if it's Value is different from the provided new value
        /// </summary>
        /// <param name="settingValueModel">The value to add if it has changed</param>
        /// <param name="newValue">The new value of the setting</param>
        /// <param name="force">If the item should be forced saved regardless of if the value is different</param>
        private void AddIfDifferent(DeviceSettingValueModel settingValueModel, object newValue, bool force = false)
        {
	        // If we use force or the values are not equal
	        if (force || !Equals(settingValueModel.Value, newValue))
	        {
		        // Create a copy before inserting into the dirty value list
		        var clone = settingValueModel.Copy();
				// Only the copy carries the new value, so the original model keeps its current
				// Value. One copy is added per stored value.
				clone.Value = newValue;
				DirtyValues.Add(clone);
	        }
        }
        
        /// <summary>
        /// Helper method that adds the setting if the schema says it's required and it has no value
        /// </summary>
        /// <param name="setting">The setting to validate</param>
        private void AddIfMissingRequired(DeviceSettingModel setting)
        {
	        // If required
	        if (setting.Schema?.IsRequired ?? false)
	        {
		        // Start with not defined
		        bool isUndefined = false;
		        
		        // If it's undefined
		        if (setting.DirtyValue == null)
		        {
			        isUndefined = true;
		        }
		        // If the value is an emptystring
		        else if (setting.DirtyValue is string strValue && strValue.IsNullOrEmpty())
		        {
			        // Only null or empty strings count as missing. Whitespace, and non-string
			        // values such as zero or false, count as filled.
			        isUndefined = true;
		        }

		        // If setting or group is required and is undefined and is visible
		        if (isUndefined && ConfigSettingToVisibilityConverter.IsSettingVisible(setting))
		        {
			        // Hidden required settings never block saving. The check does not depend on
			        // IsDirty, so unchanged empty fields are listed too.
			        MissingRequiredFields.Add(setting);
		        }
	        }
        }

        #endregion
	}
}
