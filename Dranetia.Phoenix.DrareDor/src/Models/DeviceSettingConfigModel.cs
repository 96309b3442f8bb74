/*
 * Bundles a configurable device, the requested item ID, its root setting groups and one group
 * setting. The two constructors differ only in whether a data source model is also stored.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DeviceSettingConfigModel
    {
        /// <summary>
        /// DataSource stays null when this constructor is used, so readers of DataSource must allow
        /// for null.
        /// </summary>
        public DeviceSettingConfigModel(ICanConfig device, string deviceId, IList<RootSettingGroupModel> rootSettings, DeviceSettingGroupModel groupSetting) 
        {
            Device = device;
            // The deviceId argument is stored under RequestedItemId, since no property here is
            // named DeviceId.
            RequestedItemId = deviceId;
            RootSettings = rootSettings;
            GroupSetting = groupSetting;
        }

        public DeviceSettingConfigModel(ICanConfig device, DrareDorDataSourceModel dataSource, string deviceId,  IList<RootSettingGroupModel> rootSettings,DeviceSettingGroupModel groupSetting)
        {
            Device = device;
            DataSource = dataSource;
            RequestedItemId = deviceId;
            RootSettings = rootSettings;
            GroupSetting = groupSetting;
        }

        public ICanConfig Device { get; set; }

        public DrareDorDataSourceModel DataSource { get; set; }

        public string RequestedItemId { get; set; }

        public IList<RootSettingGroupModel> RootSettings { get; set; }

        public DeviceSettingGroupModel GroupSetting { get; set; }
    }
}
