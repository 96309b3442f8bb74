/*
 * Builds the tree of setting groups shown for one or more selected devices or data sources, and
 * records whether that load finished, succeeded or was cancelled. LoadConfig runs
 * LoadConfigInternal, which first builds a details group, then starts one config fetch per device
 * and per video stream in parallel, merging every returned setting into the shared tree through
 * AddSetting. After that it adds driver, analytics, traffic and retention groups when a camera is
 * selected, and then analytic-engine and tag groups. AddSetting uses a quick lookup so that a
 * setting coming from several items becomes one entry: its values collect per item and its choices
 * shrink to those common to all. One cancellation token is checked throughout, and the finished
 * tree is published in LoadedConfig only if that token was not cancelled.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.ThermalEtd;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.RetentionLimits;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Tags;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Draredor;
using AnalyticObjectType = Draredor.AnalyticObjectType;

using DataSourceType = Dranetia.Phoenix.Common.Model.DataSourceType;

using DataStorageType = Dranetia.Serenity.Interfaces.DataStorageType;

using DeviceState = Dranetia.Phoenix.Common.Model.DeviceState;

using LicenseStateType = Dranetia.Phoenix.DrareDor.Models.LicenseStateType;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    /// <summary>
    /// Holds the state of one settings load for the items in Devices: the tree being built, the
    /// lookup used to merge settings, the expanded groups, and the success, cancellation and
    /// loading flags that callers read after LoadConfig returns.
    /// </summary>
    public class ConfigLoadRequest
    {
        /// <summary>
        /// Starts true. LoadConfigForDevice sets it false once any fetch returns no settings, and
        /// the finally block of LoadConfigInternal sets it false if the token is cancelled by that
        /// point. A cancelled load therefore reports false here.
        /// </summary>
        public bool IsAllSuccess { get; private set; } = true;

        private readonly ConfigLoader _loader;
        /// <summary>
        /// Shared by every step of the load. Loops test IsCancelled and break early. Steps that
        /// make network calls use ThrowIfCancellationRequested instead, and the resulting
        /// OperationCanceledException is caught and logged either in that step or in
        /// LoadConfigInternal.
        /// </summary>
        private readonly CancellationToken _cancelToken;

        /// <summary>
        /// Supplies the master driver list; every entry in it is offered as a choice in the driver
        /// setting.
        /// </summary>
        private readonly IDriverListManager _driverManager;
        /// <summary>
        /// May be null. Most loaders test it first and leave out their group when it is absent.
        /// </summary>
        private readonly ISerenityClientService _serenityClient;
        /// <summary>
        /// Passed unchanged to the loader's GetConfig for every device fetch and every stream
        /// fetch.
        /// </summary>
        private readonly bool _allowCache;
        /// <summary>
        /// Used for the driver check and the analytic session fetch of the licensed feature.
        /// </summary>
        private readonly IClientServiceRouter _clientServiceRouter;

        /// <summary>
        /// A value of zero or below means no cap. A positive value limits how many of one device's
        /// data sources GetConfigSettingsForDataSource takes.
        /// </summary>
        public int MaxDataSourcesPerDevice => _loader.AppEnvironment.MaxDataSourcesPerDevice;

        /// <summary>
        /// The selection being loaded. It can hold DrareDorDeviceModel or DrareDorDataSourceModel
        /// items, and many branches below choose their behaviour by whether Count is exactly one.
        /// </summary>
        public IList<ICanConfig> Devices { get; }

        /// <summary>
        /// Passed to every quick-lookup call, so how the lookup matches settings from different
        /// items depends on whether more than one item is selected.
        /// </summary>
        public bool GroupSettingsByName => Devices.Count > 1;

        /// <summary>
        /// Stays null until a load completes without cancellation. IsSuccess, FlattenAllGroups and
        /// DefaultExpandedGroups all read it, and the last two need it to be set.
        /// </summary>
        public IList<RootSettingGroupModel> LoadedConfig { get; private set; }

        /// <summary>
        /// True once an uncancelled load has stored a tree. This holds even for an empty tree, or
        /// for a partial one built before an exception was logged, because LoadConfigInternal
        /// returns its list in those cases as well.
        /// </summary>
        public bool IsSuccess => LoadedConfig != null;

        /// <summary>
        /// Reads the token live, so the value can change between two checks within the same load.
        /// </summary>
        public bool IsCancelled => _cancelToken.IsCancellationRequested;

        /// <summary>
        /// True for the whole span of LoadConfig and cleared in its finally block, whether the
        /// method returns or throws.
        /// </summary>
        public bool IsLoading { get; private set; }

        /// <summary>
        /// Filled through _loader.SetIsExpanded as each group is created, and read by
        /// DefaultExpandedGroups to decide whether a default expansion is needed.
        /// </summary>
        public HashSet<DeviceSettingGroupModel> ExpandedGroups { get; } = new HashSet<DeviceSettingGroupModel>();

        /// <summary>
        /// True when any group in the loaded tree has an expansion state the user changed. It needs
        /// LoadedConfig to be set, because FlattenAllGroups enumerates it.
        /// </summary>
        public bool SaveExpandedGroups => FlattenAllGroups().Any(g => g.IsExpandedDirty);

        public bool IsRefreshRecorderAssignment { get; set; }

        #region Locks

        /// <summary>
        /// Dictionary to make finding Setting to append info to quick.
        /// </summary>
        private readonly SettingQuickLookup _settingQuickLookup = new SettingQuickLookup();

        /// <summary>
        /// Covers only the lookup and creation of root groups in AddSetting, so concurrent device
        /// fetches do not each add a root group with the same name. The rest of AddSetting runs
        /// outside this lock.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Covers the copy of schema flags and the intersection of available values in AddSetting,
        /// for the case where one setting is merged from several items at the same time.
        /// </summary>
        private readonly object _availableValuesLock = new object();

        #endregion

        /// <summary>
        /// Only stores its arguments; no loading starts until LoadConfig is called.
        /// </summary>
        public ConfigLoadRequest(ConfigLoader loader, IList<ICanConfig> devices, CancellationToken cancelToken, bool allowCache, IDriverListManager driverManager, ISerenityClientService serenityClient, bool isRefreshRecorderAssignment, IClientServiceRouter clientServiceRouter)
        {
            _loader = loader;
            Devices = devices;
            _cancelToken = cancelToken;
            _allowCache = allowCache;

            _driverManager = driverManager;
            _serenityClient = serenityClient;
            IsRefreshRecorderAssignment = isRefreshRecorderAssignment;
            _clientServiceRouter = clientServiceRouter;
        }

        /// <summary>
        /// Runs the whole load and returns this same instance, so the caller can read the result
        /// flags from it. Exceptions inside LoadConfigInternal are caught there, so what reaches
        /// this method is a list, possibly partial.
        /// </summary>
        public async Task<ConfigLoadRequest> LoadConfig(bool isLocalNetwork, bool disableVxRelatedFields, bool isAuthenticatedOnlyInVxSystem, bool isAtLeastOneCameraSelected)
        {
            IsLoading = true;
            try
            {
                IList<RootSettingGroupModel> result = await LoadConfigInternal(isLocalNetwork, disableVxRelatedFields, isAuthenticatedOnlyInVxSystem, isAtLeastOneCameraSelected);
                if(!IsCancelled)
                {
                    // The tree is stored only if the token is still not cancelled after the
                    // internal load. A tree built partly before a cancel is discarded, and
                    // LoadedConfig keeps its previous value.
                    LoadedConfig = result;
                }

                return this;
            }
            finally
            {
                // Logs only the first item's name, even when the load covers several items.
                Log.Debug($"[LoadConfig] Finished: {Devices?.FirstOrDefault()?.DisplayName}, IsSuccess={IsSuccess}");
                IsLoading = false;
            }
        }

        /// <summary>
        /// Builds the tree in a fixed order. First comes the details group. Next come the per-item
        /// config fetches, which are skipped when isAuthenticatedOnlyInVxSystem is true. Then, when
        /// a camera is selected, the driver, analytics, traffic and retention groups are added, and
        /// finally the analytic-engine and tag groups. An exception stops the steps that remain,
        /// but the list built so far is still returned.
        /// </summary>
        private async Task<IList<RootSettingGroupModel>> LoadConfigInternal(bool isLocalNetwork, bool disableVxRelatedFields, bool isAuthenticatedOnlyInVxSystem, bool isAtLeastOneCameraSelected)
        {
            // Set here so the return at the end has a list even if GetRootSettings throws.
            IList<RootSettingGroupModel> rootSettings = new List<RootSettingGroupModel>();

            try
            {
                // The lookup belongs to this instance. Clearing it means a second call does not
                // merge new settings into entries left over from an earlier tree.
                _settingQuickLookup.Clear();

                rootSettings = GetRootSettings(disableVxRelatedFields);

                if (!isAuthenticatedOnlyInVxSystem)
                {
                    // Both groups are created by the first device that has data sources and then
                    // reused by later devices. All streams therefore land under one root group,
                    // and with several items they also share one mixed group.
                    RootSettingGroupModel dataSourcesGroup = null;
                    DeviceSettingGroupModel mixedDataSourceGroup = null;

                    var devicesToLoadConfig = new List<DeviceSettingConfigModel>();

                    foreach (var device in Devices)
                    {
                        // Each device's own request goes to the front of the list, while its
                        // stream requests are appended. With devices A and B the list reads B, A,
                        // A's streams, B's streams. The order only affects which fetch starts
                        // first, since all of them run concurrently. A null group means AddSetting
                        // files the device's settings by ParentGroupName.
                        devicesToLoadConfig.Insert(0, new DeviceSettingConfigModel(device, device.ID, rootSettings, null));

                        // A device with no data sources adds no stream requests. If no selected
                        // item has any, the stream root group is never created.
                        if (device.DataSources?.Any() == true)
                        {
                            if (dataSourcesGroup is null)
                            {
                                string name = PhoenixStrings.StreamInterfacesGroupLabel;
                                dataSourcesGroup = new RootSettingGroupModel(RootSettingGroupType.DYNAMIC)
                                {
                                    Name = name,
                                    SortIndex = Convert.ToInt16(DeviceSettingSortIndex.VIDEO_CONFIG),
                                    ParentGroupName = null,
                                    ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_loader.Dispatcher),
                                    ParentGroup = null,
                                };

                                // Added before any stream is processed, so
                                // GetDataSourceSettingGroupModel can attach stream groups to it.
                                rootSettings.Add(dataSourcesGroup);

                                // Hands the new group to the loader's expansion handling together
                                // with ExpandedGroups; most groups in this class go through the
                                // same call when they are created.
                                _loader.SetIsExpanded(dataSourcesGroup, ExpandedGroups);
                            }

                            // mixedDataSourceGroup is passed by ref so that the mixed group made
                            // while handling the first device is reused for every later device.
                            var deviceRequests = GetConfigSettingsForDataSource(device, rootSettings, dataSourcesGroup, ref mixedDataSourceGroup);

                            devicesToLoadConfig.AddRange(deviceRequests);
                        }

                        // Checked after each device, so a cancel stops more requests from being
                        // queued. Requests already gathered still run below.
                        if (IsCancelled)
                        {
                            break;
                        }
                    }

                    Stopwatch stopwatchMain = new Stopwatch();
                    stopwatchMain.Start();

                    // Task.Run moves the fan-out off the calling context. Every request runs at
                    // the same time and feeds AddSetting, which is why that method takes locks.
                    // Awaiting WhenAll rethrows a failure from one of the requests, and the catch
                    // blocks below handle it.
                    await Task.Run(async () =>
                    {
                        await Task.WhenAll(devicesToLoadConfig.Select(d => LoadConfigForDevice(d)));
                    });
                    Log.Info($"Get Config for the {devicesToLoadConfig.Count} requests took {stopwatchMain.ElapsedMilliseconds} msecs");

                    // If no stream produced any setting, a single placeholder group labelled with
                    // UseCameraWebConfig is shown instead of an empty section.
                    if (dataSourcesGroup?.ChildSettings.Count == 0)
                    {
                        dataSourcesGroup.ChildSettings.Add(new DeviceSettingGroupModel
                        {
                            Name = PhoenixStrings.UseCameraWebConfig,
                        });
                    }
                }

                // These groups are skipped when no camera is in the selection or when the load has
                // been cancelled. The analytic-engine and tag groups after this block run in
                // either case and check cancellation themselves.
                if (isAtLeastOneCameraSelected && !IsCancelled)
                {
                    // LoadAllDrivers is synchronous and has no catch of its own, so an exception
                    // there skips every later step. The three awaited loaders after it each catch
                    // and log their own errors, so a failure in one still lets the next one run.
                    LoadAllDrivers(rootSettings, isLocalNetwork, isAuthenticatedOnlyInVxSystem);

                    await LoadAnalyticsAsync(rootSettings);

                    await LoadTrafficXpertAsync(rootSettings);

                    await LoadRetentionLimits(rootSettings);
                }

                await LoadDeviceAnalyticEngineSettingsAsync(rootSettings);

                await CreateTagsRootGroup(rootSettings);
            }
            catch (OperationCanceledException)
            {
                // A cancel from any awaited step ends the load here. The partial list is still
                // returned, but LoadConfig stores it only if the token is not cancelled.
                Log.Debug("Load config canceled.");
            }
            catch (IndexOutOfRangeException)
            {
                // This can happen if the object list gets updated while we're trying to add config to it.
                // The whole operation can be cancelled on error, so ok just to ignore out of range exceptions.
            }
            catch (Exception ex)
            {
                // Any other failure is only logged at debug level. The caller gets a partial tree,
                // and this path does not clear IsAllSuccess.
                Log.DebugException(ex);
            }
            finally
            {
                // Runs on every exit path, so a load whose token is cancelled by this point ends
                // with IsAllSuccess false.
                IsAllSuccess = !IsCancelled && IsAllSuccess;
            }

            Log.Debug($"{rootSettings.Count} root setting(s) found.");
            return rootSettings;
        }
        
        /// <summary>
        /// Builds the driver root group. When the user is not authenticated only in the VX system,
        /// it adds one driver setting with one value per DrareDorDeviceModel and the master list as
        /// its choices. On a local network it also adds one warning row per device. The group is
        /// added to the tree even if it ends up with no children.
        /// </summary>
        private void LoadAllDrivers(IList<RootSettingGroupModel> rootSettings, bool isLocalNetwork, bool isAuthenticatedOnlyInVxSystem)
        {
            Stopwatch stopWatchThread = new Stopwatch();
            stopWatchThread.Start();
            // Picks the sort-index enum member whose description equals the section title. If none
            // matches, FirstOrDefault returns the enum's default value.
            var driverParentSortIndex = Enum.GetValues(typeof(DeviceSettingSortIndex)).Cast<DeviceSettingSortIndex>().FirstOrDefault(v => v.GetDescription() == PhoenixStrings.DriverSectionTitle);

            RootSettingGroupModel driverSettingsGroup = new RootSettingGroupModel(RootSettingGroupType.DYNAMIC)
            {
                Name = PhoenixStrings.DriverSectionTitle,
                SortIndex = Convert.ToInt16(driverParentSortIndex),
                WarningText = PhoenixStrings.DriverRecorderWarning,
                IsEditable = true,
                ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_loader.Dispatcher)
            };

            // Only DrareDorDeviceModel items take part in driver assignment; data-source items are
            // ignored here.
            var devices = Devices.OfType<DrareDorDeviceModel>(); 
            bool allOfflineIfHaveDevice = true;
            if (!isAuthenticatedOnlyInVxSystem)
            {
                // A device counts as unusable when it is offline, or when it is not commissioned
                // and not on the local network. All returns true for an empty set. When this is
                // true the setting is not read-write and has type SELECTION; otherwise it is
                // read-write with type STRING. Example: one online, uncommissioned device on a
                // remote network gives true.
                allOfflineIfHaveDevice = devices.All(device => device.DeviceState == DeviceState.Offline || (!isLocalNetwork && !device.Commissioned));
                var driverAssignment = new DeviceSettingModel
                {
                    Name = PhoenixStrings.SystemDriverTitle,
                    SaveMethod = SaveMethod.UPDATE_DRIVER,
                    PropertyName = "DriverType",
                    Schema = new DeviceSettingSchemaModel
                    {
                        IsReadWrite = !allOfflineIfHaveDevice,
                        DataType = allOfflineIfHaveDevice ? SchemaDataType.SELECTION : SchemaDataType.STRING,
                        WarningText = Devices?.Count > 1 ? PhoenixStrings.ToolboxDriverWaring : string.Empty,
                        AvailableValues = new List<object>(),
                    }
                };

                // Every driver in the master list is offered as a choice, with no filtering per
                // device.
                foreach (var driver in _driverManager.MasterList)
                {
                    driverAssignment.Schema.AvailableValues.Add(driver);
                }

                driverAssignment.Values = new ConcurrentDictionary<string, DeviceSettingValueModel>();

                foreach (var configItem in Devices)
                {
                    if (configItem is DrareDorDeviceModel device)
                    {
                        // The current driver is found by an exact, case-sensitive match on the
                        // type string. A device whose type is not in the list gets a null current
                        // value.
                        var currentDriver = _driverManager.MasterList.FirstOrDefault(driver => string.Equals(driver.Type, device?.DriverType));
                        // Keyed by device ID, so each device adds one entry to the single
                        // driverAssignment object that AddSetting receives for every device.
                        driverAssignment.Values.AddOrUpdate(device?.ID, new DeviceSettingValueModel(device?.ID, device?.DriverType, currentDriver, driverAssignment));

                        // Passing the driver group explicitly keeps AddSetting from searching the
                        // root list, which does not contain this group until the end of the
                        // method.
                        AddSetting(configItem, rootSettings, driverAssignment, driverSettingsGroup);

                        // On a local network, SetWarning adds a warning row for this device under
                        // the driver group.
                        if (isLocalNetwork)
                        {
                            SetWarning(rootSettings, driverSettingsGroup, device, PhoenixStrings.RecorderDriverAssignmentWarning);
                        }
                    }
                }
            }

            // apply IsVisibleOnlyInSettingsPanel to driver assignment warning
            var childSettings = driverSettingsGroup.GetChildSettings();
            DeviceSettingModel warningModel = null;
            if (isLocalNetwork)
            {
                // Looks among the group's children for the local-network warning row that
                // SetWarning added.
                warningModel = childSettings.FirstOrDefault(setting => string.Equals(setting.WarningMessage, PhoenixStrings.RecorderDriverAssignmentWarning));
            }

            if (isAuthenticatedOnlyInVxSystem)
            {
                // When both flags are true, this search replaces the local-network result.
                warningModel = childSettings.FirstOrDefault(setting => string.Equals(setting.WarningMessage, PhoenixStrings.VxToolboxDriverAssignmentWarning));
            }

            if (warningModel is not null)
            {
                warningModel.IsVisibleOnlyInSettingsPanel = true;
            }

            // Added even when no driver rows were built, for example for a user authenticated only
            // in the VX system, so the section and its warning text still appear.
            rootSettings.Add(driverSettingsGroup);

            _loader.SetIsExpanded(driverSettingsGroup, ExpandedGroups);

            stopWatchThread.Stop();
            Log.Info($"LoadDriversRecordersAssignment for the requests took {stopWatchThread.ElapsedMilliseconds} ms");
        }

        /// <summary>
        /// Fetches the data sources of every selected item one at a time and keeps those that have
        /// an embedded data storage. The retention group is added only if at least one source
        /// qualifies. Any failure, cancellation included, is logged here and leaves the tree
        /// without the group.
        /// </summary>
        private async Task LoadRetentionLimits(IList<RootSettingGroupModel> rootSettings)
        {
            if (_serenityClient == null)
            {
                return;
            }

            try
            {
                var serDataSources = new List<ISerDataSource>();
                foreach (var device in Devices)
                {
                    foreach (var dataSourceModel in device.DataSources)
                    {
                        // Checked before each round trip, so a cancel stops further requests. The
                        // exception is caught by the catch block below.
                        _cancelToken.ThrowIfCancellationRequested();

                        var serDataSource = await _serenityClient.GetSerDataSource(dataSourceModel.ID);
                        // Comparing with true turns a null data source, a null storage list, or no
                        // embedded storage into false.
                        if (serDataSource?.EmbeddedDataStorages?.Any(ds => ds.DataStorageType == DataStorageType.Embedded) == true)
                        {
                            serDataSources.Add(serDataSource);
                        }
                    }
                }

                if (serDataSources.Any())
                {
                    // Receives all qualifying data sources at once, so a single group covers all
                    // of them.
                    var retentionLimitsGroupModel = await RetentionLimitsSettingGroupModel.Create(_loader.Dispatcher, _serenityClient, serDataSources);
                    rootSettings.Add(retentionLimitsGroupModel);
                    _loader.SetIsExpanded(retentionLimitsGroupModel, ExpandedGroups);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Adds a thermal sub-group under the analytics group. With several items it holds only a
        /// mixed-settings placeholder. With one DrareDorDeviceModel it fetches that device's
        /// ThermalEtd config and adds a group for it. A single item that is not a device, or a
        /// device with no config, leaves the sub-group empty, and it is then not attached.
        /// </summary>
        private async Task LoadThermalEtdAnalytics(DeviceSettingGroupModel parentGroup)
        {
            if (_serenityClient is null || parentGroup is null || Devices.Count == 0)
                return;

            var thermalEtdGroup = new DeviceSettingGroupModel
            {
                Name = PhoenixStrings.ThermalEtdSettingsGroupLabel,
                IsEditable = false,
                ParentGroup = parentGroup,
                ParentGroupName = parentGroup.Name,
                ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_loader.Dispatcher)
            };


            if (Devices.Count > 1)
            {
                var multipleThermalDevicesGroup = new DeviceSettingGroupModel
                {
                    Name = PhoenixStrings.MixedSettingsGroupLabel,
                    ParentGroupName = thermalEtdGroup.Name,
                    ParentGroup = thermalEtdGroup,
                    IsDisplayValueOriginal = false,
                };

                thermalEtdGroup.ChildSettings.Add(multipleThermalDevicesGroup);
            }
            else if (Devices.FirstOrDefault() is DrareDorDeviceModel device)
            {
                // The property pattern awaits the fetch and skips a null result in one step.
                if (await _serenityClient.GetThermalEtdConfigAsync(device.ID) is { } config)
                {
                    var thermalEtdConfigGroup = new ThermalEtdSettingGroupModel(_loader.Dispatcher, device, config, thermalEtdGroup);

                    thermalEtdGroup.ChildSettings.Add(thermalEtdConfigGroup);
                }
            }

            // The sub-group is attached only when it has a child, so an empty section never
            // appears.
            if (thermalEtdGroup.ChildSettings.Count > 0)
            {
                parentGroup.ChildSettings.Add(thermalEtdGroup);
                _loader.SetIsExpanded(thermalEtdGroup, ExpandedGroups);
            }
        }

        /// <summary>
        /// Adds a row of type WARNING that carries the given message and one empty value keyed by
        /// the device ID. It is routed through AddSetting into the driver group, so rows for
        /// several devices pass through the same quick-lookup merge as every other setting.
        /// </summary>
        private void SetWarning(IList<RootSettingGroupModel> rootSettings, RootSettingGroupModel driverSettingsGroup, DrareDorDeviceModel device, string warning)
        {
            DeviceSettingModel dataSourceCountSetting = new DeviceSettingModel
            {
                WarningMessage = warning,
                SaveMethod = SaveMethod.NONE,
                Values = new ConcurrentDictionary<string, DeviceSettingValueModel>(),
                Schema = new DeviceSettingSchemaModel
                {
                    DataType = SchemaDataType.WARNING,
                    AvailableValues = new List<object>(),
                }
            };

            // Keyed by the device ID like other per-device values, and it carries no value or
            // display data.
            dataSourceCountSetting.Values.AddOrUpdate(device?.ID, new DeviceSettingValueModel(device?.ID, null, null, dataSourceCountSetting));
            AddSetting(device, rootSettings, dataSourceCountSetting, driverSettingsGroup);
        }

        /// <summary>
        /// Builds the details root group. A selection of devices only gets DeviceDetailsRootGroup,
        /// and a selection of data sources only gets DataSourceDetailsRootGroup. A mixed selection,
        /// an empty one, or a cancelled one returns an empty list, so no details group is shown.
        /// </summary>
        private IList<RootSettingGroupModel> GetRootSettings(bool disableVxRelatedFields)
        {
            IList<RootSettingGroupModel> rootSettings = new List<RootSettingGroupModel>();

            var devicesToShow = new List<DrareDorDeviceModel>();
            var dataSourceModels = new List<DrareDorDataSourceModel>();

            foreach (var item in Devices)
            {
                // Items of neither type are ignored and do not affect which group is chosen.
                if (item is DrareDorDeviceModel)
                {
                    devicesToShow.Add(item as DrareDorDeviceModel);
                }
                else if (item is DrareDorDataSourceModel)
                {
                    dataSourceModels.Add(item as DrareDorDataSourceModel);
                }

                if (IsCancelled)
                {
                    break;
                }
            }

            if (IsCancelled)
            {
                return rootSettings;
            }

            if (devicesToShow.Count > 0 && dataSourceModels.Count == 0)
            {
                var deviceDetailsRootGroup = new DeviceDetailsRootGroup(devicesToShow, disableVxRelatedFields);
                rootSettings.Add(deviceDetailsRootGroup);
                _loader.SetIsExpanded(deviceDetailsRootGroup, ExpandedGroups);
            }
            else if (dataSourceModels.Count > 0 && devicesToShow.Count == 0)
            {
                var deviceDetailsRootGroup = new DataSourceDetailsRootGroup(dataSourceModels, disableVxRelatedFields);
                rootSettings.Add(deviceDetailsRootGroup);
                _loader.SetIsExpanded(deviceDetailsRootGroup, ExpandedGroups);
            }
            return rootSettings;
        }

        /// <summary>
        /// Refreshes a data source's details, and then its motion configuration, from the server
        /// copy fetched by DataSourceID. Every exception is only logged, so the caller continues
        /// with whatever state the source has.
        /// </summary>
        private async Task UpdateDataSource(DrareDorDataSourceModel dataSource)
        {
            if (dataSource == null)
            {
                return;
            }

            try
            {
                var serDataSource = await _serenityClient.GetSerDataSource(dataSource.DataSourceID);
                if (serDataSource != null)
                {
                    dataSource.UpdateDataSourceDetailsFrom(serDataSource);

                    // The cancel check sits between the two updates, so a cancel can leave the
                    // details refreshed while the motion configuration is unchanged.
                    _cancelToken.ThrowIfCancellationRequested();

                    await dataSource.UpdateMotionConfigurationFrom(serDataSource);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Adds a motion-detection sub-group under the analytics group. This happens only when the
        /// client reports IsSystemVxPro and the selection has at least one video data source.
        /// Distinct drops duplicate sources using the models' equality. With several items the
        /// sub-group holds only a mixed placeholder; with one item, all of its video streams are
        /// loaded in parallel.
        /// </summary>
        private async Task LoadMotionDetectionAnalyticsAsync(DeviceSettingGroupModel parentGroup)
        {
            // The null test on _serenityClient has to come first because the next test calls it.
            // parentGroup is tested last, after the remote call.
            if (_serenityClient == null || !await _serenityClient.IsSystemVxPro() || parentGroup == null)
            {
                return;
            }

            var dataSources = Devices.SelectMany(device => device.DataSources)
                .Where(ds => ds.Type == DataSourceType.Video)
                .Distinct()
                .ToList();

            if (dataSources.Count == 0)
            {
                return;
            }

            DeviceSettingGroupModel motionDetectionAnalyticsGroupModel = new DeviceSettingGroupModel
            {
                Name = PhoenixStrings.MotionDetectionGroupLabel,
                IsEditable = false,
                ParentGroup = parentGroup,
                ParentGroupName = parentGroup.Name,
                ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_loader.Dispatcher)
            };

            // Multi-selection shows only a placeholder and does not fetch any stream's motion
            // configuration.
            if (Devices.Count > 1)
            {
                DeviceSettingGroupModel multipleDeviceGroup = new DeviceSettingGroupModel
                {
                    Name = PhoenixStrings.MixedSettingsGroupLabel,
                    ParentGroupName = motionDetectionAnalyticsGroupModel.Name,
                    ParentGroup = motionDetectionAnalyticsGroupModel,
                    IsDisplayValueOriginal = false
                };

                motionDetectionAnalyticsGroupModel.ChildSettings.Add(multipleDeviceGroup);
            }
            else
            {
                try
                {
                    // All streams are loaded in parallel into the same ChildSettings collection. A
                    // failure in any of them is logged, and children that were already added stay.
                    await Task.WhenAll(dataSources.Select(dataSource => LoadMotionDetectionForDataSource(motionDetectionAnalyticsGroupModel, dataSource)));
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }

            // Attached only when at least one stream produced a motion group.
            if (motionDetectionAnalyticsGroupModel.ChildSettings.Count > 0)
            {
                parentGroup.ChildSettings.Add(motionDetectionAnalyticsGroupModel);
                _loader.SetIsExpanded(motionDetectionAnalyticsGroupModel, ExpandedGroups);
            }
        }

        private async Task LoadMotionDetectionForDataSource(DeviceSettingGroupModel motionDetectionGroup, DrareDorDataSourceModel dataSource)
        {
            await UpdateDataSource(dataSource);

            // Tested after UpdateDataSource has tried to refresh the stream from the server. A
            // stream with no motion configuration after that gets no group.
            if (dataSource.MotionDetectConfiguration != null)
            {
                DeviceSettingGroupModel groupModel = new DeviceMotionSettingGroupModel(_loader.Dispatcher, dataSource, motionDetectionGroup);
                motionDetectionGroup.ChildSettings.Add(groupModel);
            }
        }

        /// <summary>
        /// Fetches the analytic sessions for one stream ID. If any exist, it adds one
        /// ObjectInZoneSettingGroupModel holding them to the given group. Errors, including a null
        /// session list, are logged and add nothing.
        /// </summary>
        private async Task LoadObjectInZoneAnalyticsAsync(DeviceSettingGroupModel parentGroup, DrareDorDataSourceModel dataSource)
        {
            if (parentGroup == null || dataSource == null || _serenityClient == null)
            {
                return;
            }

            try
            {
                // Sessions are requested by the stream's ID; an empty list adds nothing.
                IList<IAnalyticSession> analyticSessions = await _serenityClient.GetAnalyticSessionsAsync(dataSourceId: dataSource.ID);
                if (analyticSessions.Count > 0)
                {
                    DeviceSettingGroupModel model = new ObjectInZoneSettingGroupModel(_loader.Dispatcher, _serenityClient, analyticSessions, parentGroup);
                    parentGroup.ChildSettings.Add(model);
                    if (model != null)
                        _loader.SetIsExpanded(model, ExpandedGroups);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Builds the analytics root group from three sources in turn: motion detection, thermal,
        /// and the licensed DNN feature. Each one attaches its own sub-group only when that
        /// sub-group has children, so the root group is added only when at least one did. A failure
        /// in any step is logged and skips both the later steps and the root group.
        /// </summary>
        private async Task LoadAnalyticsAsync(IList<RootSettingGroupModel> rootSettings)
        {
            try
            {
                var analyticsGroupModel = new RootSettingGroupModel(RootSettingGroupType.DYNAMIC)
                {
                    Name = PhoenixStrings.AnalyticsGroupLabel,
                    ParentGroupName = null,
                    SortIndex = Convert.ToInt16(DeviceSettingSortIndex.ANALYTICS),
                    ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_loader.Dispatcher),
                    ParentGroup = null,
                    SaveMethod = SaveMethod.NONE
                };

                // Awaited one after another, so the sub-groups appear under the root in this
                // order.
                await LoadMotionDetectionAnalyticsAsync(analyticsGroupModel);

                await LoadThermalEtdAnalytics(analyticsGroupModel);

                // AddEachSettingToAdvancedAnalyticsGroup maps each of these six labels to an
                // analytic type and an object kind; a label it does not recognise is skipped.
                await LoadLicensedFeatureConfig(
                    analyticsGroupModel,
                    featureKey: DNNAnalyticsExtensions.ADVANCED_ANALYTICS_FEATURE_KEY,
                    featureDescription: PhoenixStrings.ANLY_DRANETIA_DNN_LIC_Description,
                    trialFeatureKey: DNNAnalyticsExtensions.ADVANCED_ANALYTICS_TRIAL_FEATURE_KEY,
                    settingsGroupNames: [
                        PhoenixStrings.PersonInZoneLabel,
                        PhoenixStrings.VehicleInZoneLabel,
                        PhoenixStrings.PersonWrongWayLabel,
                        PhoenixStrings.VehicleWrongWayLabel,
                        PhoenixStrings.PersonCounterLabel,
                        PhoenixStrings.VehicleCounterLabel
                    ],
                    applyLicenseButtonCommandType: ButtonSettingCommandType.DnnAnalyticsApplyLicense,
                    featureSettingsGroupModelFactory: () => new DNNAnalyticsSettingGroupModel(_loader.Dispatcher, null, null));

                if (analyticsGroupModel.ChildSettings.Count > 0)
                {
                    rootSettings.Add(analyticsGroupModel);
                    _loader.SetIsExpanded(analyticsGroupModel, ExpandedGroups);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Adds the licensed feature's group when any selected item lists either the feature key or
        /// its trial key. For a single item that has a driver, the license entries decide the
        /// state, the notices and the button. For several items the group holds only a mixed
        /// placeholder. The group is attached under analyticsGroup only if it ended up with
        /// children.
        /// </summary>
        private async Task LoadLicensedFeatureConfig(RootSettingGroupModel analyticsGroup, string featureKey, string featureDescription, string trialFeatureKey, IList<string> settingsGroupNames, ButtonSettingCommandType applyLicenseButtonCommandType, Func<DNNAnalyticsSettingGroupModel> featureSettingsGroupModelFactory)
        {
            if (!Devices.Any(d => ShowLicensedFeatureConfig(d, featureKey, trialFeatureKey)))
            {
                return;
            }

            // Created before the single-item and multi-item branches split, so both branches fill
            // the same group.
            var advancedSettingsGroupModel = featureSettingsGroupModelFactory();

            if (Devices.Count == 1)
            {
                var deviceModel = Devices.First();
                // A single device without a driver gets no group at all, even if it is licensed.
                if (!await _clientServiceRouter.DoesDeviceHaveDriver(deviceModel.ID))
                {
                    return;
                }

                // The feature counts only when its entry's Licensed flag is true; a null entry
                // reads as not licensed.
                var deviceHasFeature = deviceModel.Licenses[featureKey]?.Licensed ?? false;
                var deviceHasTrialFeature = deviceModel.Licenses.ContainsKey(trialFeatureKey) ? deviceModel.Licenses[trialFeatureKey] : null;

                // A trial counts as not yet activated when its activation date is empty or
                // whitespace, or when it parses to the minimum Unix date-time as judged by
                // IsMinimumUnixDateTime. A date that is not blank and does not parse counts as
                // activated.
                bool deviceHasUnActivatedTrialFeature = deviceHasTrialFeature is not null && (deviceHasTrialFeature.ActivationDate.IsNullOrWhitespace() || (DateTimeOffset.TryParse(deviceHasTrialFeature.ActivationDate, out var activationDate) && activationDate.DateTime.IsMinimumUnixDateTime()));
                // && binds tighter than ||, so this is true for a trial that is not yet activated,
                // or for a licensed trial whose RemainingHours is not zero. Example: Licensed true
                // with RemainingHours 48 gives true; Licensed true with RemainingHours 0 gives
                // false unless the trial is still unactivated.
                bool deviceHasActivatedTrialFeature = deviceHasUnActivatedTrialFeature || deviceHasTrialFeature?.Licensed == true && deviceHasTrialFeature?.RemainingHours != 0;

                if (deviceHasFeature || deviceHasActivatedTrialFeature)
                {
                    // Editable only for a commissioned device, or when there is no client. The
                    // apply-license branch below can set it to true again.
                    advancedSettingsGroupModel.IsEditable = deviceModel.Commissioned || _serenityClient == null;

                    advancedSettingsGroupModel.LicenseState = LicenseStateType.LicensedAndAvailable;

                    // The trial notice is shown only when the trial, and not the full license, is
                    // what grants access.
                    if (deviceHasActivatedTrialFeature && !deviceHasFeature)
                    {
                        var trialLicenseIsActivatedMessage = new TextSettingModel(true)
                        {
                            ParentGroup = advancedSettingsGroupModel,
                            ParentGroupName = advancedSettingsGroupModel.Name
                        };

                        if (deviceHasUnActivatedTrialFeature)
                        {
                            trialLicenseIsActivatedMessage.Name = PhoenixStrings.AdvancedAnalyticTrialLicenseNotActivated;

                            advancedSettingsGroupModel.IsUnActivatedTrialLicense = true;
                        }
                        else
                        {
                            // Formats the number of remaining days computed from the trial entry
                            // into the message.
                            trialLicenseIsActivatedMessage.Name = string.Format(PhoenixStrings.AdvancedAnalyticTrialLicenseActivated, deviceHasTrialFeature.ComputeRemainingDays());
                        }

                        advancedSettingsGroupModel.ChildSettings.Add(trialLicenseIsActivatedMessage);
                    }
                }

                // Without the full license, a commissioned device with a client gets an
                // apply-license button, and any other device gets a not-licensed notice.
                // LicenseState is lowered only when no trial grants access, so a running trial
                // keeps LicensedAndAvailable.
                if (!deviceHasFeature)
                {
                    if (deviceModel.Commissioned && _serenityClient != null)
                    {
                        var applyLicenseButton = new ButtonSettingModel(advancedSettingsGroupModel, applyLicenseButtonCommandType)
                        {
                            Name = PhoenixStrings.ApplyLicenseButton
                        };

                        advancedSettingsGroupModel.IsEditable = true;

                        if (!deviceHasActivatedTrialFeature)
                        {
                            advancedSettingsGroupModel.LicenseState = LicenseStateType.RequiresLicense;
                        }

                        advancedSettingsGroupModel.ChildSettings.Add(applyLicenseButton);
                    }
                    else
                    {
                        TextSettingModel deviceNotLicensedAlert = new TextSettingModel(true)
                        {
                            Name = string.Format(PhoenixStrings.DeviceNotLicensedNotCommissionedLabel, featureDescription),
                            ParentGroup = advancedSettingsGroupModel,
                            ParentGroupName = advancedSettingsGroupModel.Name
                        };

                        if (!deviceHasActivatedTrialFeature)
                        {
                            advancedSettingsGroupModel.LicenseState = LicenseStateType.NotCommissioned;
                        }

                        advancedSettingsGroupModel.ChildSettings.Add(deviceNotLicensedAlert);
                    }
                }

                // Per-analytic rows are loaded for a full license or for a running trial. A trial
                // that is not yet activated shows only the notices and the button, with no rows.
                if (deviceHasFeature || (deviceHasActivatedTrialFeature && !deviceHasUnActivatedTrialFeature))
                {
                    await AddEachSettingToAdvancedAnalyticsGroup(settingsGroupNames, advancedSettingsGroupModel, deviceModel);
                }
            }
            else
            {
                // Multi-selection shows only a mixed placeholder and runs no license checks per
                // device.
                var multipleAdvancedDevicesGroupModel = new DeviceSettingGroupModel
                {
                    Name = PhoenixStrings.MixedSettingsGroupLabel,
                    ParentGroupName = advancedSettingsGroupModel.Name,
                    ParentGroup = advancedSettingsGroupModel,
                    IsDisplayValueOriginal = false,
                };

                advancedSettingsGroupModel.ChildSettings.Add(multipleAdvancedDevicesGroupModel);
            }

            // Parent links are set here, after the children are built, so the group is linked into
            // analytics only when it is actually attached.
            if (advancedSettingsGroupModel.ChildSettings.Count > 0)
            {
                advancedSettingsGroupModel.ParentGroup = analyticsGroup;
                advancedSettingsGroupModel.ParentGroupName = analyticsGroup.Name;

                _loader.SetIsExpanded(advancedSettingsGroupModel, ExpandedGroups);

                analyticsGroup.ChildSettings.Add(advancedSettingsGroupModel);
            }
        }

        /// <summary>
        /// Fetches the device's DNN analytic session. For each recognised label whose analytic type
        /// and object kind have at least one rule, it adds a row with an enabled-of-total caption.
        /// A null session returns before anything is added.
        /// </summary>
        private async Task AddEachSettingToAdvancedAnalyticsGroup(IList<string> settingsGroupNames, DeviceSettingGroupModel advancedSettingsGroupModel, ICanConfig device)
        {
            var dnnAnalyticSessionModel = await _clientServiceRouter.GetDNNAnalyticSessionAsync(device.ID);
            if (dnnAnalyticSessionModel is null)
            {
                return;
            }

            foreach (var groupName in settingsGroupNames)
            {
                var analyticObjects = dnnAnalyticSessionModel.ToAnalyticObjects().ToList();

                AnalyticType aType;
                AnalyticObjectType objectType;

                // Each label maps to a pair: the in-zone labels to ObjectInZone, the wrong-way
                // labels to WrongWayZone, and the counter labels to ObjectLineCounter, each paired
                // with Person or Vehicle. string.Equals here compares exactly, character by
                // character.
                if (groupName.Equals(PhoenixStrings.PersonInZoneLabel))
                {
                    aType = AnalyticType.ObjectInZone;
                    objectType = AnalyticObjectType.Person;
                }
                else if (groupName.Equals(PhoenixStrings.VehicleInZoneLabel))
                {
                    aType = AnalyticType.ObjectInZone;
                    objectType = AnalyticObjectType.Vehicle;
                }
                else if (groupName.Equals(PhoenixStrings.PersonWrongWayLabel))
                {
                    aType = AnalyticType.WrongWayZone;
                    objectType = AnalyticObjectType.Person;
                }
                else if (groupName.Equals(PhoenixStrings.VehicleWrongWayLabel))
                {
                    aType = AnalyticType.WrongWayZone;
                    objectType = AnalyticObjectType.Vehicle;
                }
                else if (groupName.Equals(PhoenixStrings.PersonCounterLabel))
                {
                    aType = AnalyticType.ObjectLineCounter;
                    objectType = AnalyticObjectType.Person;
                }
                else if (groupName.Equals(PhoenixStrings.VehicleCounterLabel))
                {
                    aType = AnalyticType.ObjectLineCounter;
                    objectType = AnalyticObjectType.Vehicle;
                }
                else
                {
                    continue;
                }

                // An empty caption means the shape type is unsupported or there are no rules, and
                // the label is left out.
                var caption = GetEnabledAnalyticObjectsCaption(dnnAnalyticSessionModel, analyticObjects, aType, objectType);

                if (caption.HasValue())
                {
                    var settingModel = new DeviceSettingModel
                    {
                        Name = groupName,
                        ParentGroup = advancedSettingsGroupModel,
                        ParentGroupName = advancedSettingsGroupModel.Name,
                        Values = new ConcurrentDictionary<string, DeviceSettingValueModel>(),
                    };
                    // Keyed by a new GUID instead of the device ID.
                    settingModel.Values.AddOrUpdate(Guid.NewGuid().ToString(), new DeviceSettingValueModel(device.ID, null, caption, settingModel));

                    // Added straight to the group, bypassing AddSetting and its quick lookup.
                    advancedSettingsGroupModel.ChildSettings.Add(settingModel);
                }
            }

            // The emptiness check covers the whole group, so a trial notice or an apply-license
            // button added earlier stops the no-rules notice from being added even when no rule
            // rows were.
            if (!advancedSettingsGroupModel.ChildSettings.Any())
            {
                var analyticObjectsNoRulesDefinedAlert = new TextSettingModel(true)
                {
                    Name = PhoenixStrings.DNNAnalyticsDeviceDetailsPaneNoRulesDefinedLabel,
                    ParentGroup = advancedSettingsGroupModel,
                    ParentGroupName = advancedSettingsGroupModel.Name
                };

                advancedSettingsGroupModel.ChildSettings.Add(analyticObjectsNoRulesDefinedAlert);
            }
        }

        /// <summary>
        /// Returns null when the session does not support the shape type for this analytic type, or
        /// when no objects of this type and kind exist. Otherwise it formats the enabled count and
        /// the total. Example: three matching objects, two of them enabled, format the label with 2
        /// and 3.
        /// </summary>
        private string GetEnabledAnalyticObjectsCaption(DNNAnalyticSessionModel analyticSession, IList<AnalyticObject> analyticObjects, AnalyticType analyticType, AnalyticObjectType objectType)
        {
            // ToObjectShapeType maps the analytic type to the shape it needs; a session that does
            // not list that shape gets no row for the type.
            if (!analyticSession.SupportedObjectShapeTypes.Contains(analyticType.ToObjectShapeType()))
            {
                return null;
            }

            // A deferred query, so each of the two counts below enumerates it separately.
            var analyticTypeObjects = analyticObjects.Where(dz => dz.Type == objectType && dz.AnalyticType == analyticType);

            var enabledAnalyticObjectsCount = analyticTypeObjects.Count(dz => dz.Enabled);
            var disabledAnalyticObjectsCount = analyticTypeObjects.Count(dz => !dz.Enabled);
            var totalAnalyticObjectsCount = enabledAnalyticObjectsCount + disabledAnalyticObjectsCount;

            return totalAnalyticObjectsCount > 0 ? string.Format(PhoenixStrings.DeviceEnabledAdvancedAnalyticObjectsLabel, enabledAnalyticObjectsCount, totalAnalyticObjectsCount) : null;
        }

        /// <summary>
        /// True when the item's license map contains either key, whatever that license's state is.
        /// A null item or a null map counts as false.
        /// </summary>
        private bool ShowLicensedFeatureConfig(ICanConfig device, string featureKey, string trialFeatureKey)
        {
            var deviceFeatures = device?.Licenses;

            return (deviceFeatures?.ContainsKey(featureKey) ?? false) || (deviceFeatures?.ContainsKey(trialFeatureKey) ?? false);
        }

        /// <summary>
        /// Builds a root group with one sub-group per distinct video stream across the selection,
        /// each holding that stream's analytic sessions. Streams with no sessions are dropped, and
        /// the root group is added only if any stream remains. Streams are fetched one after
        /// another. A cancel or any failure is logged and skips the root group.
        /// </summary>
        private async Task LoadTrafficXpertAsync(IList<RootSettingGroupModel> rootSettings)
        {
            try
            {
                var dataSources = Devices.SelectMany(device => device.DataSources)
                    .Where(ds => ds.Type == DataSourceType.Video)
                    .Distinct()
                    .ToList();
                if (dataSources.Count == 0)
                {
                    return;
                }

                var trafficXpertConfigGroupModel = new RootSettingGroupModel(RootSettingGroupType.DYNAMIC)
                {
                    Name = PhoenixStrings.TrafficXpertConfigGroupLabel,
                    ParentGroupName = null,
                    SortIndex = Convert.ToInt16(DeviceSettingSortIndex.TRAFFICXPERT_CONFIGURATION),
                    ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_loader.Dispatcher),
                    ParentGroup = null,
                    SaveMethod = SaveMethod.NONE
                };

                foreach (var dataSource in dataSources)
                {
                    // Checked before each stream's fetch. The exception lands in the catch below,
                    // which drops the whole group.
                    _cancelToken.ThrowIfCancellationRequested();

                    var dataSourceSettingsGroupModel = new DeviceSettingGroupModel
                    {
                        Name = dataSource.Name,
                        IsEditable = false,
                        ParentGroup = trafficXpertConfigGroupModel,
                        ParentGroupName = trafficXpertConfigGroupModel.Name,
                        ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_loader.Dispatcher)
                    };

                    // Adds a child only when the stream has sessions. Errors are logged inside the
                    // call and leave an empty sub-group.
                    await LoadObjectInZoneAnalyticsAsync(dataSourceSettingsGroupModel, dataSource);

                    if (dataSourceSettingsGroupModel.ChildSettings.Count > 0)
                    {
                        trafficXpertConfigGroupModel.ChildSettings.Add(dataSourceSettingsGroupModel);
                    }
                }

                if (trafficXpertConfigGroupModel.ChildSettings.Count > 0)
                {
                    rootSettings.Add(trafficXpertConfigGroupModel);
                    _loader.SetIsExpanded(trafficXpertConfigGroupModel, ExpandedGroups);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Adds the analytic-engine group only for a single selected DrareDorDeviceModel whose
        /// DeviceID the client says can manage analytic sessions. Multi-selection, a data-source
        /// item, or a missing client adds nothing.
        /// </summary>
        private async Task LoadDeviceAnalyticEngineSettingsAsync(IList<RootSettingGroupModel> rootSettings)
        {
            // The as cast gives null for a data-source item, which ends the method at the next
            // check.
            DrareDorDeviceModel selectedDevice = Devices.Count == 1 ? Devices[0] as DrareDorDeviceModel : null;
            if (IsCancelled || selectedDevice == null || _serenityClient == null || !await _serenityClient.CanManageAnalyticSessionsAsync(selectedDevice.DeviceID))
                return;

            var deviceAnalyticEngineSettingsGroupModel = new DeviceAnalyticEngineSettingGroupModel(_loader.Dispatcher, _serenityClient, selectedDevice);
            rootSettings.Add(deviceAnalyticEngineSettingsGroupModel);
            _loader.SetIsExpanded(deviceAnalyticEngineSettingsGroupModel, ExpandedGroups);
        }

        /// <summary>
        /// Returns one config request per video stream of the device, after capping the source list
        /// at MaxDataSourcesPerDevice when that is positive. Each request carries the group its
        /// settings should land in, chosen by GetDataSourceSettingGroupModel. Sources that are not
        /// video get no request.
        /// </summary>
        private List<DeviceSettingConfigModel> GetConfigSettingsForDataSource(ICanConfig device, IList<RootSettingGroupModel> rootSettings, RootSettingGroupModel dataSourcesGroup, ref DeviceSettingGroupModel mixedDataSourceGroup)
        {
            if (device.DataSources == null || !device.DataSources.Any())
            {
                return new List<DeviceSettingConfigModel>();
            }

            List<DrareDorDataSourceModel> dataSourceModels;
            List<DeviceSettingConfigModel> deviceConfigRequests = new List<DeviceSettingConfigModel>();

            // Example: a cap of 4 and a device with 6 sources keeps the first 4 in list order and
            // logs the rest as skipped. The cap applies before the type filter, so fewer than 4
            // video streams may be loaded.
            if (MaxDataSourcesPerDevice > 0 && (device.DataSources?.Count ?? 0) > MaxDataSourcesPerDevice)
            {
                dataSourceModels = device.DataSources.Take(MaxDataSourcesPerDevice).ToList();
                Log.Info($"The maximum number of datasources per device has been reached for {device.DisplayName}. Only {dataSourceModels.Count} out of {device.DataSources.Count} will be loaded.");
            }
            else
            {
                dataSourceModels = device.DataSources.ToList();
            }

            // Counted over the capped list, so a device whose second video stream fell past the
            // cap is treated as having a single stream.
            bool hasSingleVideoStream = dataSourceModels.Count(datasource => datasource.Type == DataSourceType.Video) == 1;
            foreach (var datasource in dataSourceModels)
            {
                if (datasource.Type == DataSourceType.Video)
                {
                    DeviceSettingGroupModel groupSetting = GetDataSourceSettingGroupModel(dataSourcesGroup, datasource, hasSingleVideoStream, ref mixedDataSourceGroup);

                    // A cancel stops before this stream's request is added, but its group has
                    // already been created.
                    if (IsCancelled)
                    {
                        break;
                    }

                    // The request keeps both the owning device and the stream, with the stream's
                    // ID as RequestedItemId, which tells LoadConfigForDevice to fetch the stream's
                    // config.
                    deviceConfigRequests.Add(new DeviceSettingConfigModel(device, datasource, datasource.ID, rootSettings, groupSetting));
                }
            }

            return deviceConfigRequests;
        }

        /// <summary>
        /// Chooses the group a stream's settings go under. For one item with one video stream, the
        /// settings go directly into the stream root group. For one item with several streams, each
        /// stream gets its own sub-group named after it. For several items, all their streams share
        /// one mixed group, created on first use and handed back through the ref parameter.
        /// </summary>
        private DeviceSettingGroupModel GetDataSourceSettingGroupModel(RootSettingGroupModel dataSourcesGroup, DrareDorDataSourceModel dataSource, bool hasSingleVideoDataSource, ref DeviceSettingGroupModel mixedDataSourceGroup)
        {
            DeviceSettingGroupModel newGroupSetting;

            if (Devices.Count == 1)
            {
                if (hasSingleVideoDataSource)
                {
                    newGroupSetting = dataSourcesGroup;

                }
                else
                {
                    newGroupSetting = new DeviceSettingGroupModel
                    {
                        Id = dataSource.ID,
                        Name = dataSource.Name,
                        ParentGroupName = dataSourcesGroup.Name,
                        ParentGroup = dataSourcesGroup,
                    };

                    // AddSetting does not insert this object. It builds a new group with the same
                    // Id and Name, or reuses a matching one already in the tree, so the instance
                    // it returns is the one to use.
                    newGroupSetting = AddSetting(dataSource, LoadedConfig, newGroupSetting, dataSourcesGroup) as DeviceSettingGroupModel;
                    _loader.SetIsExpanded(newGroupSetting, ExpandedGroups);
                }
            }
            //Multiple Device selections
            else
            {
                if (mixedDataSourceGroup is null)
                {
                    mixedDataSourceGroup = new DeviceSettingGroupModel
                    {
                        Name = PhoenixStrings.MixedStreamInterfacesLabel,
                        ParentGroupName = dataSourcesGroup.Name,
                        ParentGroup = dataSourcesGroup,
                        IsDisplayValueOriginal = false,
                    };
                    // As above, the group AddSetting returns replaces the local one, and that
                    // returned group is what every later stream is filed under.
                    mixedDataSourceGroup = AddSetting(dataSource, LoadedConfig, mixedDataSourceGroup, dataSourcesGroup) as DeviceSettingGroupModel;
                    _loader.SetIsExpanded(mixedDataSourceGroup, ExpandedGroups);
                }

                newGroupSetting = mixedDataSourceGroup;
            }

            return newGroupSetting;
        }

        /// <summary>
        /// Merges one setting into the tree and returns the instance that ends up there. With no
        /// target group given, it finds or creates the root group named by the setting's
        /// ParentGroupName. A plain setting that the quick lookup already holds has its values,
        /// access flags and choices merged into the existing entry; a new one is inserted and
        /// registered. A group is rebuilt as a new group under the target, or matched to an
        /// existing one, and its children are added recursively.
        /// </summary>
        public DeviceSettingModel AddSetting(ICanConfig configItem, IList<RootSettingGroupModel> rootSettings, DeviceSettingModel settingToAdd, DeviceSettingGroupModel settingGroupToAddTo = null)
        {
            DeviceSettingModel matchingSetting = settingToAdd;

            // This lock is so that multiple configs being loaded at once do not create duplicate groups (because of async).
            lock (_lockObject)
            {
                // if a group to add the setting to is not defined, figure out which one (some settings are for all devices, so they have no group, but a top level group)
                if (settingGroupToAddTo is null)
                {
                    // Root groups are matched by exact name; a null ParentGroupName matches a root
                    // group whose Name is null.
                    settingGroupToAddTo = rootSettings.FirstOrDefault(g => string.Equals(settingToAdd.ParentGroupName, g.Name));

                    // If this group doesn't exist at the root level yet, add it
                    if (settingGroupToAddTo is null)
                    {
                        var type = RootSettingGroupType.DYNAMIC;
                        // A password field anywhere among the group's children makes the new root
                        // a USERS group; otherwise it is DYNAMIC.
                        if (settingToAdd is DeviceSettingGroupModel group && group.ChildSettings.Any())
                        {
                            type = GetGroupType(group.ChildSettings);
                        }

                        // The sort index is the enum member whose description equals the group
                        // name, or the default member if none does.
                        var sortIndex = Enum.GetValues(typeof(DeviceSettingSortIndex)).Cast<DeviceSettingSortIndex>().FirstOrDefault(deviceSettingsSortIndex => deviceSettingsSortIndex.GetDescription() == settingToAdd.ParentGroupName);

                        var rootGroup = new RootSettingGroupModel(type)
                        {
                            Name = settingToAdd.ParentGroupName,
                            SortIndex = Convert.ToInt16(sortIndex),
                            ParentGroupName = null,
                            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_loader.Dispatcher),
                            ParentGroup = null,
                        };

                        rootSettings.Add(rootGroup);

                        // True only when this root is the first entry in the list at the moment it
                        // is created.
                        rootGroup.IsFirst = rootSettings.Count == 1;

                        settingGroupToAddTo = rootGroup;

                        _loader.SetIsExpanded(settingGroupToAddTo, ExpandedGroups);
                    }
                }
            }

            if (settingGroupToAddTo is not null)
            {
                if (settingToAdd is not DeviceSettingGroupModel messageContractGroupSetting)
                {
                    // A hit means another item, or an earlier call, already added a matching
                    // setting to this group.
                    DeviceSettingModel dev = _settingQuickLookup.GetQuickLookupSetting(settingToAdd, settingGroupToAddTo, GroupSettingsByName);

                    if (dev is null)
                    {
                        settingToAdd.ParentGroup = settingGroupToAddTo;

                        settingToAdd.ExpectedValueCount = Devices.Count;

                        settingGroupToAddTo.ChildSettings.Add(settingToAdd);

                        _settingQuickLookup.AddQuickLookupSetting(settingToAdd, settingToAdd.ParentGroup, GroupSettingsByName);

                        if (settingToAdd.Values != null)
                        {
                            // Each incoming value is tagged with the item that produced it. In the
                            // merge branch below, only the incoming values are tagged.
                            settingToAdd.Values.ForEach((key, value) =>
                            {
                                if (value != null)
                                {
                                    value.ConfigItem = configItem;
                                }
                            });
                        }

                        matchingSetting = settingToAdd;
                    }
                    else
                    {
                        // From here on, the incoming setting serves only as a source of values and
                        // schema. The instance already in the tree is what gets updated and
                        // returned.
                        matchingSetting = dev;

                        // Update the value model to have the full list of IDs the list is based on
                        if (matchingSetting.Values is null)
                        {
                            matchingSetting.Values = new ConcurrentDictionary<string, DeviceSettingValueModel>();
                        }

                        if (matchingSetting.Schema is null)
                        {
                            matchingSetting.Schema = new DeviceSettingSchemaModel();
                        }

                        if (settingToAdd.Values != null)
                        {
                            foreach (var keyValue in settingToAdd.Values.ToList())
                            {
                                var key = keyValue.Key;

                                // Entries keep the keys the source setting used, usually item IDs,
                                // so values from different items sit side by side in the one
                                // setting.
                                matchingSetting.Values.AddOrUpdate(key, keyValue.Value);
                                if (keyValue.Value != null)
                                {
                                    keyValue.Value.ConfigItem = configItem;
                                }

                                if (IsCancelled)
                                {
                                    break;
                                }
                            }
                        }


                        lock (_availableValuesLock)
                        {
                            if (settingToAdd.Schema is null || dev.Schema is null)
                            {
                                settingToAdd.Schema = null;
                            }
                            else
                            {
                                // Flags are copied from the incoming setting, so once all items
                                // have merged, the flags of whichever item merged last are kept.
                                matchingSetting.Schema.IsWriteOnly = settingToAdd.Schema.IsWriteOnly;
                                matchingSetting.Schema.IsReadOnly = settingToAdd.Schema.IsReadOnly;
                                matchingSetting.Schema.IsReadWrite = settingToAdd.Schema.IsReadWrite;
                            }

                            // Intersect the available values of the existing setting with those of the added one.
                            if (matchingSetting.Schema?.AvailableValues is not null)
                            {
                                // A missing or empty list on either side empties the shared
                                // choices. Example: existing {A,B,C} and incoming {B,C,D} leave
                                // {B,C}; a further item with {C} leaves {C}.
                                if (settingToAdd.Schema?.AvailableValues is null || dev.Schema?.AvailableValues is null || dev.Schema?.AvailableValues.Count == 0)
                                {
                                    matchingSetting.Schema.AvailableValues.Clear();
                                }
                                else
                                {
                                    // dev and matchingSetting are the same object, so the list
                                    // being intersected is the one about to be cleared. ToList
                                    // materialises the result before Clear runs.
                                    var common = settingToAdd.Schema.AvailableValues.Intersect(dev.Schema.AvailableValues).ToList();
                                    matchingSetting.Schema.AvailableValues.Clear();
                                    matchingSetting.Schema.AvailableValues.AddRange(common);
                                }
                            }
                        }

                    }

                    // Value-dependent children are added into the group that holds the matched
                    // setting, not into the setting itself, and they pass through the same merge
                    // path.
                    if (settingToAdd.ValueDependentChildSettings is not null)
                    {
                        foreach (var child in settingToAdd.ValueDependentChildSettings)
                        {
                            AddSetting(configItem, rootSettings, child, matchingSetting.ParentGroup);

                            if (IsCancelled)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Incoming groups are never inserted as they are. A new group with the same Id
                    // and Name is built under the target, so the caller's group object stays out
                    // of the tree.
                    var groupSetting = new DeviceSettingGroupModel
                    {
                        Id = settingToAdd.Id,
                        Name = settingToAdd.Name,
                        ParentGroupName = settingGroupToAddTo.Name,
                        ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_loader.Dispatcher),
                        ParentGroup = settingGroupToAddTo,
                        IsEditable = true,
                    };

                    var existing = _settingQuickLookup.GetQuickLookupSetting(groupSetting, settingGroupToAddTo, GroupSettingsByName) as DeviceSettingGroupModel;
                    // When another item already created this group, the existing one is reused and
                    // the new object is dropped, so children from every item merge under one
                    // group.
                    if (existing is null)
                    {
                        settingGroupToAddTo.ChildSettings.Add(groupSetting);
                        _settingQuickLookup.AddQuickLookupSetting(groupSetting, groupSetting.ParentGroup, GroupSettingsByName);
                        _loader.SetIsExpanded(groupSetting, ExpandedGroups);
                    }
                    else
                    {
                        groupSetting = existing;
                    }

                    if (messageContractGroupSetting.ChildSettings is not null)
                    {
                        // ToList takes a snapshot of the children before the recursive adds start.
                        foreach (var child in messageContractGroupSetting.ChildSettings.ToList())
                        {
                            AddSetting(configItem, rootSettings, child, groupSetting);

                            if (IsCancelled)
                            {
                                break;
                            }
                        }
                    }

                    matchingSetting = groupSetting;
                }
            }

            return matchingSetting;
        }

        /// <summary>
        /// A password field anywhere makes the group USERS. Child groups that have content are
        /// searched until a password field has been found.
        /// </summary>
        private RootSettingGroupType GetGroupType(IList<DeviceSettingModel> settingModels)
        {
            var type = RootSettingGroupType.DYNAMIC;

            foreach (var setting in settingModels)
            {
                if (setting.Schema != null && setting.Schema.IsPassword)
                {
                    type = RootSettingGroupType.USERS;
                }
                else if (type != RootSettingGroupType.USERS && setting is DeviceSettingGroupModel &&
                        (setting as DeviceSettingGroupModel).ChildSettings.Any())
                {
                    // Once USERS is found it cannot change back: the else-if is skipped, and the
                    // first branch only ever sets USERS. Example: children [group{text},
                    // group{password}] recurse first to DYNAMIC and then to USERS, after which no
                    // further groups are searched.
                    type = GetGroupType((setting as DeviceSettingGroupModel).ChildSettings);
                }

                if (IsCancelled)
                {
                    break;
                }
            }

            return type;
        }

        /// <summary>
        /// When the load recorded no expanded group, expands the first root group and then each
        /// first child that is itself a group, on down the tree. LoadedConfig must be set before
        /// this is called.
        /// </summary>
        internal void DefaultExpandedGroups()
        {
            if (ExpandedGroups.Count == 0 && LoadedConfig.Count > 0)
            {
                RecursiveExpandFirstGroup(LoadedConfig[0]);
            }
        }

        /// <summary>
        /// Stops at a group with no children, or at one whose first child is a plain setting.
        /// IsExpandedDirty is cleared so that this default does not count as a user change in
        /// SaveExpandedGroups.
        /// </summary>
        private void RecursiveExpandFirstGroup(DeviceSettingGroupModel group)
        {
            if (group.ChildSettings?.Count > 0)
            {
                group.IsExpanded = true;
                group.IsExpandedDirty = false;

                if (group.ChildSettings[0] is DeviceSettingGroupModel childGroup)
                {
                    RecursiveExpandFirstGroup(childGroup);
                }
            }
        }

        /// <summary>
        /// Used to update the expanded state of all groups from the UI.
        /// </summary>
        private IEnumerable<DeviceSettingGroupModel> FlattenAllGroups()
        {
            // Yields each root group before its descendants, depth-first in child order; plain
            // settings are skipped.
            foreach (var group in LoadedConfig)
            {
                yield return group;

                foreach (var childGroup in FlattenAllGroups(group))
                {
                    yield return childGroup;
                }
            }
        }

        /// <summary>
        /// Recurses once per level of nesting; only settings that are groups are yielded or
        /// descended into.
        /// </summary>
        private IEnumerable<DeviceSettingGroupModel> FlattenAllGroups(DeviceSettingGroupModel group)
        {
            foreach (var setting in group.ChildSettings)
            {
                if (setting is DeviceSettingGroupModel childGroup)
                {
                    yield return childGroup;

                    foreach (var z in FlattenAllGroups(childGroup))
                    {
                        yield return z;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the tags root group to the tree before its children exist, then fills the list
        /// behind it through the single-selection or multi-selection helper. Unlike the other
        /// groups, it is added even if the helper adds nothing, it is not passed to SetIsExpanded,
        /// and its children live in a plain List rather than a collection created with the loader's
        /// dispatcher.
        /// </summary>
        private async Task CreateTagsRootGroup(IList<RootSettingGroupModel> parentGroup)
        {
            if (Devices.Count == 0 || IsCancelled)
            {
                return;
            }

            List<DeviceSettingModel> rootTagGroup = new List<DeviceSettingModel>();
            RootSettingGroupModel rootSetting = new RootSettingGroupModel(RootSettingGroupType.DYNAMIC)
            {
                Name = PhoenixStrings.TagTitle,
                ParentGroupName = null,
                SortIndex = Convert.ToInt16(DeviceSettingSortIndex.TAGS),
                ChildSettings = rootTagGroup,
                ParentGroup = null,
                SaveMethod = SaveMethod.NONE
            };

            // Added first, so the group is in the tree even if the helper throws; that exception
            // then reaches LoadConfigInternal.
            parentGroup.Add(rootSetting);

            if (Devices.Count == 1)
            {
                // The helpers fill rootTagGroup, the list behind the root group already added, and
                // they receive the same cancellation token.
                await TagsSettingGroupModel.CreateGroupsForSingleSelection(_serenityClient, rootTagGroup, Devices[0], _cancelToken);
            }
            else
            {
                await TagsSettingGroupModel.CreateGroupsForMultiSelection(_serenityClient, rootTagGroup, Devices, _cancelToken);
            }
        }

        /// <summary>
        /// Fetches the settings for one request and merges each of them into the tree through
        /// AddSetting, while the other requests run at the same time. Values are attributed to the
        /// owning device even when the request was for one of its streams.
        /// </summary>
        private async Task LoadConfigForDevice(DeviceSettingConfigModel device)
        {
            Stopwatch stopWatchThread = new Stopwatch();
            stopWatchThread.Start();
            ICanConfig cancanConfig;
            // Device requests are built with a null DataSource and the device's ID, so they fall
            // through to the device branch.
            if (device.RequestedItemId == device.DataSource?.ID)
            {
                cancanConfig = device.DataSource;
            }
            else
            {
                cancanConfig = device.Device;
            }

            IList<DeviceSettingModel> settings = await _loader.GetConfig(cancanConfig, _allowCache, false);

            // Once any fetch returns null or an empty list the flag stays false, because later
            // requests skip this assignment. Example: three requests returning 5, 0 and 7 settings
            // end with false.
            if (IsAllSuccess)
            {
                IsAllSuccess = settings?.Count > 0;
            }

            if (settings != null && settings.Count > 0)
            {
                foreach (var setting in settings)
                {
                    // For device requests GroupSetting is null, so AddSetting files those settings
                    // by their ParentGroupName.
                    AddSetting(device.Device, device.RootSettings, setting, device.GroupSetting);

                    if (IsCancelled)
                    {
                        break;
                    }
                }
            }
            stopWatchThread.Stop();

            // A cancelled request skips only its timing log; settings it already merged stay in
            // the tree.
            if (IsCancelled)
            {
                return;
            }

            // The last branch covers a request made for a selected data-source item itself, rather
            // than for a stream belonging to a device.
            if (device.DataSource != null)
            {
                Log.Info($"Get Config for the data source with id : {device.RequestedItemId} took {stopWatchThread.ElapsedMilliseconds} msecs");
            }
            else if (device.Device is DrareDorDeviceModel)
            {
                Log.Info($"Get Config for the device with id : {device.Device.ID} took {stopWatchThread.ElapsedMilliseconds} msecs");
            }
            else if (device.Device is DrareDorDataSourceModel)
            {
                Log.Info($"Get Config for the data source with id : {device.RequestedItemId} took {stopWatchThread.ElapsedMilliseconds} msecs");
            }
        }
    }
}
