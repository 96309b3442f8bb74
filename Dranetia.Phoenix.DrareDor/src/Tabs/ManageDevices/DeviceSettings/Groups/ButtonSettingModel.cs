/*
 * A device setting that ties a button command type to the setting group it acts on. Group and
 * CommandType are fixed at construction, and IsExecuting is the only mutable state, assigned
 * through the inherited Set helper.
 */
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
    public class ButtonSettingModel : DeviceSettingModel
    {
        private bool _isExecuting;

        public ButtonSettingModel(DeviceSettingGroupModel group, ButtonSettingCommandType commandType)
        {
            Group = group;
            CommandType = commandType;
        }

        public DeviceSettingGroupModel Group { get; private set; }
        public ButtonSettingCommandType CommandType { get; private set; }
        public bool IsExecuting
        {
            get => _isExecuting;
            set => Set(ref _isExecuting, value);
        }
    }
}
