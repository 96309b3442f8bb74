/*
 * Reads analytic behaviors from the connected system, triggers device discovery, applies device
 * settings and refreshes devices, all through the shared system handle that GetSerSystem builds
 * from SerSystemCancellationTokenSource. Each path checks IsAuthenticated first and acts only on
 * an authenticated connection. Discovery goes through GetSerDiscovery, which both the private
 * trigger and the public model getter share. Error handling differs by method: behavior lookup and
 * refresh log failures and return whatever they collected, discovery rethrows only
 * ServiceUnavailableException, and setting configuration logs and rethrows every exception.
 */
#region Using Directives

using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.DataTypes.Exceptions;
using Dranetia.Phoenix.DataTypes.Ptz;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.Settings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

#endregion Using Directives

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        #region Methods

        public async Task<IList<AnalyticBehaviorModel>> GetAllAnalyticConfigBehaviorsAsync(AnalyticBehaviorType? behaviorType)
        {
            // The same token source is passed to GetSerSystem here and in the other methods below,
            // so they all work against one shared system handle.
            var cancellationToken = SerSystemCancellationTokenSource;

            var results = new List<AnalyticBehaviorModel>();

            try
            {
                var serSystem = GetSerSystem(cancellationToken);
                // Only data sources that carry analytic configs are fetched; a source whose
                // embedded config list is still null is skipped on the next lines.
                IList<ISerDataSource> dataSources = await serSystem.GetDataSourcesWithAnalyticConfigsAsync();
                foreach (var ds in dataSources)
                {
                    var analyticConfigs = ds.EmbeddedAnalyticConfigs?.AnalyticConfigs;
                    if (analyticConfigs == null) continue;

                    // Presets are resolved once per data source, so every behavior of that source
                    // shares one preset lookup; sources without an embedded PTZ controller keep
                    // ptzPresets null.
                    IList<IPreset> ptzPresets = null;
                    if (ds.EmbeddedPtzController != null)
                    {
                        SerPtzPresets serPresets = null;
                        try
                        {
                            serPresets = await ds.EmbeddedPtzController.GetPtzPresetsAsync();
                        }
                        catch (Exception e)
                        {
                            //bug 43847: For a third part ptz, SerPtzController.GetPtzPresetsAsync() seems not work if belong to BasicPtz
                            Log.DebugException(e);
                        }

                        // The embedded controller's presets are used when it returned them; when
                        // the call returned null or threw, presets are fetched by device id
                        // instead, and a failure there leaves ptzPresets null.
                        if (serPresets != null)
                        {
                            ptzPresets = new List<IPreset>();

                            //Dranetia.Serenity.Resources.SerPtzPreset has a different definition from IPreset,
                            //so have to convert.
                            ptzPresets = serPresets.Items.Select(p => new Preset(p.Name, p.Description)).Cast<IPreset>().ToList();
                        }
                        else
                        {
                            try
                            {
                                ptzPresets = await GetPtzPresets(ds.DeviceId);
                            }
                            catch (Exception e)
                            {
                                Log.DebugException(e);
                            }
                        }
                    }

                    foreach (var serAnalyticConfig in analyticConfigs)
                    {
                        // A null behaviorType means no filter, so every behavior of each config is
                        // returned.
                        var serAnalyticBehaviors = behaviorType.HasValue ?
                            serAnalyticConfig.AnalyticBehaviors.Where(ab => ab.BehaviorType == behaviorType.Value) : serAnalyticConfig.AnalyticBehaviors;

                        // AddRange enumerates the lazy Select at once, so each lambda runs while
                        // ds and ptzPresets still belong to the current data source.
                        results.AddRange(serAnalyticBehaviors.Select(serAnalyticBehavior =>
                        {
                            AnalyticBehaviorModel analyticBehavior = serAnalyticBehavior.ToAnalyticBehaviorModel();

                            if (ds.EmbeddedDevice != null)
                            {
                                // The device model is tied to the system's ID as well as the
                                // embedded device, and is only set when the data source has an
                                // embedded device.
                                analyticBehavior.AssociatedDevice = new DrareDorDeviceModel(serSystem.ID, ds.EmbeddedDevice);
                            }

                            analyticBehavior.AssociatedDataSource = new DrareDorDataSourceModel(ds);
                            analyticBehavior.AssociatedPresetId = serAnalyticConfig.PtzPresetName;

                            // When the preset id is present, its display name is resolved. For
                            // example, a PtzPresetName of "3" with a preset whose Id is "3" and
                            // Name is "Gate" gives "Gate". With no match, or no presets at all,
                            // the name falls back to "3".
                            if (analyticBehavior.AssociatedPresetId.HasValue())
                            {
                                var presetName = ptzPresets?.FirstOrDefault(p => string.Equals(p.Id, analyticBehavior.AssociatedPresetId))?.Name;
                                analyticBehavior.AssociatedPresetName = presetName ?? analyticBehavior.AssociatedPresetId;
                            }

                            return analyticBehavior;
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure stops the loop but is only logged, so callers receive the behaviors
                // gathered from data sources handled before the error.
                Log.WarnException(e);
            }

            return results;
        }

        private async Task DoDiscovery(bool isUpnpSelected, bool isOnvifSelected, List<SerDeviceSearch> hosts, CancellationTokenSource cts)
        {
            if (!IsAuthenticated)
            {
                Log.Warn($"Attempting to do discovery when not connected to a system.");
                return;
            }

            try
            {
                var serDiscovery = await GetSerDiscovery();

                // An explicit host list takes precedence; the UPnP and ONVIF flags are only used
                // when the list is null or empty.
                if (hosts != null && hosts.Any())
                {
                    await serDiscovery.Trigger(hosts);
                }
                else
                {
                    await serDiscovery.Trigger(isUpnpSelected, isOnvifSelected);
                }
            }
            catch (ServiceUnavailableException)
            {
                // ServiceUnavailableException is passed up to the caller, while every other
                // failure is logged against the selected site's address and swallowed.
                throw;
            }
            catch (Exception e)
            {
                Log.Error($"Failed to discover devices from the VX site with Ip address {_siteManager.SelectedSite.Address}", e);
            }
        }

        public async Task<DiscoverModel> GetDiscoverModel()
        {
            if (!IsAuthenticated)
            {
                Log.Warn($"Attempting to get Discovery Model when not connected to a vx system.");
                // An unauthenticated caller gets a model built on null instead of an exception;
                // GetSerDiscovery can also yield null on error, so the model may receive null on
                // either path.
                return new DiscoverModel(null);
            }

            return new DiscoverModel(await GetSerDiscovery());
        }

        private async Task<ISerDiscovery> GetSerDiscovery()
        {
            if (!IsAuthenticated)
            {
                // Unlike the public callers, this throws when unauthenticated; both callers check
                // IsAuthenticated before reaching it.
                throw new InvalidOperationException("Must connect to a VX System.");
            }

            try
            {
                var cancellationToken = SerSystemCancellationTokenSource;
                return await GetSerSystem(cancellationToken).GetDiscovery();
            }
            catch (Exception e)
            {
                Log.Error("Error getting discovery resource", e);
            }

            // Errors from the system are logged and turned into a null result.
            return null;
        }

        private async Task<List<ServiceResponse>> SetConfigInternal(IList<DeviceSettingValueModel> configurations)
        {
            var cts = SerSystemCancellationTokenSource;
            var responses = new List<ServiceResponse>();

            try
            {
                foreach (var deviceSetting in configurations)
                {
                    var deviceModel = deviceSetting.ConfigItem as DrareDorDeviceModel;
                    // Device renames are handled here, before the general processor runs; they
                    // apply only to settings whose item is a device model and whose parent setting
                    // name is exactly "Device Name".
                    if (deviceModel != null && deviceSetting.ParentSetting.Name == "Device Name")
                    {
                        if (IsAuthenticated)
                        {
                            //device name only.
                            //only this criteria has been considered as valid condition to change device name(another supportted criteria is Overlay)
                            var serSystem = GetSerSystem(cts);
                            // The device is looked up by its site device id and the first match is
                            // renamed and saved; a successful rename adds no response in this
                            // loop.
                            var devices = await serSystem.GetDevicesAsync(deviceModel.SiteDeviceId, null, default(DeviceEmbedOptions), null, DISPLAY_PAGE_SIZE);
                            var device = devices.FirstOrDefault();
                            if (device != null)
                            {
                                device.Name = deviceSetting.Value.ToString();
                                await device.SaveAsync();
                            }
                            else
                            {
                                responses.Add(new ServiceResponse { HostId = deviceSetting.HostID, IsSuccess = false });
                                Log.Error($"Reason:Not found the device in VX site");
                            }
                        }
                        else
                        {
                            // When unauthenticated, only rename settings get a failure response;
                            // other settings get no response at all, because the processor below
                            // is also skipped.
                            responses.Add(new ServiceResponse { HostId = deviceSetting.HostID, IsSuccess = false });
                            Log.Error($"Not authenticated with Vx system with ip address : {_siteManager.SelectedSite.Address}.");
                        }
                    }
                }

                if (IsAuthenticated)
                {
                    // Every configuration, including the rename entries handled above, is passed
                    // to the settings processor, and its responses are appended after any rename
                    // failures.
                    var settingProcessor = new SettingsProcessor(GetSerSystem(cts), SerSystemCancellationTokenSource);
                    var apiResponses = await settingProcessor.SetConfig(configurations);
                    responses.AddRange(apiResponses);
                }
            }
            catch (Exception e)
            {
                Log.Error("An error was thrown when attempting to set confugrations", e);
                // Unlike the other methods here, configuration errors are rethrown after logging,
                // so callers must handle them.
                throw;
            }

            return responses;
        }

        public virtual async Task<IList<DrareDorDeviceModel>> RefreshDevices(IList<string> idList, CancellationToken cancellationToken)
        {
            var devices = new List<DrareDorDeviceModel>();

            try
            {
                // The else branch runs both when unauthenticated and when idList is null or empty,
                // logging the same message in each case.
                if (IsAuthenticated && idList?.Any() == true)
                {
                    // Each id is looked up, refreshed on the server, then read again through
                    // GetDevice so the returned model reflects the refreshed state. A missing
                    // device throws, and cancellation is checked between each step.
                    async Task<DrareDorDeviceModel> device(string deviceId)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        var loadedDevice = await GetDeviceAsync(deviceId);
                        cancellationToken.ThrowIfCancellationRequested();
                        if (loadedDevice == null)
                            throw new InvalidOperationException($"Could not find device with ID={deviceId}");

                        await loadedDevice.RefreshAsync().AllowCancelToInterrupt(cancellationToken);
                        cancellationToken.ThrowIfCancellationRequested();

                        return await GetDevice(deviceId);
                    }

                    // Distinct removes duplicate ids so no device is refreshed twice; ToArray
                    // starts every refresh at once.
                    var completedDeviceRetrieval =
                        (from id in idList.Distinct()
                         select device(id))
                        .ToArray();

                    // Task.WhenAll throws if any single refresh fails or is cancelled; the catch
                    // below then logs it and the method returns an empty list, not a partial one.
                    // Null results from GetDevice are dropped.
                    var refreshedDevices = (await Task.WhenAll(completedDeviceRetrieval)).Where(m => m != null);

                    devices.AddRange(refreshedDevices);
                }
                else
                {
                    Log.Error($"Not authenticated with Vx system with ip address : {_siteManager.SelectedSite?.Address}.");
                }
            }
            catch (Exception e)
            {
                // Cancellation also lands here, so callers see an empty list rather than an
                // OperationCanceledException.
                Log.Error("Exception occurred while refreshing devices async.", e);
            }

            return devices;
        }

        #endregion Methods
    }
}
