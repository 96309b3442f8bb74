/*
 * Builds the recording and retention settings group for a set of data sources: Create runs the
 * private constructor and then awaits CreateRetentionSettingGroups, so callers receive an already
 * filled group. That method picks a layout (one source, several sources of one device, or sources
 * of several devices), fetches recorder storage details through the Serenity client with
 * GetRetentionLimitsData, and passes them to AddPruningThresholdSettings and AddRetentionSettings,
 * which append display settings to the chosen group. Each setting holds one text value per data
 * source. Failures are logged and swallowed at every level, leaving whatever was already added in
 * place.
 */
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Extensions.NumericExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.RetentionLimits
{
    /// <summary>
    /// Root group of type DYNAMIC whose child settings depend entirely on the data sources passed
    /// to Create.
    /// </summary>
    public class RetentionLimitsSettingGroupModel : RootSettingGroupModel
    {
        /// <summary>
        /// Used only while building the tree, to fetch storage and recorder details.
        /// </summary>
        private readonly ISerenityClientService _serenityClient;
        /// <summary>
        /// Passed to every synchronized child collection created here, for the root and for each
        /// subgroup.
        /// </summary>
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// The only way to build an instance, since the constructor is private; any failure inside
        /// CreateRetentionSettingGroups is logged and yields a partly or wholly empty group rather
        /// than an exception.
        /// </summary>
        public static async Task<RetentionLimitsSettingGroupModel> Create(
            IDispatcher dispatcher,
            ISerenityClientService serenityClient,
            List<ISerDataSource> dataSources)
        {
            var groupModel = new RetentionLimitsSettingGroupModel(dispatcher, serenityClient);
            await groupModel.CreateRetentionSettingGroups(dataSources);

            return groupModel;
        }

        private RetentionLimitsSettingGroupModel(IDispatcher dispatcher, ISerenityClientService serenityClient)
            : base(RootSettingGroupType.DYNAMIC)
        {
            _serenityClient = serenityClient;
            _dispatcher = dispatcher;
            Name = PhoenixStrings.RecordingAndRetentionTitle;
            ParentGroupName = null;
            SortIndex = Convert.ToInt16(DeviceSettingSortIndex.RECORDING_RETENTION);
            // Must exist before CreateRetentionSettingGroups runs, since that method adds
            // subgroups, or for a single source the settings themselves, into this collection.
            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_dispatcher);
            ParentGroup = null;
            SaveMethod = SaveMethod.NONE;
        }

        /// <summary>
        /// Chooses one of three layouts, for example: one source puts its settings straight under
        /// the root; two lenses of one camera (same DeviceId) become two subgroups, each with its
        /// own fetch; sources from two devices share one group and a single fetch.
        /// </summary>
        public async Task CreateRetentionSettingGroups(List<ISerDataSource> dataSources)
        {
            try
            {
                // Used only in the first and third branches to decide whether pruning settings
                // appear; the second branch checks each source's type itself.
                var hasVideoDataSource = dataSources.Any(d => d.DataSourceType == DataSourceType.Video);

                if (dataSources.Count == 1) // Only 1 data source, top level setting group
                {
                    var retentionLimitsData = await GetRetentionLimitsData(dataSources.First());
                    // With a single source the root itself carries the edit flag, since no
                    // subgroup is created.
                    IsEditable = CanEditRetentionLimit(dataSources.First());

                    if (hasVideoDataSource)
                    {
                        // Pruning settings are added before retention settings here and in the
                        // other branches, so they come first in ChildSettings.
                        AddPruningThresholdSettings(dataSources.First(), retentionLimitsData, this);
                    }
                    AddRetentionSettings(dataSources.First(), retentionLimitsData, this);
                }
                else if (dataSources.Select(d => d.DeviceId).Distinct().Count() == 1) // Multiple data sources from the same device (Multi-Lens cameras), subgroups for each data source
                {
                    foreach (var dataSource in dataSources)
                    {
                        var dataSourceSettingsGroup = new DeviceSettingGroupModel()
                        {
                            Name = dataSource.Name,
                            IsEditable = CanEditRetentionLimit(dataSource),
                            ParentGroup = this,
                            ParentGroupName = Name,
                            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_dispatcher),
                        };

                        // Audio-only data source with same name as existing Video data source
                        if (dataSource.DataSourceType == DataSourceType.Audio && dataSources.Exists(ds => ds.DataSourceType == DataSourceType.Video && ds.Name.Equals(dataSource.Name)))
                        {
                            // Gives an audio subgroup a type suffix so it differs in name from the
                            // video subgroup it would otherwise share a name with.
                            dataSourceSettingsGroup.Name = dataSource.Name + " (" + PhoenixStrings.ModelDataSourceTypeAUDIOText + ")";
                        }

                        // Fetched per source, so each subgroup's storage lookups cover only that
                        // source's recorders, and only when that source is editable.
                        var retentionLimitsData = await GetRetentionLimitsData(dataSource);
                        var isVideoDataSource = dataSource.DataSourceType == DataSourceType.Video;
                        if (isVideoDataSource)
                        {
                            AddPruningThresholdSettings(dataSource, retentionLimitsData, dataSourceSettingsGroup);
                        }
                        AddRetentionSettings(dataSource, retentionLimitsData, dataSourceSettingsGroup);

                        // The subgroup is added only after its settings are filled, so it enters
                        // the root's collection complete.
                        ChildSettings.Add(dataSourceSettingsGroup);
                    }
                }
                else // Multiple data sources from different devices, data source retention settings all under one display group
                {
                    var retentionLimitsData = await GetRetentionLimitsData(dataSources);
                    // Holds the sources the fetch kept, which are the editable ones; the shared
                    // group is editable when at least one remains.
                    var editableDataSources = retentionLimitsData.DataSources;
                    var dataSourcesSettingsGroup = new DeviceSettingGroupModel()
                    {
                        Name = PhoenixStrings.DataSourcesLabel,
                        IsEditable = editableDataSources.Count > 0,
                        ParentGroup = this,
                        ParentGroupName = Name,
                        ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_dispatcher),
                    };
                    if (hasVideoDataSource)
                    {
                        AddPruningThresholdSettings(dataSources, retentionLimitsData, dataSourcesSettingsGroup);
                    }
                    AddRetentionSettings(dataSources, retentionLimitsData, dataSourcesSettingsGroup);

                    ChildSettings.Add(dataSourcesSettingsGroup);
                }
            }
            catch (Exception ex)
            {
                // Swallowed so Create still returns a group; subgroups or settings added before
                // the failure remain.
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Wraps one source in a list so the single-source and multi-source layouts share one
        /// builder.
        /// </summary>
        private void AddRetentionSettings(ISerDataSource dataSource, RetentionLimitsData retentionLimitsData, DeviceSettingGroupModel parentGroup)
        {
            AddRetentionSettings(new List<ISerDataSource> { dataSource }, retentionLimitsData, parentGroup);
        }

        /// <summary>
        /// Adds up to two settings to parentGroup: first the per-source manual retention limit
        /// text, then a per-source listing of assigned recorders' limits, the latter only when some
        /// source has embedded storages.
        /// </summary>
        private void AddRetentionSettings(List<ISerDataSource> dataSources, RetentionLimitsData retentionLimitsData, DeviceSettingGroupModel parentGroup)
        {
            try
            {
                var retentionLimitsSettings = new DeviceSettingModel()
                {
                    Name = PhoenixStrings.RetentionLimitLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = null,
                    DataObject = null,
                    Schema = new DeviceSettingSchemaModel()
                    {
                        DataType = SchemaDataType.STRING,
                        IsReadWrite = true
                    },
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };

                foreach (var dataSource in dataSources)
                {
                    // Kept when RetentionLimit is missing, zero or negative.
                    var manualRetentionLimit = PhoenixStrings.UseRecorderDefaultLabel;
                    if (dataSource.RetentionLimit.HasValue && dataSource.RetentionLimit.Value > 0)
                    {
                        // Hours become days rounded with midpoint away from zero: 108 hours is 4.5
                        // days and shows as 5, while 30 hours is 1.25 days and shows as 1.
                        var retentionLimitAsDays = DoubleEx.Round(TimeSpan.FromHours(dataSource.RetentionLimit.Value).TotalDays, MidpointRounding.AwayFromZero);
                        //2.51 round away from zero. We have decided to round away from zero, this is meant to resolve the presentation confusion of 2.5 rounding to 2.
                        manualRetentionLimit = string.Format(PhoenixStrings.ManualRetentionLimitFormat, retentionLimitAsDays);
                    }

                    // One entry per source, keyed by its ID within this setting's own Values.
                    var valueKey = "DataSourceRetentionLimit-" + dataSource.ID;
                    retentionLimitsSettings.Values.AddOrUpdate(valueKey, new DeviceSettingValueModel(dataSource.ID, valueKey, manualRetentionLimit, parentGroup));
                }

                // Null-conditional: with no parent group the setting is built but attached
                // nowhere.
                parentGroup?.ChildSettings.Add(retentionLimitsSettings);

                var assignedRecordersRetentionLimitSettings = new DeviceSettingModel()
                {
                    Name = PhoenixStrings.AssignedRecordersRetentionLimitLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = null,
                    Schema = new DeviceSettingSchemaModel()
                    {
                        DataType = SchemaDataType.STRING,
                        IsReadWrite = true
                    },
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };

                // A set, so repeated recorder limits count once; only its smallest positive value
                // is used below.
                var retentionLimitValues = new HashSet<int>();

                foreach (var dataSource in dataSources)
                {
                    // Sources without embedded storages get no entry in the recorder listing.
                    if (dataSource.EmbeddedDataStorages.Count > 0)
                    {
                        var assignedRecorders = new StringBuilder();
                        var storageModels = retentionLimitsData.StorageModels;

                        foreach (var dataStorage in dataSource.EmbeddedDataStorages)
                        {
                            // Storage data is fetched only for editable sources, so storages of
                            // other sources find no match, add no line, and can leave that
                            // source's entry as an empty string.
                            var storageData = GetStorageData(dataStorage.ID, storageModels);
                            var storageModel = storageData?.DrareDorDataStorageModel;
                            var configVxStorage = storageData?.ConfigVxStorageModel;
                            // Both parts are needed: the display name comes from the storage model
                            // and the limit from the recorder configuration.
                            if (storageModel != null && configVxStorage != null)
                            {
                                var recorderRetentionLimit = configVxStorage.RetentionLimit;
                                retentionLimitValues.Add(recorderRetentionLimit);
                                // Zero or less is shown as the recorder having no retention limit.
                                if (recorderRetentionLimit > 0)
                                {
                                    assignedRecorders.AppendLine(string.Format(PhoenixStrings.RecorderRetentionLimitFormat, storageModel.DisplayName, recorderRetentionLimit));
                                }
                                else
                                {
                                    assignedRecorders.AppendLine(string.Format(PhoenixStrings.RecorderNoRetentionLimitFormat, storageModel.DisplayName));
                                }
                            }
                        }

                        var valueKey = "DataStorageRetentionLimit-" + dataSource.ID;
                        assignedRecordersRetentionLimitSettings.Values.AddOrUpdate(valueKey, new DeviceSettingValueModel(dataSource.ID, valueKey, assignedRecorders.ToString(), parentGroup));
                    }
                }

                // Skipped when no source has storages, so such groups show only the manual
                // retention limit.
                if (assignedRecordersRetentionLimitSettings.Values.Count > 0)
                {
                    var retentionValues = retentionLimitValues.Where(limit => limit > 0).ToList();
                    // Smallest positive recorder limit as text, e.g. recorder limits 30, 0 and 14
                    // give "14"; if none is positive, RawData stays null.
                    assignedRecordersRetentionLimitSettings.RawData = retentionValues.Any() ? retentionValues.Min().ToString() : null;
                    parentGroup?.ChildSettings.Add(assignedRecordersRetentionLimitSettings);
                }

                // Set last, so if a step above throws it stays null even though the setting may
                // already be in the group.
                retentionLimitsSettings.DataObject = retentionLimitsData;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        private void AddPruningThresholdSettings(ISerDataSource dataSource, RetentionLimitsData retentionLimitsData, DeviceSettingGroupModel parentGroup)
        {
            AddPruningThresholdSettings(new List<ISerDataSource> { dataSource }, retentionLimitsData, parentGroup);
        }

        /// <summary>
        /// Follows the same pattern as AddRetentionSettings for pruning thresholds, but tells an
        /// unset threshold (recorder default) apart from zero or negative (no limit), and sets no
        /// RawData on the recorder listing.
        /// </summary>
        private void AddPruningThresholdSettings(List<ISerDataSource> dataSources, RetentionLimitsData retentionLimitsData, DeviceSettingGroupModel parentGroup)
        {
            try
            {
                var pruningThresholdSettings = new DeviceSettingModel()
                {
                    Name = PhoenixStrings.PruningThresholdLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = null,
                    Schema = new DeviceSettingSchemaModel()
                    {
                        DataType = SchemaDataType.STRING,
                        IsReadWrite = true
                    },
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };

                foreach (var dataSource in dataSources)
                {
                    var manualPruningThreshold = PhoenixStrings.UseRecorderDefaultLabel;
                    // Null means the recorder default; any value, even zero, means the source sets
                    // its own threshold.
                    if (dataSource.PruningThreshold.HasValue)
                    {
                        if (dataSource.PruningThreshold.Value > 0)
                        {
                            // Same hours-to-days rounding as retention: 36 hours is 1.5 days and
                            // shows as 2.
                            var pruningThresholdAsDays = DoubleEx.Round(TimeSpan.FromHours(dataSource.PruningThreshold.Value).TotalDays, MidpointRounding.AwayFromZero);
                            manualPruningThreshold = string.Format(PhoenixStrings.ManualPruningThresholdFormat, pruningThresholdAsDays);
                        }
                        else
                        {
                            manualPruningThreshold = PhoenixStrings.PruningThresholdNoLimit;
                        }
                    }


                    var valueKey = "DataSourcePruningThreshold-" + dataSource.ID;
                    pruningThresholdSettings.Values.AddOrUpdate(valueKey, new DeviceSettingValueModel(dataSource.ID, valueKey, manualPruningThreshold, parentGroup));
                }

                parentGroup?.ChildSettings.Add(pruningThresholdSettings);

                var assignedRecordersPruningThresholdSettings = new DeviceSettingModel()
                {
                    Name = PhoenixStrings.AssignedRecordersPruningThresholdLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = null,
                    Schema = new DeviceSettingSchemaModel()
                    {
                        DataType = SchemaDataType.STRING,
                        IsReadWrite = true
                    },
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };

                var pruningThresholdValues = new HashSet<int>();

                foreach (var dataSource in dataSources)
                {
                    if (dataSource.EmbeddedDataStorages.Count > 0)
                    {
                        var assignedRecorders = new StringBuilder();
                        var storageModels = retentionLimitsData.StorageModels;

                        foreach (var dataStorage in dataSource.EmbeddedDataStorages)
                        {
                            var storageData = GetStorageData(dataStorage.ID, storageModels);
                            var storageModel = storageData?.DrareDorDataStorageModel;
                            var configVxStorage = storageData?.ConfigVxStorageModel;
                            if (storageModel != null && configVxStorage != null)
                            {
                                // A missing or non-positive recorder threshold is listed as no
                                // threshold.
                                if (configVxStorage.PruningThreshold.HasValue && configVxStorage.PruningThreshold.Value > 0)
                                {
                                    var pruningThreshold = configVxStorage.PruningThreshold.Value;
                                    pruningThresholdValues.Add(pruningThreshold);
                                    assignedRecorders.AppendLine(string.Format(PhoenixStrings.RecorderPruningThresholdFormat, storageModel.DisplayName, pruningThreshold));
                                }
                                else
                                {
                                    pruningThresholdValues.Add(0);
                                    assignedRecorders.AppendLine(string.Format(PhoenixStrings.RecorderNoPruningThresholdFormat, storageModel.DisplayName));
                                }
                            }
                        }

                        var valueKey = "DataStoragePruningThreshold-" + dataSource.ID;
                        assignedRecordersPruningThresholdSettings.Values.AddOrUpdate(valueKey, new DeviceSettingValueModel(dataSource.ID, valueKey, assignedRecorders.ToString(), parentGroup));
                    }
                }

                // Added only when at least one source had embedded storages.
                if (assignedRecordersPruningThresholdSettings.Values.Count > 0)
                {
                    parentGroup?.ChildSettings.Add(assignedRecordersPruningThresholdSettings);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        private async Task<RetentionLimitsData> GetRetentionLimitsData(ISerDataSource dataSource)
        {
            return await GetRetentionLimitsData(new List<ISerDataSource> { dataSource });
        }

        /// <summary>
        /// For each embedded storage of each editable source, awaits the storage model and then its
        /// parent recorder's configuration one call at a time; non-editable sources are dropped
        /// from both the lookups and the returned source list.
        /// </summary>
        private async Task<RetentionLimitsData> GetRetentionLimitsData(List<ISerDataSource> dataSources)
        {
            try
            {
                var storageModels = new List<StorageData>();
                var dataSourcesWithStorage = GetEditableDataSources(dataSources);

                foreach (var dataSource in dataSourcesWithStorage)
                {
                    foreach (var dataStorage in dataSource.EmbeddedDataStorages)
                    {
                        // A storage is fetched only if no collected entry has a
                        // ConfigVxStorageModel.DeviceId equal to its ID.
                        if (!storageModels.Any(s => dataStorage.ID.Equals(s.ConfigVxStorageModel.DeviceId)))
                        {
                            var drareDorDataStorageModel = await _serenityClient.GetDataStorageById(dataStorage.ID);
                            // Looked up by the storage's ParentDeviceID, pairing each storage with
                            // its recorder's configuration.
                            var configVxStorageModel = await _serenityClient.GetConfigVxStorageDetails(drareDorDataStorageModel.ParentDeviceID);
                            storageModels.Add(new StorageData(configVxStorageModel, drareDorDataStorageModel));
                        }
                    }
                }

                return new RetentionLimitsData(dataSourcesWithStorage, storageModels);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            // Reached only after a caught failure, which discards any storages already fetched.
            return null;
        }

        private StorageData GetStorageData(string dataStorageId, List<StorageData> data)
        {
            // First entry whose storage model ID matches, or null, which callers treat as nothing
            // to list.
            return data.FirstOrDefault(s => dataStorageId.Equals(s.DrareDorDataStorageModel.ID));
        }

        private bool HasStorageDevice(ISerDataSource dataSource)
        {
            // False for a null source, a null storage list or an empty one, since a lifted
            // comparison with null is false.
            return dataSource?.EmbeddedDataStorages?.Count > 0;
        }

        private bool CanEditRetentionLimit(ISerDataSource dataSource)
        {
            // Requires the source's own CanEdit flag and at least one embedded storage.
            return dataSource != null && dataSource.CanEdit && HasStorageDevice(dataSource);
        }

        private List<ISerDataSource> GetEditableDataSources(List<ISerDataSource> dataSources)
        {
            return dataSources.Where(d => CanEditRetentionLimit(d)).ToList();
        }
    }
}
