/*
 * Builds a display-only settings group for an analytic engine device from three queries to the
 * Serenity client service: resolution limit, camera assignments and server load. The constructor
 * configures the root group and starts a refresh without awaiting it. The refresh clears the
 * children and, when a device is present, adds a resolution-limit subgroup and a
 * camera-assignments subgroup, each filled before it is attached, then adds a server-load setting
 * straight onto this group. Each query helper catches and logs its own exceptions, so one failed
 * query leaves its entry missing and the later entries are still built.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups;
using Dranetia.Serenity;
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine
{
    public class DeviceAnalyticEngineSettingGroupModel : RootSettingGroupModel
    {
        private const SaveMethod SAVE_METHOD = SaveMethod.UPDATE_DEVICE;
        private readonly DrareDorDeviceModel _device;
        private readonly IDispatcher _dispatcher;
        private readonly ISerenityClientService _serenityClient;
        public DeviceAnalyticEngineSettingGroupModel(IDispatcher dispatcher, ISerenityClientService serenityClient, DrareDorDeviceModel device) : base(RootSettingGroupType.DYNAMIC)
        {
            _dispatcher = dispatcher;
            _serenityClient = serenityClient;
            _device = device;
            Name = PhoenixStrings.DeviceAnalyticEngineGroupLabel;
            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(dispatcher);
            ParentGroup = null;
            ParentGroupName = null;
            IsEditable = false;
            // Picks the sort index by matching enum descriptions against the group label; if none
            // matches, FirstOrDefault yields the enum's default value, so SortIndex becomes 0.
            var sortValue = Enum.GetValues(typeof(DeviceSettingSortIndex)).Cast<DeviceSettingSortIndex>().FirstOrDefault(v => string.Equals(v.GetDescription(), PhoenixStrings.DeviceAnalyticEngineGroupLabel));
            SortIndex = Convert.ToInt16(sortValue);
            AddExtraPadding = true;
            // Not awaited, so the constructor returns before any children exist, and they appear
            // as each query completes.
            UpdateDeviceAnalyticEngineSettings().RunAsync();
        }

        private async Task UpdateDeviceAnalyticEngineSettings()
        {
            // Clearing happens before the null check, so a missing device leaves the group empty
            // rather than showing stale children.
            ChildSettings.Clear();

            if (_device == null)
            {
                return;
            }

            try
            {
                WarningText = null;
                // The device ID set here is also copied into RawData on every child group and
                // setting built below.
                RawData = _device.ID;

                // Passing this group as the parent means the server-load setting lands directly
                // under the root, next to the two subgroups.
                await AddConfigurationSettings(this);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }
    
        /// <summary>
        /// Builds the subgroups in a fixed order, resolution limit first and camera assignments
        /// second, then appends server load, so children are added in that order.
        /// </summary>
        private async Task AddConfigurationSettings(DeviceSettingGroupModel parentGroup)
        {
            try
            {
                WarningText = null;
                var analyticLimit = new DeviceSettingGroupModel
                {
                    Name = PhoenixStrings.ResolutionLimitLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = _device.ID,
                    ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_dispatcher),
                    IsEditable = true
                };
                // The subgroup is filled before it is added, so it is already populated when it
                // appears in ChildSettings.
                await AddResolutionLimitSettings(analyticLimit);
                ChildSettings.Add(analyticLimit);

                var analyticAssignment = new DeviceSettingGroupModel
                {
                    Name = PhoenixStrings.CameraAssignmentsLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = _device.ID,
                    ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_dispatcher),
                    IsEditable = true
                };
                await AddCameraAssignmentsSettings(analyticAssignment);
                ChildSettings.Add(analyticAssignment);

                await AddServerLoadSettings(parentGroup);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        private async Task AddResolutionLimitSettings(DeviceSettingGroupModel parentGroup)
        {
            try
            {
                WarningText = null;
                var config = await _serenityClient.GetAnalyticConfigAsync(_device.ID);
                // Produces one of three texts: a null config gives Unknown; an XResolution above
                // 0, for example 1920, gives "1920" followed by the pixel-wide label; an
                // XResolution of 0 or below gives the not-set label.
                var analyticLimitText = (config != null) ? (config.XResolution > 0) ? $"{config.XResolution} {PhoenixStrings.ResolutionPixelWideLabel}" : PhoenixStrings.ResolutionLimitNotSetLabel : PhoenixStrings.Unknown;

                var setting = new DeviceSettingModel
                {
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = _device.ID,
                    Schema = new DeviceSettingSchemaModel
                    {
                        DataType = SchemaDataType.STRING,
                        IsReadWrite = true
                    },
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };
                // The value is stored under the fixed key "resolution_limit" in a freshly created
                // dictionary, so the setting holds exactly that one value.
                setting.Values.AddOrUpdate("resolution_limit", new DeviceSettingValueModel(_device.ID, "resolution_limit", analyticLimitText, parentGroup));
                // With a null parent the setting is built but never attached.
                parentGroup?.ChildSettings.Add(setting);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        private async Task AddCameraAssignmentsSettings(DeviceSettingGroupModel parentGroup)
        {
            try
            {
                WarningText = null;
                var response = await _serenityClient.GetAnalyticSessionsAsync(_device.ID, null, null);
                // A null response counts as zero assigned cameras.
                var assignedCameras = response?.Count() ?? 0;
                // The singular label is used only for exactly 1, so 0 and 2 both read as plural,
                // for example "0" or "2" followed by the plural label.
                var assignmentText = (assignedCameras == 1) ? PhoenixStrings.CameraAssignedLabel : PhoenixStrings.CamerasAssignedLabel;
                var assignmentValue = $"{assignedCameras} {assignmentText}";

                var setting = new DeviceSettingModel
                {
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = _device.ID,
                    Schema = new DeviceSettingSchemaModel
                    {
                        DataType = SchemaDataType.STRING,
                        IsReadWrite = true
                    },
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };
                // Stored under the fixed key "camera_assignments", which is the setting's only
                // value.
                setting.Values.AddOrUpdate("camera_assignments", new DeviceSettingValueModel(_device.ID, "camera_assignments", assignmentValue, parentGroup));
                parentGroup?.ChildSettings.Add(setting);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        private async Task AddServerLoadSettings(DeviceSettingGroupModel parentGroup)
        {
            try
            {
                WarningText = null;
                // The result is null-checked at each step below, so a missing model or load list
                // yields empty strings and no setting.
                var responses = await _serenityClient.GetDiagnosticModelAsync(_device.ID);
                // Takes the first CPU entry's percent; when there is no CPU entry the value falls
                // back to an empty string, which the HasValue check below then skips. The GPU and
                // memory lines work the same way.
                var cpuLoad = responses?.DiagnosticLoad?.Where(l => l.LoadType == Common.Model.LoadType.CPU).Select(l => l.Percent.ToString()).FirstOrDefault() ?? string.Empty;
                var gpuLoad = responses?.DiagnosticLoad?.Where(l => l.LoadType == Common.Model.LoadType.GPU).Select(l => l.Percent.ToString()).FirstOrDefault() ?? string.Empty;
                var memoryLoad = responses?.DiagnosticLoad?.Where(l => l.LoadType == Common.Model.LoadType.Memory).Select(l => l.Percent.ToString()).FirstOrDefault() ?? string.Empty;

                // Each present load adds its own line, so CPU 40 and memory 70 give two lines, the
                // CPU label with "40%" and the memory label with "70%", each ending in a newline.
                var sb = new System.Text.StringBuilder();
                if (cpuLoad.HasValue())
                {
                    sb.AppendLine($"{PhoenixStrings.ServerCPULoadLabel} - {cpuLoad}%");
                }
                if (gpuLoad.HasValue())
                {
                    sb.AppendLine($"{PhoenixStrings.ServerGPULoadLabel} - {gpuLoad}%");
                }
                if (memoryLoad.HasValue())
                {
                    sb.AppendLine($"{PhoenixStrings.ServerMemoryUsageLabel} - {memoryLoad}%");
                }

                // The server-load setting is created only when at least one of the three loads was
                // found, so no empty entry is shown.
                if (sb.Length > 0)
                {
                    var setting = new DeviceSettingModel
                    {
                        Name = PhoenixStrings.ServerLoadLabel,
                        SaveMethod = SaveMethod.NONE,
                        ParentGroup = parentGroup,
                        ParentGroupName = parentGroup?.Name,
                        RawData = _device.ID,
                        Schema = new DeviceSettingSchemaModel
                        {
                            DataType = SchemaDataType.STRING,
                            IsReadWrite = true
                        },
                        Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                    };
                    // The value is the multi-line text built above, stored under the fixed key
                    // "server_load".
                    setting.Values.AddOrUpdate("server_load", new DeviceSettingValueModel(_device.ID, "server_load", sb.ToString(), parentGroup));
                    parentGroup?.ChildSettings.Add(setting);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }
    }
}
