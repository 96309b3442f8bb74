/*
 * Builds the top-level groups of the device settings screen and fills them with settings made from
 * lists of configurable items. Every add goes through AddSetting, which creates the setting and
 * gives it a schema from the read-write or read-only flags. It then appends the setting to
 * ChildSettings and stores one value per item, keyed by the item's ID. The read-write and
 * read-only helpers only fix those flags and defaults, and the overloads without a model type
 * create plain DeviceSettingModel instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
	public class RootSettingGroupModel : DeviceSettingGroupModel
	{
		/// <summary>
		/// Only the users group gets a name here; other group types leave Name unset in the
		/// constructor.
		/// </summary>
		public RootSettingGroupModel(RootSettingGroupType groupType = RootSettingGroupType.DYNAMIC)
		{
			GroupType = groupType;
			if (GroupType == RootSettingGroupType.USERS)
			{
				Name = "Users";
			}
		}

		public RootSettingGroupType GroupType { get; }

		public bool AddExtraPadding { get; set; }

		public CommonViewModelBase ViewModel { get; set; }

		/// <summary>
		/// Creates M through its public parameterless constructor, so M must have one or the call
		/// throws.
		/// </summary>
		private M AddSetting<M, T>(string settingName, bool isRequired, bool isReadWrite, bool isReadOnly, SaveMethod saveMethod, bool allowMultiEdit, IList<T> valueItems, Func<T, object> getValueFunc, SchemaDataType dataType, string toolTipText = null, string propertyName = null) where M : DeviceSettingModel where T : ICanConfig
		{
			M resultingSetting = (M)Activator.CreateInstance(typeof(M));
			resultingSetting.Name = settingName;
			// This is evaluated before the setting is added, so only the first setting in the
			// group gets IsFirst; e.g. with two children already present, the new one is the third
			// and gets false.
			resultingSetting.IsFirst = ChildSettings.Count == 0;
			resultingSetting.Values = new ConcurrentDictionary<string, DeviceSettingValueModel>();
			resultingSetting.SaveMethod = saveMethod;
			resultingSetting.AllowMultiEdit = allowMultiEdit;
			resultingSetting.TooltipText = toolTipText;
			resultingSetting.PropertyName = propertyName;
			resultingSetting.Schema = new DeviceSettingSchemaModel
			{
				DataType = dataType,
				IsReadWrite = isReadWrite,
				IsRequired = isRequired,
				IsReadOnly = isReadOnly
			};

			// The setting joins the group before its values are filled, and each value keeps a
			// reference back to the setting and to its source item.
			ChildSettings.Add(resultingSetting);

			foreach (var valueItem in valueItems)
			{
				// Values are keyed by item ID, and AddOrUpdate replaces any earlier entry, so two
				// items with the same ID leave only the later one; getValueFunc runs once per
				// item.
				resultingSetting.Values.AddOrUpdate(valueItem.ID, new DeviceSettingValueModel(valueItem.ID, null, getValueFunc(valueItem), resultingSetting)
				{
					ConfigItem = valueItem
				});
			}

			return resultingSetting;
		}

		protected M AddReadWriteSetting<M, T>(string settingName, bool isRequired, SaveMethod saveMethod, bool allowMultiEdit, IList<T> valueItems, Func<T, object> getValueFunc, SchemaDataType dataType = SchemaDataType.STRING, string propertyName = null) where M : DeviceSettingModel where T : ICanConfig
		{
			return AddSetting<M, T>(settingName, isRequired, true, false, saveMethod, allowMultiEdit, valueItems, getValueFunc, dataType, propertyName: propertyName);
		}

		/// <summary>
		/// Read-only settings are never required, use SaveMethod.NONE, disallow multi-edit and take
		/// no property name. Their tooltip defaults to an empty string, while read-write settings
		/// always get a null tooltip.
		/// </summary>
		protected M AddReadOnlySetting<M, T>(string settingName, IList<T> valueItems, Func<T, object> getValueFunc, SchemaDataType dataType = SchemaDataType.STRING, string toolTipText = "") where M : DeviceSettingModel where T : ICanConfig
		{
			return AddSetting<M, T>(settingName, false, false, true, SaveMethod.NONE, false, valueItems, getValueFunc, dataType, toolTipText: toolTipText);
		}

		protected DeviceSettingModel AddReadWriteSetting<T>(string settingName, bool isRequired, SaveMethod saveMethod, bool allowMultiEdit, IList<T> valueItems, Func<T, object> getValueFunc, SchemaDataType dataType = SchemaDataType.STRING, string propertyName = null) where T : ICanConfig
		{
			return AddSetting<DeviceSettingModel, T>(settingName, isRequired, true, false, saveMethod, allowMultiEdit, valueItems, getValueFunc, dataType, propertyName: propertyName);
		}

		protected DeviceSettingModel AddReadOnlySetting<T>(string settingName, IList<T> valueItems, Func<T, object> getValueFunc, SchemaDataType dataType = SchemaDataType.STRING, string toolTipText = "") where T : ICanConfig
		{
			return AddSetting<DeviceSettingModel, T>(settingName, false, false, true, SaveMethod.NONE, false, valueItems, getValueFunc, dataType, toolTipText: toolTipText);
		}

		// The form the detail groups call: isValid is whether a value is required, and the schema reference path names
		// the property that is saved. These per-item fields are edited one item at a time.
		protected M AddReadWriteSetting<M, T>(string settingName, bool isValid, SaveMethod saveMethod, IList<T> dataSources, Func<T, object> getValue, SchemaDataType schemaDataType = SchemaDataType.STRING, string schemaReferencePath = null) where M : DeviceSettingModel where T : ICanConfig
			=> AddReadWriteSetting<M, T>(settingName, isValid, saveMethod, false, dataSources, getValue, schemaDataType, schemaReferencePath);

		/// <summary>
		/// Calls the overload above with DeviceSettingModel as M. The overloads are told apart by
		/// whether the fourth argument is the allowMultiEdit flag or the item list.
		/// </summary>
		protected DeviceSettingModel AddReadWriteSetting<T>(string settingName, bool isValid, SaveMethod saveMethod, IList<T> dataSources, Func<T, object> getValue, SchemaDataType schemaDataType = SchemaDataType.STRING, string schemaReferencePath = null) where T : ICanConfig
			=> AddReadWriteSetting<DeviceSettingModel, T>(settingName, isValid, saveMethod, dataSources, getValue, schemaDataType, schemaReferencePath);
	}
}
