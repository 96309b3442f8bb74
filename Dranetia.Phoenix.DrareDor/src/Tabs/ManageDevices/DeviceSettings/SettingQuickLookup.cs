/*
 * A thread-safe dictionary that finds settings by a composed string key. The key joins the
 * setting's name or ID, the full path of its group and ancestor groups, and the schema's dependent
 * parent value. Settings with the same name in different groups, or with different dependent
 * parent values, get separate entries. Lookups must pass the same groupByName flag used when
 * adding, or the keys will not match.
 */
using System.Collections.Concurrent;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    public class SettingQuickLookup : ConcurrentDictionary<string, DeviceSettingModel>
    {
        public void AddQuickLookupSetting(DeviceSettingModel setting, DeviceSettingGroupModel settingGroup, bool groupByName)
        {
            var key = GetQuickLookupKey(setting, settingGroup, groupByName);
            // Adding under an existing key replaces the stored setting, so the last one added
            // wins.
            this.AddOrUpdate(key, setting, (existingKey, oldValue) => setting);
        }

        public static string GetQuickLookupKey<T>(T setting, DeviceSettingGroupModel settingGroup, bool groupByName) where T : DeviceSettingModel
        {
            var fullGroupPath = settingGroup?.Name;
            var parentGroup = settingGroup?.ParentGroup;
            // Walks up the ancestors, prepending each name: group B under A gives "A->B". A null
            // group leaves the GROUPS part empty.
            while (parentGroup != null)
            {
                fullGroupPath = $"{parentGroup.Name}->{fullGroupPath}";
                parentGroup = parentGroup.ParentGroup;
            }

            var dependentParent = $"{ setting.Schema?.DependentParentValue }";

            // With groupByName the ID is ignored; otherwise the ID is used, falling back to the
            // name when it is null.
            return groupByName
                ? $"SETTING={setting.Name};GROUPS={fullGroupPath};DEPENDENT_PARENT_VALUE={dependentParent}"
                : $"SETTING={setting.Id ?? setting.Name};GROUPS={fullGroupPath};DEPENDENT_PARENT_VALUE={dependentParent}";
        }

        public DeviceSettingModel GetQuickLookupSetting<T>(T setting, DeviceSettingGroupModel settingGroup, bool groupByName) where T : DeviceSettingModel
        {
            var key = GetQuickLookupKey(setting, settingGroup, groupByName);
            // Returns null when no setting is stored under the key.
            return this.ContainsKey(key) ? this[key] : default;
        }
    }
}
