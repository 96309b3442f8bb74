/*
 * Looks up, deletes, lists and updates devices and data sources on the currently selected site
 * through the Serenity system and repository. Most methods read SerSystemCancellationTokenSource
 * once, check IsAuthenticated, then call GetSerSystem(...) with that source and turn the Serenity
 * objects into DrareDor models. The list methods feed pages into a PageCallbackHelper, which hands
 * batches to the caller's callback through _dispatcher, and then return whatever the helper has
 * collected. Most failures are logged rather than thrown, so callers get empty lists, null or
 * FAILED. UpdateDevices differs: it groups settings by host and awaits one UpdateDevice call per
 * host.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using System.IO.Compression;
using Dranetia.Phoenix.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;
using DevicePropertyInfo = Dranetia.Serenity.Interfaces.DevicePropertyInfo;
using Log = Dranetia.Phoenix.Common.Logging.Log;
using System.Windows.Threading;

using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public abstract partial class SerenityClientService : ISerenityClientService, IClientService
    {
        /// <summary>
        /// Maps the application device type to the corresponding Serenity device type.
        /// </summary>
        /// <param name="deviceType">Application device type</param>
        protected Dranetia.Serenity.Interfaces.DeviceType GetDeviceType(DeviceType deviceType)
        {
            // One-to-one mapping with three renamed cases: IoModule, IoInput and IoOutput become
            // IO, Input and Output.
            switch (deviceType)
            {
                case DeviceType.Camera:
                    return Dranetia.Serenity.Interfaces.DeviceType.Camera;
                case DeviceType.Player:
                    return Dranetia.Serenity.Interfaces.DeviceType.Player;
                case DeviceType.ArchiveExporter:
                    return Dranetia.Serenity.Interfaces.DeviceType.ArchiveExporter;
                case DeviceType.Recorder:
                    return Dranetia.Serenity.Interfaces.DeviceType.Recorder;
                case DeviceType.IoModule:
                    return Dranetia.Serenity.Interfaces.DeviceType.IO;
                case DeviceType.IoInput:
                    return Dranetia.Serenity.Interfaces.DeviceType.Input;
                case DeviceType.IoOutput:
                    return Dranetia.Serenity.Interfaces.DeviceType.Output;
                case DeviceType.Sensor:
                    return Dranetia.Serenity.Interfaces.DeviceType.Sensor;
                case DeviceType.Panel:
                    return Dranetia.Serenity.Interfaces.DeviceType.Panel;
                case DeviceType.PassiveAnalyticsPanel:
                    return Dranetia.Serenity.Interfaces.DeviceType.PassiveAnalyticsPanel;
                // Sps is mapped to the Serenity Matrix type; the names differ, so searching by
                // name will not find this pairing.
                case DeviceType.Sps:
                    return Dranetia.Serenity.Interfaces.DeviceType.Matrix;
                case DeviceType.ArchivePool:
                    return Dranetia.Serenity.Interfaces.DeviceType.ArchivePool;
                case DeviceType.MonitorDecoder:
                    return Dranetia.Serenity.Interfaces.DeviceType.MonitorDecoder;
                case DeviceType.Encoder:
                    return Dranetia.Serenity.Interfaces.DeviceType.Encoder;
                case DeviceType.Monitor:
                    return Dranetia.Serenity.Interfaces.DeviceType.Monitor;
                // Every value without a case, DeviceType.All included, becomes Unknown.
                // GetAllDevicesAsync avoids this for All by passing no type filter, but
                // DeleteDevice would pass Unknown as the filter if given All.
                default:
                    return Dranetia.Serenity.Interfaces.DeviceType.Unknown;
            }
        }

        /// <summary>
        /// Returns the client info for Serenity client which has format "clientId\ipaddress". If unable to get ipAddress this returns only client ID.
        /// </summary>
        /// <returns>String representation of client info.</returns>
        private string GetClientInfo()
        {
            // With no network available, the DNS lookup is skipped and the bare client ID is
            // returned.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return CLIENT_ID;
            }

            string ipAddress = Dns.GetHostEntry(Dns.GetHostName()).AddressList
                              .FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork)?.ToString();

            return (ipAddress != null) ? $"{CLIENT_ID}\\{ipAddress}" : CLIENT_ID;
        }

        private async Task<DeleteSerDeviceResponseType> DeleteDevice(string deviceId, DeviceType? deviceType = null)
        {
         // The token source is read once so the query and the delete both run against the same
         // source, even if the property changes meanwhile.
         var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            try
            {
                // Looks up the device by ID, with the type filter only when a type is given.
                // DeviceEmbedOptions.None is enough because only the device handle is needed, and
                // only the first match is deleted.
                IList<ISerDevice> response =  await GetSerSystem(systemCancellationTokenSource).GetDevicesAsync(deviceId, deviceType != null ? (Dranetia.Serenity.Interfaces.DeviceType?)GetDeviceType((DeviceType)deviceType) : null , Dranetia.Serenity.Interfaces.DeviceEmbedOptions.None, null, DISPLAY_PAGE_SIZE);
                if (response != null && response.Any())
                {
                    // DeleteDeviceAsync reports success as a bool, which is turned into DELETED or
                    // FAILED.
                    return await response[0].DeleteDeviceAsync() ? DeleteSerDeviceResponseType.DELETED :  DeleteSerDeviceResponseType.FAILED;
                }
                else
                {
                    // A null or empty lookup result means the ID (and type, if given) matched
                    // nothing on the site.
                    return DeleteSerDeviceResponseType.NOT_FOUND;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from either the lookup or the delete are logged with the site address
                // and fall through to FAILED below.
                Log.Error("Failed to delete device from the VX site with Ip address " + _siteManager.SelectedSite.Address, ex);
            } 
            return DeleteSerDeviceResponseType.FAILED;
        }

      

        /// <summary>
        /// Streams every matching device on the selected site to pageCallback in batches and also
        /// returns the full list. deviceId narrows the query to one device, deviceType All means no
        /// type filter, and selectedTags filters by tag names.
        /// </summary>
        private async Task<IList<DrareDorDeviceModel>> GetAllDevicesAsync(string deviceId = null, DeviceType deviceType = DeviceType.All, Action<IList<DrareDorDeviceModel>> pageCallback = null, IList<string> selectedTags = null)
        {
            // The site's tag list is fetched only when a tag filter is given; otherwise allTags
            // stays null for the query.
            List<ISerTag> allTags = null;
            IList<DrareDorDeviceModel> results = new List<DrareDorDeviceModel>();
            CancellationTokenSource cts = SerSystemCancellationTokenSource;
            // The helper batches models at DISPLAY_PAGE_SIZE and posts them to pageCallback
            // through _dispatcher at Background priority; the using block disposes it when the
            // method exits.
            using (PageCallbackHelper<DrareDorDeviceModel> pageCallbackHelper = new PageCallbackHelper<DrareDorDeviceModel>(_dispatcher, pageCallback,
                                                                                    DISPLAY_PAGE_SIZE, DispatcherPriority.Background, true))
            {
                try
                {
                    if (IsAuthenticated)
                    {
                     // Read once before paging, so every model built during this call carries the
                     // same site ID.
                     string siteId = _siteManager.SelectedSite.SystemId;

                        if (selectedTags != null)
                        {
                            allTags = (await this.GetSerRepository(cts).Tags.GetAll()).ToList();
                        }

                        Dranetia.Serenity.Interfaces.DeviceType? deviceTypeInfo = null;
                        // All leaves deviceTypeInfo null instead of mapping it, since
                        // GetDeviceType would turn All into Unknown.
                        if (deviceType != DeviceType.All)
                        {
                            deviceTypeInfo = GetDeviceType(deviceType);
                        }

                        // DeviceEmbedOptions.All is requested so each ISerDevice carries its
                        // embedded details when wrapped in a DrareDorDeviceModel; the page
                        // callback returns true after every page.
                        await GetSerSystem(cts).GetDevicesAsync(deviceId, deviceTypeInfo: deviceTypeInfo, embedOptions: Dranetia.Serenity.Interfaces.DeviceEmbedOptions.All,
                                                                              pageCallback: (Dranetia.Serenity.Utils.PageData<Dranetia.Serenity.Interfaces.ISerDevice> pageData) =>
                                                                              {
                                                                                  foreach (var device in pageData.Data)
                                                                                  {
                                                                                      DrareDorDeviceModel serDevice = new DrareDorDeviceModel(siteId, device);
                                                                                      if (serDevice != null)
                                                                                      {
                                                                                          pageCallbackHelper.Add(serDevice);
                                                                                      }
                                                                                  }
                                                                                  return true;
                                                                              },
                                                                              pageSize: DISPLAY_PAGE_SIZE, tags: selectedTags, allTags: allTags);
                    }
                    else
                    {
                        // When not authenticated nothing is queried, and the method still returns
                        // what the helper holds, which is empty.
                        Log.Error("Not authenticated with Vx system with ip address : " + _siteManager.SelectedSite.Address + ".");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Exception occurred while getting all devices async.", ex);
                }

                // Reached after success and after a logged exception alike, so a failure partway
                // through still returns the devices added before it.
                results.AddRange(pageCallbackHelper.Done());
                return results;
            }
        }

        /// <summary>
        /// Method isused to get SerenityDevice report async.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <returns>ISerDevice.</returns>
        private async Task<ISerDevice> GetDeviceAsync(string deviceId)
        {
            // Single-device lookup; like the other methods it reads the shared token source once.
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;

            try
            {
                if (IsAuthenticated)
                {
                    // No type filter: the device is matched by ID alone.
                    Dranetia.Serenity.Interfaces.DeviceType? deviceTypeInfo = null;
                    string siteId = _siteManager.SelectedSite.SystemId;

                    // With no page callback the devices come back as a list, and embedding All
                    // loads the full device details.
                    var devices = await GetSerSystem(systemCancellationTokenSource).GetDevicesAsync(deviceId, deviceTypeInfo: deviceTypeInfo, embedOptions: Dranetia.Serenity.Interfaces.DeviceEmbedOptions.All,
                                                                                pageCallback: null,
                                                                                pageSize: DISPLAY_PAGE_SIZE);
                    // Returns the first match or null if the list is null or empty.
                    return devices?.FirstOrDefault();
                }
                else
                {
                    Log.Error("Not authenticated with Vx system with ip address : " + _siteManager.SelectedSite.Address + ".");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting the device details.", ex);
            }

            // Null covers three cases: not authenticated, an exception, or no device found.
            return null;
        }

        /// <summary>
        /// Is device initializing.
        /// </summary>
        /// <param name="deviceId">Device Id.</param>
        /// <returns>Device status</returns>
        public async Task<bool?> IsDeviceInitializingAsync(string deviceId)
        {
            // Reads the device's status and reports whether Initializing is among its status
            // flags.
            var systemCancellationTokenSource = SerSystemCancellationTokenSource;
            // Null means unknown: not authenticated, an error, no matching device, or a device
            // with no status.
            bool? initializing = null;

            try
            {
                if (IsAuthenticated)
                {
                    // DeviceEmbedOptions.None is enough here because only Status is read.
                    var devices = await GetSerSystem(systemCancellationTokenSource).GetDevicesAsync(deviceId, deviceTypeInfo: null, embedOptions: Dranetia.Serenity.Interfaces.DeviceEmbedOptions.None,
                                                                                  pageCallback: null,
                                                                                  pageSize: DISPLAY_PAGE_SIZE);
                    var status = devices?.FirstOrDefault()?.Status;

                    if (status != null)
                    {
                        // Status can hold several values; the result is true when Initializing is
                        // one of them, whatever the others are.
                        initializing = status.Contains(Dranetia.Serenity.Interfaces.DeviceStatus.Initializing);
                    }
                }
                else
                {
                    Log.Error("Not authenticated with Vx system with ip address : " + _siteManager.SelectedSite.Address + ".");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting the device details.", ex);
            }

            return initializing;
        }

        /// <summary>
        /// Lists devices of all types with no ID filter, passing tags as the tag filter, so the
        /// site's tag list is fetched only when tags is not null.
        /// </summary>
        public async Task<IList<DrareDorDeviceModel>> GetAllDevicesByTagsAsync(Action<IList<DrareDorDeviceModel>> pageCallback = null,
            IList<string> tags = null)
        {
            return await GetAllDevicesAsync(null,DeviceType.All, pageCallback,tags);
        }

        /// <summary>
        /// Unlike the other methods, this one creates a new CancellationTokenSource instead of
        /// using SerSystemCancellationTokenSource. It has no authentication check and no catch, so
        /// exceptions reach the caller.
        /// </summary>
        public Task<IEnumerable<ISerDataSource>> GetDataSourcesByDataSourceNumbersAsync(IEnumerable<int> dataSourceNumbers, Func<PageData<ISerDataSource>, bool> pageCallback = null)
        {
            var systemCancellationTokenSourceSource = new CancellationTokenSource();
            return GetSerSystem(systemCancellationTokenSourceSource).GetDataSourcesByDataSourceNumbersAsync(dataSourceNumbers, pageCallback);
        }

        /// <summary>
        /// Builds DrareDorDataSourceModel objects for the site's data sources. Each one is linked
        /// to a shared device model, a text list of its device's data sources and its known data
        /// storages, and each model goes into pageCallbackHelper. token is the caller's
        /// cancellation, checked per item; the Serenity calls themselves use the shared source.
        /// </summary>
        private async Task<IList<DrareDorDataSourceModel>> GetAllDataSourcesAsync(CancellationToken token, IList<Dranetia.Phoenix.Common.Components.TagSelector.ITagModel> tagFilter, string dataSourceId,
            PageCallbackHelper<DrareDorDataSourceModel> pageCallbackHelper, int pageSize = DISPLAY_PAGE_SIZE, bool embedDataStorageDetails = true,
            bool restrictAggregatedDevices = false, DataSourceType type = DataSourceType.Unknown)
        {
            // The OperationCanceledException thrown by a cancelled token is caught below with all
            // other exceptions. Cancellation is therefore logged and the partial results returned,
            // not propagated.
            try
            {
                CancellationTokenSource cts = SerSystemCancellationTokenSource;
                if (IsAuthenticated)
                {
                    // Checked before the storage and tag queries so a cancelled request does not
                    // start them.
                    if (token.IsCancellationRequested)
                    {
                        token.ThrowIfCancellationRequested();
                    }
                   string siteId = _siteManager.SelectedSite.SystemId;
                    // Storages are fetched once per call and later matched by ID against each data
                    // source's embedded storages.
                    List<DrareDorDataStorageModel> availableDataStorages = await GetAllDataStorages(false, restrictAggregatedDevices);

                    string dataSourceType = null;
                    // Only Audio and Video become a type filter string; every other type leaves it
                    // null.
                    switch (type)
                    {
                        case DataSourceType.Audio:
                            dataSourceType = "audio";
                            break;
                        case DataSourceType.Video:
                            dataSourceType = "video";
                            break;
                        default:
                            dataSourceType = null;
                            break;
                    }

                    // Caches device models by SiteDeviceId so a device embedded in several data
                    // sources is modeled once and shared. Lookups use the embedded device's Id
                    // against that key.
                    var devices = new KeyedList<string, DrareDorDeviceModel>(device => device.SiteDeviceId);

                    // The full tag list is always fetched and passed as allTags, while the filter
                    // itself is only the names from tagFilter.
                    var tags = await GetSerRepository(cts).Tags.GetAll();
                    await GetSerSystem(cts).GetAllDataSourcesAsync(dataSourceId,
                        embedDataStorageDetails, tags: tagFilter?.Select(tag => tag.Name).ToList(),
                        pageCallback: (Dranetia.Serenity.Utils.PageData<Dranetia.Serenity.Interfaces.ISerDataSource> pageData) =>
                    {
                        foreach (var dataSourceInfo in pageData.Data)
                        {
                            if (token.IsCancellationRequested)
                            {
                                token.ThrowIfCancellationRequested();
                            }
                            //Remove/Add/Modify device parameters
                            if (dataSourceInfo.EmbeddedDevice != null)
                            {
                                // The first data source that embeds a device creates its model;
                                // later data sources for the same device reuse it through Find
                                // below.
                                if (!devices.ContainsKey(dataSourceInfo.EmbeddedDevice?.Id))
                                {
                                    devices.Add(new DrareDorDeviceModel(_siteManager.SelectedSite.SystemId,
                                        dataSourceInfo.EmbeddedDevice));
                                }
                            }

                            //Remove/Add/Modify data source parameters

                            var deviceDataSources = pageData.Data.Where(dataSource => string.Equals(dataSource.DeviceId, dataSourceInfo.DeviceId));

                            // Sibling data sources are taken only from the current page, so
                            // siblings on other pages are not counted. Each is rendered as "Name
                            // (Type)" with all spaces removed, then de-duplicated and sorted, e.g.
                            // name "Cam 1" of type Video gives "Cam1(Video)".
                            IEnumerable<string> dataSourceDetails = new List<string>();
                            if (deviceDataSources != null)
                            {
                                dataSourceDetails = deviceDataSources.Select(dataSource =>
                                       (dataSource.Name.ToString() + " (" + dataSource.DataSourceType.ToString() + ")").Replace(" ", string.Empty));
                                dataSourceDetails = dataSourceDetails.Distinct().OrderBy(details => details);
                            }

                            // True when the device has more than one distinct entry, e.g.
                            // "Cam1(Video)" and "Mic(Audio)" gives true, while two identical
                            // entries collapse to one and give false.
                            bool deviceHasMultiDataSources = (dataSourceDetails != null && dataSourceDetails?.Count() > 1);
                            // The device model comes from the cache and is null when the data
                            // source has no embedded device.
                            DrareDorDataSourceModel dataSourceModel = new DrareDorDataSourceModel(dataSourceInfo,
                                devices.Find(dataSourceInfo.EmbeddedDevice?.Id), deviceHasMultiDataSources);

                            // Each entry is followed by a newline, including the last, e.g.
                            // "Cam1(Video)" and "Mic(Audio)" give "Cam1(Video)\nMic(Audio)\n" with
                            // the platform newline.
                            string dataSourceFullDetails = string.Empty;
                            dataSourceDetails?.ForEach(dataSourceFullName =>
                            {
                                dataSourceFullDetails += dataSourceFullName + System.Environment.NewLine;
                            });

                            // The text is only stored when the model has DeviceDetails, which is
                            // not the case for every data source.
                            if (dataSourceModel.DeviceDetails != null)
                            {
                                dataSourceModel.DeviceDetails.DataSourceDetails = dataSourceFullDetails;
                            }

                            //Handle multiple data storage details.
                            dataSourceModel.EmbeddedDataStorages = new List<DrareDorDataStorageModel>();
                            // The storage list was just set to an empty list, so a data source
                            // with no storages ends up with an empty list, not null. Only embedded
                            // storages whose ID matches one in availableDataStorages are kept, as
                            // the shared model instances from that list; other storages are
                            // dropped.
                            if (dataSourceInfo.EmbeddedDataStorages != null && dataSourceInfo.EmbeddedDataStorages.Any())
                            {
                                foreach (var dataStorage in dataSourceInfo.EmbeddedDataStorages)
                                {
                                    var matchingDataStorage = availableDataStorages.FirstOrDefault(dataStorageInfo => dataStorageInfo.ID.Equals(dataStorage.ID));
                                    if (matchingDataStorage != null)
                                    {
                                        dataSourceModel.EmbeddedDataStorages.Add(matchingDataStorage);
                                    }
                                }
                            }

                            // Models reach the helper in page order, one per data source.
                            pageCallbackHelper.Add(dataSourceModel);
                        }
                        return true;
                    },
                        pageSize: pageSize, allTags: tags.ToList(), restrictAggregatedDevices: restrictAggregatedDevices,
                        dataSourceType: dataSourceType, embedDeviceDetails: true, embedDeviceProperties: false);
                }
                else
                {

                    Log.Error("Not authenticated with Vx system with ip address : " + _siteManager.SelectedSite.Address + ".");
                }
            }
            catch (Exception ex)
            {
                // Covers cancellation as well as query failures; either way the items gathered so
                // far are returned below.
                Log.Error("Exception occurred while getting all data source details.", ex);
            }

            // Returned after success, failure or cancellation alike.
            return pageCallbackHelper.Done();
        }

        /// <summary>
        /// Collects the raw ISerDataSource objects with no tag filter and no model building or
        /// storage matching. Note that restrictAggregatedDevices defaults to true here but to false
        /// in GetAllDataSourcesAsync.
        /// </summary>
        private async Task<IList<Dranetia.Serenity.Interfaces.ISerDataSource>> GetAllSerDataSourcesAsync(CancellationToken token, string dataSourceId,
            PageCallbackHelper<Dranetia.Serenity.Interfaces.ISerDataSource> pageCallbackHelper, int pageSize = DISPLAY_PAGE_SIZE, bool embedDataStorageDetails = true,
            bool restrictAggregatedDevices = true)
        {
            try
            {
                var cts = SerSystemCancellationTokenSource;
                if (IsAuthenticated)
                {
                    if (token.IsCancellationRequested)
                    {
                        token.ThrowIfCancellationRequested();
                    }

                    await GetSerSystem(cts).GetAllDataSourcesAsync(dataSourceId,
                        embedDataStorageDetails, tags: null,
                        pageCallback: (Dranetia.Serenity.Utils.PageData<Dranetia.Serenity.Interfaces.ISerDataSource> pageData) =>
                        {
                            foreach (var dataSourceInfo in pageData.Data)
                            {
                                // Cancellation is checked per data source; the exception it throws
                                // is caught and logged below, like any other.
                                if (token.IsCancellationRequested)
                                {
                                    token.ThrowIfCancellationRequested();
                                }
                                // Items are added unchanged, in page order.
                                pageCallbackHelper.Add(dataSourceInfo);
                            }
                            return true;
                        },
                        pageSize: pageSize,
                        restrictAggregatedDevices: restrictAggregatedDevices, embedDeviceDetails: true, embedDeviceProperties: false);
                }
                else
                {

                    // Not authenticated: nothing is queried and the helper's empty result is
                    // returned.
                    Log.Error("Not authenticated with Vx system with ip address : " + _siteManager.SelectedSite.Address + ".");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while getting all data source details.", ex);
            }

            // Returns the items added before any failure or cancellation.
            return pageCallbackHelper.Done();
        }

        /// <summary>
        /// Updates device settings grouped by host and returns the responses of the failed updates.
        /// </summary>
        /// <param name="deviceSettingValues">Device setting values to apply.</param>
        /// <returns>Failed update responses.</returns>
        public virtual async Task<IList<DeviceUpdateResponseModel>> UpdateDevices(IList<DeviceSettingValueModel> deviceSettingValues)
        {
            // Groups settings by HostID so each host gets one update call, e.g. settings for hosts
            // A, A, B lead to two calls, A with two settings. HostID must not be null because
            // Dictionary rejects null keys.
            var settingsByHost = new Dictionary<string, List<DeviceSettingValueModel>>();
            foreach (var settingValue in deviceSettingValues)
            {
                if (!settingsByHost.ContainsKey(settingValue.HostID))
                {
                    settingsByHost[settingValue.HostID] = new List<DeviceSettingValueModel>();
                }
                settingsByHost[settingValue.HostID].Add(settingValue);
            }

            List<DeviceUpdateResponseModel> failedResponses = new List<DeviceUpdateResponseModel>();
            foreach (var hostSettings in settingsByHost)
            {
                // Hosts are updated one after another; each call is awaited before the next
                // starts, and an exception from UpdateDevice is not caught here.
                DeviceUpdateResponseModel response = await UpdateDevice(hostSettings.Key, hostSettings.Value);
                // Only failed responses are kept, so an empty result means every host reported
                // success.
                if (!response.Result)
                {
                    failedResponses.Add(response);
                }
            }

            return failedResponses;
        }
    }
}
