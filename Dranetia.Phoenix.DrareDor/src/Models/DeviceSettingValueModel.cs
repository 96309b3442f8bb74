/*
 * Holds one value of a device setting for one host, along with the setting it belongs to. Host,
 * setting ID and parent setting are fixed at construction, while the value and config item can be
 * set only inside this assembly.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DeviceSettingValueModel : SeObservableObject
    {
        public DeviceSettingValueModel(string hostId, string settingId, object value, DeviceSettingModel parentSetting)
        {
            HostID = hostId;
            SettingID = settingId;
            Value = value;
            ParentSetting = parentSetting;
        }
        public string HostID { get; }

        public string SettingID { get; }

        public object Value { get; internal set; }

        public ICanConfig ConfigItem { get; internal set; }

        public DeviceSettingModel ParentSetting { get; }

        /// <summary>
        /// A null value counts as empty, as does a string that passes the IsNullOrEmpty check;
        /// non-string values such as 0 or false never count as empty.
        /// </summary>
        public bool IsEmpty { get { return Value == null || (Value is string && Value.ToString().IsNullOrEmpty()); } }
    }
}
