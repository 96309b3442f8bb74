/*
 * Handles device edits and reads system settings for the Serenity client service. A device update
 * loads the device by ID, copies the chosen setting values onto it and saves it. It can then copy
 * a new name to the device's single video, audio and metadata data sources. A credential update
 * loops over the devices: a new device gets a user through its config auth object, and any other
 * device is edited and saved directly. Each device gets its own result, so one failure does not
 * stop the rest. The read methods wrap data storage, alarm inputs, the VX cluster config, time
 * config and database backups into local models, log any exception and return null or empty
 * results. Most calls use the shared SerSystemCancellationTokenSource, which Logout cancels before
 * it disposes the client.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Dranetia.Serenity;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        /// <summary>
        /// Applies a list of setting values to one device and saves them all with a single
        /// SaveAsync call. Result becomes true only when the save succeeds. If a name change was
        /// marked for the data sources, that step must also succeed or Result goes back to false.
        /// Unknown property names are logged and skipped; they do not fail the update.
        /// </summary>
        private async Task<DeviceUpdateResponseModel> UpdateDevice(string deviceId, List<DeviceSettingValueModel> deviceSettingValues)
        {
            var response = new DeviceUpdateResponseModel
            {
                DeviceId = deviceId
            };

            var device = await GetDeviceAsync(deviceId);
            // A missing device ends the call early with Result false and a message, and nothing is
            // saved.
            if (device == null)
            {
                response.Result = false;
                response.Message = "Failed to get device";
                return response;
            }

            // Set by the Name setting. If the list holds several Name values, the last one decides
            // both the name and whether it is copied to the data sources.
            var applyNameChangeToDataSources = false;
            foreach (var setting in deviceSettingValues)
            {
                if (string.Equals(setting.ParentSetting.PropertyName, "Name"))
                {
                    // A null value sets the name to an empty string instead of keeping the old
                    // name.
                    device.Name = setting.Value?.ToString() ?? "";

                    // check whether to update dependent datasources 
                    applyNameChangeToDataSources = (setting.ParentSetting as DeviceNameSettingModel)?.ApplyToDataSources ?? false;
                }
                else if (string.Equals(setting.ParentSetting.PropertyName, "IPAddress"))
                {
                    device.Ip = setting.Value?.ToString() ?? "";
                }
                else if (string.Equals(setting.ParentSetting.PropertyName, "Port"))
                {
                    try
                    {
                        // Convert.ToInt32 throws on text that is not a number or that overflows an
                        // int. The exception is only logged, so the old port stays and the other
                        // settings still apply. A null value gives 0.
                        device.Port = Convert.ToInt32(setting.Value);
                    }
                    catch (Exception e)
                    {
                        Log.WarnException(e);
                    }
                }
                else if (string.Equals(setting.ParentSetting.PropertyName, "Hostname"))
                {
                    device.Hostname = setting.Value?.ToString() ?? "";
                }
                else if (string.Equals(setting.ParentSetting.PropertyName, "DriverType"))
                {
                    // Any value that is not a DriverSettingsModel, including null, sets the driver
                    // type to an empty string.
                    device.DriverType = (setting.Value as DriverSettingsModel)?.Type ?? "";
                }
                else
                {
                    Log.Warn($"Unknown property, {setting.ParentSetting.PropertyName} in call to UpdateDevice");
                }
            }

            // On a failed save Result is not set to true, and no data source is touched.
            var result = await device.SaveAsync();
            if (result)
            {
                response.Result = true;

                // continue applying the same name change to dependent datasources
                if (applyNameChangeToDataSources)
                {
                    try
                    {
                        // A failure here arrives as an exception from UpdateDataSourceNames. The
                        // device save has already happened, so the catch only turns Result back to
                        // false.
                        await UpdateDataSourceNames(device);
                    }
                    catch (Exception e)
                    {
                        Log.WarnException(e);
                        response.Result = false;
                    }
                }
            }

            return response;
        }
        /// <summary>
        /// Copies the device name onto its data sources, one type at a time: video, then audio,
        /// then metadata. A type is renamed only when exactly one data source of that type exists.
        /// Zero is skipped silently, and more than one is logged and skipped. A failed save throws
        /// and stops the later types, so an audio failure leaves metadata unchanged while the video
        /// rename is already saved.
        /// </summary>
        private async Task UpdateDataSourceNames(ISerDevice device)
        {
            var dataSources = await device.GetDataSourcesAsync();
            if (dataSources == null)
            {
                // Thrown rather than returned so that UpdateDevice can mark the whole update as
                // failed.
                throw new Exception("Failed to fetch data sources for device");
            }

            //Update video datasource name to the same as device
            var videoDataSources = dataSources.Where(ds => ds.DataSourceType == Dranetia.Serenity.Interfaces.DataSourceType.VIDEO)?.ToList();
            if (videoDataSources.Count == 1)
            {
                // Uses the name just saved on the device, so the data source gets exactly the new
                // value.
                videoDataSources[0].Name = device.Name;
                var dSresult = await videoDataSources[0].SaveAsync();

                if (!dSresult)
                {
                    throw new Exception("Failed to save name for video data source");
                }
            }
            else if (videoDataSources.Count > 1 )
            {
                Log.Warn("The device name was not applied to child video datasources because more than 1 was found.");
            }

            //Update audio datasource name to the same as device
            var audioDataSources = dataSources.Where(ds => ds.DataSourceType == Dranetia.Serenity.Interfaces.DataSourceType.AUDIO).ToList();
            if (audioDataSources.Count == 1)
            {
                audioDataSources[0].Name = device.Name;
                var dSresult = await audioDataSources[0].SaveAsync();

                if (!dSresult)
                {
                    throw new Exception("Failed to save name for audio data source");
                }
            }
            else if (audioDataSources.Count > 1)
            {
                Log.Warn("The device name was not applied to child audio datasources because more than 1 was found.");
            }

            //Update metadata datasource name to the same as device
            var metadataDataSources = dataSources.Where(ds => ds.DataSourceType == Dranetia.Serenity.Interfaces.DataSourceType.METADATA)?.ToList();
            if (metadataDataSources.Count == 1)
            {
                metadataDataSources[0].Name = device.Name;
                var dSresult = await metadataDataSources[0].SaveAsync();

                if (!dSresult)
                {
                    throw new Exception("Failed to save name for metadata data source");
                }
            }
            else if (metadataDataSources.Count > 1)
            {
                Log.Warn("The device name was not applied to child metadata datasources because more than 1 was found.");
            }
        }

        /// <summary>
        /// Collects the IDs of all data sources that match the tag filter, plus the site device ID
        /// of each one's device. A HashSet is used so a device shared by several data sources
        /// appears only once. The work runs in Task.Run; any exception is logged and gives an empty
        /// list instead of propagating.
        /// </summary>
        public async Task<IList<string>> GetResourceIDsByTagAsync(IList<ITagModel> tagFilter)
        {
            return await Task.Run(async () =>
            {
                try
                {
                    var display = false;
                    // The helper is created with DISPLAY_PAGE_SIZE and display set to false. It is
                    // disposed when this block ends, after all pages have been gathered.
                    using (var pageCallbackHelper = new PageCallbackHelper<DrareDorDataSourceModel>(
                               _dispatcher,
                               null,
                               DISPLAY_PAGE_SIZE,
                               DispatcherPriority.Background,
                               display))
                    {
                        var ids = new HashSet<string>();

                        // The shared token source is read once, so the whole paged fetch uses the
                        // same token.
                        var cts = SerSystemCancellationTokenSource;
                        (await GetAllDataSourcesAsync(cts.Token, tagFilter, null, pageCallbackHelper, 500)).ForEach(ds =>
                        {
                            // Data source IDs and device IDs share one set, so an ID that appears
                            // as both ends up as a single entry.
                            ids.Add(ds.ID);
                            ids.Add(ds.Device.SiteDeviceId);
                        });

                        return ids.ToList();
                    }
                }
                catch (Exception e)
                {
                    Log.WarnException(e);
                }

                return new List<string>();
            });
        }

        /// <summary>
        /// Sets credentials on each listed device and returns one response per input, in input
        /// order. The argument checks throw before any device is touched. After that, a failure on
        /// one device is logged and reported as FAILED without stopping the loop. For example, with
        /// three devices where the second cannot be found, the result is AUTHORIZED, FAILED,
        /// AUTHORIZED, provided the other two saves succeed.
        /// </summary>
        public virtual async Task<IList<DeviceAuthenticationResponseModel>> UpdateDeviceCredentials(IList<DeviceCredentialsModel> deviceCredentialInfo, string password, string newPassword = null)
        {
            if (!this.IsAuthenticated)
            {
                throw new InvalidOperationException();
            }

            if (deviceCredentialInfo == null)
            {
                throw new ArgumentNullException(nameof(deviceCredentialInfo));
            }

            if (!deviceCredentialInfo.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(deviceCredentialInfo));
            }

            // Only null is rejected here; an empty string passes this check.
            if (password == null)
            {
                throw new ArgumentNullException(nameof(password));
            }

            var responses = new List<DeviceAuthenticationResponseModel>();
            foreach (var deviceInfo in deviceCredentialInfo)
            {
                // The response is created before the try, so a failure still reports which device
                // it belongs to.
                var response = new DeviceAuthenticationResponseModel { DeviceId = deviceInfo.DeviceID };

                try
                {
                    var device = await GetDeviceAsync(deviceInfo.DeviceID);
                    if (device == null)
                    {
                        throw new ArgumentNullException($"Could not find device with ID={deviceInfo.DeviceID}");
                    }

                    // For a device whose status includes NEW, a user is created through
                    // Config.Auth with the given username and password. newPassword is not used in
                    // this path.
                    if (device.Status.Contains(DeviceStatus.NEW))
                    {
                        // Each missing permission or object throws. The catch below turns that
                        // into a FAILED response for this device only.
                        if (!device.HasConfigPermission)
                        {
                            throw new InvalidOperationException($"User does not have permission to configure device ID={deviceInfo.DeviceID}");
                        }

                        var config = await device.GetConfigAsync();
                        if (config == null)
                        {
                            throw new InvalidOperationException($"Cannot create new user for device since there is no Config object ID={deviceInfo.DeviceID}");
                        }

                        var configAuth = await config.GetConfigAuthAsync();
                        if (configAuth == null)
                        {
                            throw new InvalidOperationException($"Cannot create new user for device since there is no Config.Auth object ID={deviceInfo.DeviceID}");
                        }

                        if (!configAuth.HasEditUserLink)
                        {
                            throw new InvalidOperationException($"User does not have permission to configure Auth for device ID={deviceInfo.DeviceID}");
                        }

                        var result = await configAuth.SetUser(new SerNewUser
                        {
                            Name = deviceInfo.Username,
                            Password = password
                        });

                        // The response follows the result of SetUser; the device record itself is
                        // not saved in this path.
                        response.Response = result.IsSuccess ? AuthenticateDeviceResponseType.AUTHORIZED : AuthenticateDeviceResponseType.FAILED;
                    }
                    else
                    {
                        if (!device.CanEdit)
                        {
                            throw new InvalidOperationException($"User does not have permission to edit device ID={deviceInfo.DeviceID}");
                        }

                        // A null username or driver leaves the stored value unchanged, because
                        // type patterns match only non-null values.
                        if (deviceInfo.Username is string username)
                        {
                            device.Username = username;
                        }

                        if (deviceInfo.Driver is DriverSettingsModel driverInfo)
                        {
                            device.DriverType = driverInfo.Type;
                        }

                        // newPassword is used when it has a value. Otherwise the given password is
                        // written back. If neither has a value, the password is left as it is.
                        if (newPassword.HasValue())
                        {
                            device.Password = newPassword;
                        }
                        else if (password.HasValue())
                        {
                            device.Password = password;
                        }

                        var result = await device.SaveAsync();

                        response.Response = result ? AuthenticateDeviceResponseType.AUTHORIZED : AuthenticateDeviceResponseType.FAILED;
                    }
                }
                catch (Exception e)
                {
                    Log.WarnException(e);
                    response.Response = AuthenticateDeviceResponseType.FAILED;
                }

                responses.Add(response);
            }

            return responses;
        }

        /// <summary>
        /// Wraps one data storage, plus its embedded device when there is one, into a model tied to
        /// the selected site's system ID. Returns null when the lookup finds nothing, which also
        /// covers an exception logged inside GetDataStorage.
        /// </summary>
        public async Task<DrareDorDataStorageModel> GetDataStorageById(string dataStorageId)
        {
            var cts = SerSystemCancellationTokenSource;
            var dataStorage = await GetDataStorage(dataStorageId);

            if (dataStorage != null)
            {
                DrareDorDeviceModel embeddedDevice = null;
                if (dataStorage.EmbeddedDevice != null)
                {
                    // Builds the embedded device model from the currently selected site's system
                    // ID, so a site must already be selected.
                    embeddedDevice = new DrareDorDeviceModel(this._siteManager.SelectedSite.SystemId, dataStorage.EmbeddedDevice);
                }
                var system = GetSerSystem(cts);

                return new DrareDorDataStorageModel(dataStorage, embeddedDevice);
            }

            return null;
        }


        // function to get AlarmInput info
        private async Task<ISerAlarmInput> GetAlarmInputInternal(string alarmInputId)
        {
            // Runs in Task.Run. Errors are logged and give null, so callers cannot tell a failure
            // from a missing alarm input.
            return await Task.Run(async () =>
            {
                try
                {
                    var cts = SerSystemCancellationTokenSource;
                    var alarmInput = await GetSerSystem(cts).GetSerAlarmInputAsync(alarmInputId);

                    return alarmInput;
                }
                catch (Exception ex)
                {
                    Log.Error("Exception occurred while getting the AlarmInput.", ex);
                }
                return null;
            });
        }

        /// <summary>
        /// Gathers alarm inputs page by page through the callback. The callback wraps each input
        /// together with its embedded device and returns true for every page. If an exception
        /// occurs, the inputs gathered so far are still returned, so the list may be partial.
        /// </summary>
        public async Task<List<DrareDorAlarmInputModel>> GetAllAlarmInputs(bool restrictAggregatedDevices = false)
        {
            var cts = SerSystemCancellationTokenSource;
            var alarmInputs = new List<DrareDorAlarmInputModel>();
            try
            {
                var data = await GetSerSystem(cts).GetSerAlarmInputs(false, (pageData) =>
                {
                    foreach (var alarmInput in pageData.Data)
                    {
                        DrareDorDeviceModel embeddedDevice = null;
                        if (alarmInput.EmbeddedDevice != null)
                        {
                            embeddedDevice = new DrareDorDeviceModel(this._siteManager.SelectedSite.SystemId, alarmInput.EmbeddedDevice);
                        }
                        alarmInputs.Add(new DrareDorAlarmInputModel(alarmInput, embeddedDevice));
                    }
                    return true;
                });
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting the AlarmInput details.", ex);
            }
            return alarmInputs;
        }


        // function to get data storage info
        private async Task<ISerDataStorage> GetDataStorage(string dataStorageId = null)
        {
            // Takes the first entry of whatever the repository returns for the given ID. A null or
            // empty result gives null, and an exception is logged and also gives null.
            return await Task.Run(async () =>
            {
                try
                {
                    var cts = SerSystemCancellationTokenSource;
                    var dataStorage = (await GetSerRepository(cts).GetDataStoragesAsync(dataStorageId))?.FirstOrDefault();

                    return dataStorage;
                }
                catch (Exception ex)
                {
                    Log.Error("Exception occurred while getting the data storage details.", ex);
                }
                return null;
            });
        }

        /// <summary>
        /// Returns the license's decommission response only when the session is authenticated, a
        /// license is found and it grants the decommission permission. Every other case returns
        /// null, including an exception.
        /// </summary>
        public async Task<SerenityResponse> DecommissionDevices(IList<string> idList)
        {
            var cts = SerSystemCancellationTokenSource;
            SerenityResponse response = null;
            try
            {
                    if (IsAuthenticated)
                    {
                        ISerLicense sysLicense = await GetSerSystem(cts).GetLicenseAsync();
                        if (sysLicense != null && sysLicense.HasDecommissionPermission())
                        {
                            return await sysLicense.DecommissionDevicesAsync(idList);
                        }
                    }
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }

            return response;
        }

        /// <summary>
        /// The log-off event is sent first, while the client is still alive. The shared token is
        /// then cancelled so that work observing it stops. Only after that are the client disposed
        /// and the session ended.
        /// </summary>
        public virtual async Task Logout()
        {
            await SendClientEvent2("client/logoff");

            SerSystemCancellationTokenSource?.Cancel();

            if (_serenityClient != null)
            {
                _serenityClient.Dispose();
                _serenityClient = null;
            }
            _userSession.Logout();
        }

        /// <summary>
        /// Removes one data source ID from the device's assignment to the given data storage and
        /// saves that assignment. Only the first assignment whose embedded data storage ID matches
        /// is changed; the loop stops after it. An empty storage ID, or a device with no
        /// assignments, does nothing.
        /// </summary>
        private async Task UnassignDeviceFromDataStorage(string dataStorageId, ISerDevice device, string dataSourceId)
        {
            if (string.IsNullOrEmpty(dataStorageId))
            {
                return;
            }

            const bool shouldIncludeEmbeddedDevice = false;
            // Assignments are requested without their embedded devices.
            var deviceAssignments = await device?.GetAssignmentsAsync(shouldIncludeEmbeddedDevice);
            if (deviceAssignments == null || !deviceAssignments.Any())
            {
                return;
            }

            foreach (var deviceAssignment in deviceAssignments)
            {
                // Comparing with == true treats a null anywhere in the chain as no match.
                if (deviceAssignment?.EmbeddedDataStorage?.ID?.Equals(dataStorageId) == true)
                {
                    deviceAssignment.DataSourceIds.Remove(dataSourceId);
                    await deviceAssignment.SaveAsync();
                    break;
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as UnassignDeviceFromDataStorage, but clears every data source ID
        /// from the matching assignment instead of removing one.
        /// </summary>
        private async Task UnassignWithEmbeddedDeviceFromDataStorage(string dataStorageId, ISerDevice device)
        {
            if (string.IsNullOrEmpty(dataStorageId))
            {
                return;
            }

            const bool shouldIncludeEmbeddedDevice = false;
            var deviceAssignments = await device?.GetAssignmentsAsync(shouldIncludeEmbeddedDevice);
            if (deviceAssignments == null || !deviceAssignments.Any())
            {
                return;
            }

            foreach (var deviceAssignment in deviceAssignments)
            {
                if (deviceAssignment?.EmbeddedDataStorage?.ID?.Equals(dataStorageId) == true)
                {
                    deviceAssignment.DataSourceIds.Clear();
                    await deviceAssignment.SaveAsync();
                    break;
                }
            }
        }


        /// <summary>
        /// Copies the VX cluster config into a settings model. An empty MgTranscast or an unset
        /// ExportPathEnabled marks that feature as not configurable and leaves its values unset.
        /// Returns null when no config comes back or on any exception.
        /// </summary>
        public async Task<DrareDorVxClusterConfigModel> GetConfigVxCluster()
        {
            var cts = SerSystemCancellationTokenSource;

            try
            {
                var systemGeneralSettings = new DrareDorVxClusterConfigModel();

                var configVxCluster = await GetSerSystem(cts).GetConfigVxClusterAsync();
                if (configVxCluster == null)
                {
                    return null;
                }

                //isTranscastMethodConfigure
                if (string.IsNullOrEmpty(configVxCluster.MgTranscast))
                {
                    systemGeneralSettings.IsTranscastMethodConfigurable = false;
                }
                else
                {
                    systemGeneralSettings.IsTranscastMethodConfigurable = true;
                    systemGeneralSettings.MgTranscast = configVxCluster.MgTranscast;
                }

                //Export Path and credentials
                systemGeneralSettings.EnableVxsStreamProxy = configVxCluster.EnableVxsStreamProxy;

                // ExportPathEnabled is nullable. When it has a value, for example false, the flag,
                // path, username and password are all copied; when it is null, none of them are.
                if (!configVxCluster.ExportPathEnabled.HasValue)
                {
                    systemGeneralSettings.IsExportPathConfigurable = false;
                }
                else
                {
                    systemGeneralSettings.IsExportPathConfigurable = true;
                    systemGeneralSettings.IsExportPathEnabled = Convert.ToBoolean(configVxCluster.ExportPathEnabled);
                    systemGeneralSettings.NetworkPath = configVxCluster.ExportPath;
                    systemGeneralSettings.ExportPathPassword = configVxCluster.ExportPathPassword;
                    systemGeneralSettings.NetworkUserName = configVxCluster.ExportPathUsername;
                }


                systemGeneralSettings.Status = configVxCluster.Status;
                systemGeneralSettings.Pending = configVxCluster.Pending;
                systemGeneralSettings.ErrorMessage = configVxCluster.ErrorMessage;

                // VxCore VIP
                systemGeneralSettings.VxCoreVIP = configVxCluster.VxCoreVIP;

                // VxMediaGateway VIP
                systemGeneralSettings.VxMediaGatewayVIP = configVxCluster.VxMediaGatewayVIP;

                //Clear nodes
                systemGeneralSettings.Nodes.Clear();

                //NodeLicenseLimit
                systemGeneralSettings.NodeLicenseLimit = configVxCluster.NodeLicenseLimit;

                //AvailabilityMode
                systemGeneralSettings.AvailabilityMode = configVxCluster.AvailabilityMode.HasValue
                   ? configVxCluster.AvailabilityMode.ToCommon()
                   : Dranetia.Phoenix.Common.Model.ClusterAvailabilityMode.Full;

                //AvailabilityMode Support
                systemGeneralSettings.IsAvailabilityModeSupported = configVxCluster.IsFieldSupported("AvailabilityMode");

                // Each node is mapped to its host, status and node type. The status goes through
                // GetVxConfigStatus, so a status not listed there shows as Offline.
                foreach (var node in configVxCluster.Nodes)
                {
                    var n = new VxNodeConfigModel();

                    n.Host = node.Host;

                    n.Status = GetVxConfigStatus(node.Status);

                    n.NodeType = node.NodeType;
                    systemGeneralSettings.Nodes.Add(n);
                }

                return systemGeneralSettings;
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to get system name", ex);
            }

            return null;
        }

        /// <summary>
        /// Maps the four known Serenity node statuses one to one onto the common enum; any other
        /// value falls to Offline.
        /// </summary>
        private Phoenix.Common.Model.VxConfigStatus GetVxConfigStatus(Dranetia.Serenity.Interfaces.VxConfigStatus vxConfigStatus)
        {
            switch (vxConfigStatus)
            {
                case Dranetia.Serenity.Interfaces.VxConfigStatus.GOOD:
                    return Phoenix.Common.Model.VxConfigStatus.Good;

                case Dranetia.Serenity.Interfaces.VxConfigStatus.CONFIG_ERROR:
                    return Phoenix.Common.Model.VxConfigStatus.ConfigError;

                case Dranetia.Serenity.Interfaces.VxConfigStatus.OFFLINE:
                    return Phoenix.Common.Model.VxConfigStatus.Offline;

                case Dranetia.Serenity.Interfaces.VxConfigStatus.CONFIG_CONFLICT:
                    return Phoenix.Common.Model.VxConfigStatus.ConfigConflict;

                default:
                    return Phoenix.Common.Model.VxConfigStatus.Offline;
            } 
        }

        /// <summary>
        /// Returns null when no time config is found or on an exception. Only the first external
        /// time server is kept as the NTP server name, and that name is null when the list is null
        /// or empty.
        /// </summary>
        public async Task<ConfigTimeModel> GetConfigTimeAsync()
        {
            var cts = SerSystemCancellationTokenSource;
            ConfigTimeModel timeModel = null;

            try
            {
                var configTime = await GetSerConfigTimeAsync();

                if (configTime != null)
                {
                    timeModel = new ConfigTimeModel();

                    timeModel.NTPServerName = configTime.ExternalTimeServers?.FirstOrDefault();
                    timeModel.IsTimeConfigurable = configTime.CanEdit;
                    timeModel.ServerTime = configTime.Time;
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to get system time", ex);
            }

            return timeModel;
        }


        /// <summary>
        /// Reads the backup settings through the system config object. A null config, null backups
        /// or an exception all give null.
        /// </summary>
        public async Task<DbBackupsModel> GetDbBackupsAsync()
        {
            var cts = SerSystemCancellationTokenSource;

            try
            {
                var config = await GetSerSystem(cts).GetConfigAsync();

                if (config != null)
                {
                    var configDbBackups = await config.GetDbBackupsAsync();

                    return configDbBackups?.ToModel();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reason: Failed to get Serenity database backup configuration", ex);
            }

            return null;
        }

    }
}
