/*
 * Reads and applies device configuration by routing each request to a settings handler per
 * category. GetConfig resolves a host's type and online state through ISerSystem, looks up that
 * type's categories in a static table and gathers the settings from each category's handler.
 * SetConfig groups incoming values by host and can reject the whole batch after two multicast
 * checks. Otherwise it processes hosts concurrently, splitting each host's values into categories
 * by setting-id prefix and turning each handler result into a ServiceResponse. Setting ids take
 * the form "Category|field", which SoftwareSettingsHandler builds for its firmware version and
 * firmware update fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using Draredor;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    internal class SettingsProcessor
    {
        /// <summary>
        /// Lists the categories fetched for each host type, and each category's handler is awaited
        /// in this array's order. Unknown maps to an empty array, so a device of unrecognised type
        /// yields no settings and no lookup failure. GetHandler's switch has a case for every
        /// category listed here.
        /// </summary>
        private static readonly Dictionary<HostType, SettingType[]> SettingsForHost = new Dictionary<HostType, SettingType[]>
        {
            {HostType.DriverDevice, new[] {SettingType.Alarm, SettingType.Backup, SettingType.Maintenance, SettingType.Relay, 
                SettingType.Software, SettingType.Time, SettingType.User}},
            {HostType.DataSource, new[] {SettingType.Camera, SettingType.Stream}},
            {HostType.AccessPoint, new[] {SettingType.Accesspoint}},
            {HostType.Alarm, new[] { SettingType.Alarm }},
            {HostType.Relay, new[] {SettingType.Relay}},
            {HostType.AccessController, new[] { SettingType.Accesspoint, SettingType.Alarm}},
            {HostType.Unknown, new SettingType[0]}
        };

        private readonly ISerSystem _serSystem;
        private readonly CancellationTokenSource _tokenSource;

        /// <summary>
        /// Initializes a new instance of the SettingsProcessor class.
        /// </summary>
        public SettingsProcessor(ISerSystem serenityClientService, CancellationTokenSource tokenSource)
        {
            _serSystem = serenityClientService;
            _tokenSource = tokenSource;
        }

        /// <summary>
        /// Fetches settings for the specified device (DataSource or Driver).
        /// </summary>
        public async Task<IList<DeviceSettingModel>> GetConfig(ICanConfig configurable)
        {
            // An empty or missing ID is rejected with the same ArgumentNullException as a null
            // object.
            if (configurable == null || !configurable.ID.HasValue())
            {
                throw new ArgumentNullException(nameof(configurable));
            }

            var settings = new List<DeviceSettingModel>();
            // This runs outside the try below, so a host whose device cannot be found throws to
            // the caller and does not get an empty list.
            var hostInfo = await GetHostInfo(configurable);

            // nothing to do if we're not talking to a live device
            if (!hostInfo.IsOnline)
            {
                return settings;
            }

            // Select is deferred, so the Count() in the log and the foreach each enumerate it, and
            // GetHandler builds a fresh set of handlers each time.
            IEnumerable<IConfigSettingsHandler> handlers = SettingsForHost[hostInfo.Type].Select(st => GetHandler(hostInfo, st));
            try
            {
                Log.Info($"Getting configuration for host {configurable.ID} type {hostInfo.Type} using {handlers.Count()} handlers.");
                // Handlers are awaited one after another, so if the third of seven throws, the
                // catch logs it and the settings from the first two are still returned.
                foreach (var h in handlers)
                {
                    var setting = await h.GetSettings();
                    settings.AddRange(setting);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error getting config for host " + configurable.ID, e);
            }

            return settings;
        }

        /// <summary>
        /// Processes the setting configuration changes.
        /// </summary>
        public Task<List<ServiceResponse>> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            // Keyed by HostID, so every value for a host is grouped under the first ConfigItem
            // seen for that id, even when later values carry a different ConfigItem object.
            var configMap = new Dictionary<String, ICanConfig>();
            var setMap = new Dictionary<ICanConfig, List<DeviceSettingValueModel>>();

            // map the configurations by host id to the config UI object
            foreach (var v in configurations)
            {
                if (!configMap.ContainsKey(v.HostID))
                {
                    configMap[v.HostID] = v.ConfigItem;
                    setMap[v.ConfigItem] = new List<DeviceSettingValueModel>();
                }
                setMap[configMap[v.HostID]].Add(v);
            }

            // Returned without awaiting, so any exception from the batch appears when the caller
            // awaits the task.
            return ProcessConfigRequests(setMap);
        }

        private async Task<List<ServiceResponse>> ProcessConfigRequests(Dictionary<ICanConfig, List<DeviceSettingValueModel>> configMap)
        {
            var responses = new List<ServiceResponse>();

            // When either multicast check trips, every host gets a failure response with no
            // message, and no handler is called for any host.
            if (StreamSettingsHandler.IsInvalidMulticastInfo(configMap))
            {
                foreach (var kvp in configMap)
                {
                    responses.Add(new ServiceResponse { HostId = kvp.Key.ID, IsSuccess = false });
                }
                return responses;
            }

            if (StreamSettingsHandler.IsBulkMultiCastChangeRequested(configMap))
            {
                foreach (var kvp in configMap)
                {
                    responses.Add(new ServiceResponse { HostId = kvp.Key.ID, IsSuccess = false });
                }
                return responses;
            }

            // ProcessConfig is started for every host before any is awaited, so hosts are
            // configured concurrently and the task list follows the dictionary's enumeration
            // order.
            var tasks = new List<Task<List<ServiceResponse>>>();
            foreach (var kvp in configMap)
            {
                tasks.Add(ProcessConfig(kvp.Key, kvp.Value));
            }
            try
            {
                // WhenAll faults if any single host's task throws. In that case the exception is
                // logged, hosts that completed keep their responses and each failed host gets a
                // failure response.
                var taskResponses = await Task.WhenAll(tasks);
                responses.AddRange(taskResponses.SelectMany(r => r));
            }
            catch (Exception ex)
            {
                Log.Error("An error was thrown when trying to save configurations", ex);
                // Pairs each task with its host by enumerating the same unchanged dictionary again
                // in the same order. For hosts A, B and C where B throws, A and C keep their
                // handler responses and B gets a single failure response.
                var index = 0;
                foreach (var kvp in configMap)
                {
                    var task = tasks[index++];
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        responses.AddRange(task.Result);
                    }
                    else
                    {
                        responses.Add(new ServiceResponse { HostId = kvp.Key.ID, IsSuccess = false });
                    }
                }
            }

            return responses;
        }

        private async Task<List<ServiceResponse>> ProcessConfig(ICanConfig configurable, List<DeviceSettingValueModel> configurations)
        {
            var responses = new List<ServiceResponse>();
            var settingsByCategory = new Dictionary<SettingType, List<DeviceSettingValueModel>>();
            // A host whose device cannot be found throws here, faulting this host's task, which
            // the caller turns into a failure response.
            var hostInfo = await GetHostInfo(configurable);

            // separate the settings by category so we can send them to the individual handlers
            foreach (var v in configurations)
            {
                var settingId = v.SettingID.Split('|');
                if (settingId.Length == 0)
                {
                    Log.Warn("Could not parse Setting ID: " + v.SettingID);
                    continue;
                }

                // The text before the first '|' must name a SettingType, so "Software|fwUpdate"
                // goes to the Software group. Values whose prefix does not parse are logged below
                // and dropped, with no ServiceResponse.
                if (Enum.TryParse<SettingType>(settingId[0], out var type))
                {
                    if (settingsByCategory.ContainsKey(type))
                    {
                        settingsByCategory[type].Add(v);
                        continue;
                    }

                    settingsByCategory.Add(type, new List<DeviceSettingValueModel> { v });
                    continue;
                }

                Log.Warn($"Invalid settings received. Host ID: {v.HostID} Setting ID: {v.SettingID} Value: {v.Value}");
            }

            // Categories run one after another. A category is not checked against the host-type
            // table here, so any category that parses gets a handler. One outside GetHandler's
            // switch gets null, throws, and lands in the catch.
            foreach (var kvp in settingsByCategory)
            {
                var settingHandler = GetHandler(hostInfo, kvp.Key);
                try
                {
                    var configResult = await settingHandler.SetConfig(kvp.Value);

                    // A result that carries a Response becomes success or failure according to its
                    // Error, with the FileId or the error description as the message. A successful
                    // result that carries data becomes a download response. Any other failure gets
                    // a generic message. A successful result with neither, such as
                    // SoftwareSettingsHandler's, adds no response for that category.
                    if (configResult.Response.HasValue)
                    {
                        var response = configResult.Response.Value;
                        responses.Add(new ServiceResponse
                        {
                            HostId = hostInfo.HostId,
                            IsSuccess = response.Error == null,
                            Message = response.Error == null ? response.FileId : response.Error.Description
                        });
                    }
                    else if (configResult.IsSuccess && configResult.ResponseData.HasValue)
                    {
                        responses.Add(new ServiceResponse
                        {
                            HostId = hostInfo.HostId,
                            IsSuccess = true,
                            ResponseData = configResult.ResponseData.Value,
                            ResponseDataFilename = configResult.ResponseDataFilename.Value,
                            ResponseDataSaveAsFilter = configResult.ResponseDataSaveAsFilter.Value
                        });
                    }
                    else if (!configResult.IsSuccess)
                    {
                        responses.Add(new ServiceResponse
                        {
                            HostId = hostInfo.HostId,
                            IsSuccess = false,
                            Message = $"Failed to apply setting for {kvp.Key}"
                        });
                    }
                }
                catch (Exception ex)
                {
                    // When a handler throws, that category gets a failure response like a failed
                    // result, and the remaining categories are still processed.
                    Log.Error("Failed to fetch updated settings", ex);
                    responses.Add(new ServiceResponse
                    {
                        HostId = hostInfo.HostId,
                        IsSuccess = false,
                        Message = $"Failed to apply setting for {kvp.Key}"
                    });
                }
            }

            return responses;
        }

        /// <summary>
        /// Only Software, Alarm, Relay and Accesspoint handlers are given the ISerSystem. Any
        /// category without a case returns null.
        /// </summary>
        private IConfigSettingsHandler GetHandler(HostInfo hostInfo, SettingType setting)
        {
            switch (setting)
            {
                case SettingType.Stream:
                    return new StreamSettingsHandler(hostInfo);
                case SettingType.User:
                    return new UserSettingsHandler(hostInfo);
                case SettingType.Software:
                    return new SoftwareSettingsHandler(hostInfo, _serSystem);
                case SettingType.Maintenance:
                    return new MaintenanceSettingsHandler(hostInfo);
                case SettingType.Time:
                    return new TimeSettingsHandler(hostInfo);
                case SettingType.Backup:
                    return new BackupRestoreSettingsHandler(hostInfo);
                case SettingType.Alarm:
                    return new AlarmSettingsHandler(hostInfo, _serSystem);
                case SettingType.Relay:
                    return new RelaySettingsHandler(hostInfo, _serSystem);
                case SettingType.Camera:
                    return new CameraSettingsHandler(hostInfo);
                case SettingType.Accesspoint:
                    return new AccessPointSettingsHandler(hostInfo, _serSystem);
                default:
                    return null;
            }
        }

        private async Task<HostInfo> GetHostInfo(ICanConfig configurable)
        {
            // get the host info
            var hostInfo = new HostInfo
            {
                HostId = configurable.ID
            };

            // query the drivers, not the sensors or outputs.
            var hostId = configurable.ParentDeviceID.IsNullOrWhitespace() ? configurable.ID : configurable.ParentDeviceID;
            var serDevice = (await _serSystem.GetDevicesAsync(hostId)).FirstOrDefault();
            if (serDevice == null)
            {
                throw new InvalidOperationException("Could not set host device for host " + configurable.ID);
            }

            // Only device models take their type from the device's DeviceType. Data sources, alarm
            // inputs, relay outputs and access points get a fixed type from their model class.
            if (configurable is DrareDorDeviceModel)
            {
                hostInfo.Type = GetTypeForDevice(serDevice);
            }
            else if (configurable is DrareDorDataSourceModel)
            {
                hostInfo.Type = HostType.DataSource;
            }
            else if (configurable is DrareDorAlarmInputModel)
            {
                hostInfo.Type = HostType.Alarm;
            }
            else if (configurable is DrareDorRelayOutputModel)
            {
                hostInfo.Type = HostType.Relay;
            }
            else if (configurable is DrareDorAccessPointModel)
            {
                hostInfo.Type = HostType.AccessPoint;
            }
            else
            {
                Log.Warn("Host id: " + configurable.ID + " did not match any supported type.");
            }

            hostInfo.HostDevice = serDevice;
            // The comparison ignores case, so "online" and "ONLINE" count, while any other state,
            // including null, marks the host offline.
            hostInfo.IsOnline = string.Compare(serDevice.State, "Online", true) == 0;

            return hostInfo;
        }

        private HostType GetTypeForDevice(ISerDevice serDevice)
        {
            // Builtin, Camera and Encoder devices get the full driver category set. Any device
            // type not listed becomes Unknown.
            switch ((serDevice).DeviceType)
            {
                case DeviceType.Builtin:
                case DeviceType.Camera:
                case DeviceType.Encoder:
                    return HostType.DriverDevice;
                case DeviceType.AccessController:
                    return HostType.AccessController;
                default:
                    return HostType.Unknown;
            }
        }
    }

    /// <summary>
    /// Handles firmware settings for a host device, using ISerSystem for the file-management
    /// permission check.
    /// </summary>
    internal class SoftwareSettingsHandler : ConfigSettingsHandler
    {
        private static readonly string FW_UPDATE_FIELD_NAME = "fwUpdate";
        private readonly ISerSystem _system;

        public SoftwareSettingsHandler(HostInfo hostInfo, ISerSystem system)
            : base(hostInfo)
        {
            _system = system;
        }

        public override Task<List<DeviceSettingModel>> GetSettings()
        {
            var settings = new List<DeviceSettingModel>();
            // Without an online device, the device's software update permission and the system's
            // manage-files permission, an empty list is returned.
            if (IsOnlineDevice() && HostInfo.HostDevice.HasSoftwareUpdatePermission && _system.HasManageFilesPermission)
            {
                var groupName = Dranetia.Phoenix.Common.Resources.PhoenixStrings.DeviceSettingsSoftwareSettingsFirmwareGroupName;

                // A read-only parent group holding two children: the current version, read-only,
                // and a read-write FileId field for a firmware update that supports selecting
                // several devices at once.
                var fwConfigGroup = new ConfigSetting
                {
                    Id = GetSettingId("firmwareGroup"),
                    HostId = HostId,
                    GroupName = Dranetia.Phoenix.Common.Resources.PhoenixStrings.DeviceSettingsSystemGroupName,
                    Name = groupName,
                    Schema = new ConfigSchema
                    {
                        AccessType = GetAccessType(ConfigSchema.Types.AccessType.ReadOnly)
                    }
                };

                fwConfigGroup.ChildSetting.Add(new ConfigSetting
                {
                    Id = GetSettingId("fwVersion"),
                    HostId = HostId,
                    GroupName = groupName,
                    Name = Dranetia.Phoenix.Common.Resources.PhoenixStrings.DeviceSettingsSoftwareSettingsVersionLabel,
                    ValueString = HostInfo.HostDevice.Version,
                    Schema = new ConfigSchema
                    {
                        Type = ConfigSchema.Types.Type.Normal,
                        AccessType = GetAccessType(ConfigSchema.Types.AccessType.ReadOnly)
                    }
                });

                // Its id, "Software|fwUpdate", is the one SetConfig matches to start an update.
                fwConfigGroup.ChildSetting.Add(new ConfigSetting
                {
                    Id = GetSettingId(FW_UPDATE_FIELD_NAME),
                    HostId = HostId,
                    GroupName = groupName,
                    Name = Dranetia.Phoenix.Common.Resources.PhoenixStrings.DeviceSettingsSoftwareSettingsUpdateFirmwareLabel,
                    Schema = new ConfigSchema
                    {
                        Type = ConfigSchema.Types.Type.FileId,
                        AccessType = GetAccessType(ConfigSchema.Types.AccessType.ReadWrite),
                        MultipleDeviceSelectionSupported = true
                    }
                });

                settings.Add(GrpcClientService.ToDeviceSettingModel(HostId, fwConfigGroup));
            }
            // Nothing here is asynchronous, so the list is wrapped in a completed task.
            return Task.FromResult(settings);
        }

        public override async Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            Log.Debug(string.Format("Updating software settings ({0} changes)", configurations.Count));
            // Remains false when no fwUpdate entry is present, so such a batch reports failure.
            // With several fwUpdate entries, each update runs in turn and only the last outcome is
            // kept.
            var success = false;
            var device = HostInfo.HostDevice;

            foreach (var c in configurations)
            {
                // GetFieldName throws on an id that does not belong to this handler. ProcessConfig
                // catches that and reports a failure for the Software category.
                if (GetFieldName(c.SettingID) == FW_UPDATE_FIELD_NAME)
                {
                    var fileId = GetSettingValue(c);
                    Log.Debug("Updating device with firmware fileId=" + fileId);
                    success = await device.UpdateSoftware(fileId);
                }
            }

            return new SetConfigResult { IsSuccess = success };
        }

        private string GetSettingId(string fieldName)
        {
            // Gives "Software|field", the same prefix form ProcessConfig parses to route values
            // back to this handler.
            return string.Format("{0}|{1}", SettingType.Software, fieldName);
        }

        private string GetFieldName(string settingId)
        {
            var parts = settingId.Split('|');
            // Requires exactly two parts with the Software prefix, so "Software|a|b" and
            // "Time|fwUpdate" are both rejected.
            if (parts.Length != 2 || parts[0] != SettingType.Software.ToString())
            {
                throw new Exception("Invalid setting id for software handler: " + settingId);
            }
            return parts[1];
        }
    }
}
