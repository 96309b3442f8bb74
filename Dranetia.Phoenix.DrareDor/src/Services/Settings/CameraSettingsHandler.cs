/*
 * Reads PTZ and smart-compression settings for one camera data source and turns them into a tree
 * of device-setting models, and applies edited values to the device. GetSettings looks up the data
 * source by HostId and merges two groups, each built by a private helper that logs its own
 * failures and returns an empty list. SetConfig parses each setting id of the form
 * Camera|source|type, fetches and caches one editable config object per data source and category,
 * changes it, then saves every cached object. The two lookup tables turn enum values into display
 * strings when reading and display strings back into enum values when writing, so both directions
 * must use the same strings.
 */
namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Phoenix.DrareDor.Models;
    using Dranetia.Serenity;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;

    using Draredor;

    using static System.FormattableString;

    using static Draredor.ConfigSchema.Types;

    using SerenityResourceType = Dranetia.Serenity.Enums.ResourceType;

    /// <summary>
    /// Implemenets PTZ and Smart Compression settings for cameras.
    /// </summary>
    internal class CameraSettingsHandler : ConfigSettingsHandler
    {
        #region Fields

        /// <summary>
        /// Display strings for each editable compression level, used both to fill the level choices
        /// and, through KeyByValue, to turn the chosen string back into a level. Off has no entry,
        /// so it is shown and set only through the enabled flag.
        /// </summary>
        private static readonly Dictionary<SmartCompressionLevel, string>
            AVAILABLE_LEVELS = new Dictionary<SmartCompressionLevel, string>
            {
                { SmartCompressionLevel.Low, PhoenixStrings.DeviceSettingsSmartCompressionCompressionLevelLow },
                { SmartCompressionLevel.Medium, PhoenixStrings.DeviceSettingsSmartCompressionCompressionLevelMedium },
                { SmartCompressionLevel.High, PhoenixStrings.DeviceSettingsSmartCompressionCompressionLevelHigh }
            };

        /// <summary>
        /// Display strings for each PTZ protocol offered in the protocol list, including Disabled.
        /// GetPtzSettings indexes this table directly, so a protocol with no entry makes reading
        /// the PTZ group fail.
        /// </summary>
        private static readonly Dictionary<PtzControlProtocol, string>
            AVAILABLE_PROTOCOLS = new Dictionary<PtzControlProtocol, string>
            {
                { PtzControlProtocol.Coaxitron, PhoenixStrings.DeviceSettingsPtzControlProtocolCoaxitron },
                { PtzControlProtocol.Disabled, PhoenixStrings.DeviceSettingsPtzControlProtocolDisabled },
                { PtzControlProtocol.DProtocol, PhoenixStrings.DeviceSettingsPtzControlProtocolDProtocol },
                { PtzControlProtocol.ExtendedCoaxitron, PhoenixStrings.DeviceSettingsPtzControlProtocolExtendedCoaxitron },
                { PtzControlProtocol.PProtocol, PhoenixStrings.DeviceSettingsPtzControlProtocolPProtocol }
            };

        /// <summary>
        /// Setting types that SetConfig routes to the PTZ config object of a data source.
        /// </summary>
        private static readonly IEnumerable<CameraSettingType>
            PTZ_SETTINGS = new[]
            {
                CameraSettingType.ENCODER_PTZ_ENABLED,
                CameraSettingType.ENCODER_PTZ_CONTROL_PROTOCOL
            };

        /// <summary>
        /// Setting types that SetConfig routes to the smart-compression config object. Together
        /// with PTZ_SETTINGS these cover every member of CameraSettingType, and a parsed type found
        /// in neither set is rejected with NotSupportedException.
        /// </summary>
        private static readonly IEnumerable<CameraSettingType>
            SMART_COMPRESSION_SETTINGS = new[]
            {
                CameraSettingType.SMART_COMPRESSION_ENABLED,
                CameraSettingType.SMART_COMPRESSION_LEVEL,
                CameraSettingType.DYNAMIC_GOP_ENABLED_PRIMARY,
                CameraSettingType.MAX_GOP_LENGTH_PRIMARY,
                CameraSettingType.DYNAMIC_GOP_ENABLED_SECONDARY,
                CameraSettingType.MAX_GOP_LENGTH_SECONDARY,
                CameraSettingType.DYNAMIC_GOP_ENABLED_TERTIARY,
                CameraSettingType.MAX_GOP_LENGTH_TERTIARY
            };

        #endregion Fields

        #region Enums

        /// <summary>
        /// Member names become the last segment of each setting id and are parsed back by name in
        /// GetSettingType, so renaming a member changes the ids clients send back.
        /// </summary>
        internal enum CameraSettingType
        {
            /// <summary>
            /// Shown as true whenever the protocol is anything but Disabled. Writing false sets the
            /// protocol to Disabled, and writing true leaves the protocol unchanged.
            /// </summary>
            ENCODER_PTZ_ENABLED,
            /// <summary>
            /// Holds the protocol's display string from AVAILABLE_PROTOCOLS and is shown only while
            /// its parent enabled flag is true.
            /// </summary>
            ENCODER_PTZ_CONTROL_PROTOCOL,

            /// <summary>
            /// Smart Compression Enabled; when disabled the level is set to Off
            /// </summary>
            SMART_COMPRESSION_ENABLED,

            /// <summary>
            /// Smart Compression Level (low, medium high)
            /// </summary>
            SMART_COMPRESSION_LEVEL,

            /// <summary>
            /// Dynamic GOP Enabled for Primary Stream; when disabled Dynamic GOP level is set to null
            /// </summary>
            DYNAMIC_GOP_ENABLED_PRIMARY,

            /// <summary>
            /// Max GOP Level for Primary Stream, if enabled, otherwise set DynamicGop to null
            /// </summary>
            MAX_GOP_LENGTH_PRIMARY,

            /// <summary>
            /// Dynamic GOP Enabled for Secondary Stream; when disabled Dynamic GOP level is set to null
            /// </summary>
            DYNAMIC_GOP_ENABLED_SECONDARY,

            /// <summary>
            /// Max GOP Level for Secondary Stream, if enabled, otherwise set DynamicGop to null
            /// </summary>
            MAX_GOP_LENGTH_SECONDARY,

            /// <summary>
            /// Dynamic GOP Enabled for Tertiary Stream; when disabled Dynamic GOP level is set to null
            /// </summary>
            DYNAMIC_GOP_ENABLED_TERTIARY,

            /// <summary>
            /// Max GOP Level for Tertiary Stream, if enabled, otherwise set DynamicGop to null
            /// </summary>
            MAX_GOP_LENGTH_TERTIARY
        }

        #endregion Enums

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraSettingsHandler"/> class.
        /// </summary>
        /// <param name="hostInfo"> The Host Information </param>
        public CameraSettingsHandler(HostInfo hostInfo)
            : base(hostInfo)
        {
        }

        #endregion Constructors

        #region Methods

        #region Public

        /// <summary>
        /// Get configuration data for the Host.
        /// </summary>
        /// <returns>
        /// A task that returns the list of device setting models for the device.
        /// </returns>
        public override async Task<List<DeviceSettingModel>> GetSettings()
        {
            // Stays empty when the source is offline, cannot be found or the lookup throws, so
            // callers always get a list and never an exception.
            var configSettings = new List<DeviceSettingModel>();
            if (this.IsOnlineDataSource())
            {
                try
                {
                    // The query is filtered by id, and the result is filtered again by exact ID,
                    // so only a source whose ID equals HostId is used.
                    var dataSources = await HostInfo.HostDevice.GetDataSourcesAsync(new Dictionary<string, string> { { "id", HostId } });
                    var datasource = dataSources?.FirstOrDefault(ds => ds.ID == HostId);
                    if (datasource != default(ISerDataSource))
                    {
                        // PTZ comes before smart compression in the result. Each helper catches
                        // its own errors, so a PTZ failure still lets the smart-compression group
                        // be added.
                        configSettings.AddRange(await GetPtzSettings(datasource));
                        configSettings.AddRange(await GetSmartCompressionSettings(datasource));
                    }
                    else
                    {
                        Log.Warn("Could not find datasource with id: " + HostId);
                    }
                }
                catch (Exception e)
                {
                    // An exception from the data-source query lands here, and the method still
                    // returns whatever list it has so far.
                    Log.WarnException(e);
                }
            }
            else
            {
                Log.Info("Cannot configure a non-datasource for HostID=" + HostId);
            }

            return configSettings;
        }

        /// <summary>
        /// Tell the device a configuration change.
        /// </summary>
        /// <param name="configurations">
        /// The configurations.
        /// </param>
        /// <returns>
        /// The SetConfigResult.
        /// </returns>
        public override async Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            // Starts as false so that any exception thrown before the saves leaves the result
            // unsuccessful.
            var result = new SetConfigResult { IsSuccess = false };
            try
            {
                // One config object per data source id, so several settings for the same source
                // edit one object and it is saved only once.
                var ptzSettings = new Dictionary<string, ISerConfigPtz>();
                var smartCompressionSettings = new Dictionary<string, ISerConfigSmartCompression>();

                foreach (var config in configurations)
                {
                    // For an id such as Camera|42|SMART_COMPRESSION_LEVEL the source id is 42 and
                    // the type is SMART_COMPRESSION_LEVEL. A malformed id throws, and the catch
                    // below turns that into a failed result.
                    var datasourceId = GetDatasourceId(config.SettingID);
                    var settingType = GetSettingType(config.SettingID);

                    if (PTZ_SETTINGS.Contains(settingType))
                    {
                        // The config is fetched only the first time a source appears in this
                        // batch. Later settings for that source reuse the cached object, so their
                        // edits accumulate before the save.
                        if (!ptzSettings.TryGetValue(datasourceId, out var ptzConfig))
                        {
                            var dataSources = await this.HostInfo.HostDevice.GetDataSourcesAsync(new Dictionary<string, string> { { "id", datasourceId } });
                            ptzConfig = await (dataSources?.FirstOrDefault(ds => ds.ID == datasourceId))?.GetConfigPtzAsync();
                            if (ptzConfig == default(ISerConfigPtz))
                            {
                                // Throwing here ends the whole batch before any SaveAsync runs, so
                                // no other source's edits are saved either.
                                throw new InvalidOperationException("No ptz configuraton found for ID=" + datasourceId);
                            }

                            if (!ptzConfig.CanEdit)
                            {
                                throw new InvalidOperationException("User does not have permission to edit ptz configuration for ID=" + datasourceId);
                            }

                            // Only configs that were found and are editable get cached, and all
                            // cached configs are saved after the loop.
                            ptzSettings.Add(datasourceId, ptzConfig);
                        }

                        switch (settingType)
                        {
                            case CameraSettingType.ENCODER_PTZ_CONTROL_PROTOCOL:
                                {
                                    // Maps the display string back to a protocol, so the value
                                    // must match one of the strings in AVAILABLE_PROTOCOLS.
                                    ptzConfig.Protocol = AVAILABLE_PROTOCOLS.KeyByValue(config.Value as string);
                                    break;
                                }

                            case CameraSettingType.ENCODER_PTZ_ENABLED:
                                {
                                    // A value that is not a bool is ignored. Enabling does not
                                    // choose a protocol, so the protocol setting in the same batch
                                    // decides which protocol is used.
                                    if (config.Value is bool enabled)
                                    {
                                        if (!enabled)
                                        {
                                            ptzConfig.Protocol = PtzControlProtocol.Disabled;
                                        }
                                    }

                                    break;
                                }
                        }
                    }
                    else if (SMART_COMPRESSION_SETTINGS.Contains(settingType))
                    {
                        // Same fetch, check and cache step as for PTZ, kept in a separate
                        // dictionary because the two config objects are saved separately.
                        if (!smartCompressionSettings.TryGetValue(datasourceId, out var smartCompressionConfig))
                        {
                            var dataSources = await this.HostInfo.HostDevice.GetDataSourcesAsync(new Dictionary<string, string> { { "id", datasourceId } });
                            smartCompressionConfig = await (dataSources?.FirstOrDefault(ds => ds.ID == datasourceId))?.GetConfigSmartCompressionAsync();
                            if (smartCompressionConfig == default(ISerConfigSmartCompression))
                            {
                                throw new InvalidOperationException("No smart compression settings for ID=" + datasourceId);
                            }

                            if (!smartCompressionConfig.CanEdit)
                            {
                                throw new InvalidOperationException("User does not have permission to edit smart compression for ID=" + datasourceId);
                            }

                            smartCompressionSettings.Add(datasourceId, smartCompressionConfig);
                        }

                        switch (settingType)
                        {
                            // The three enabled cases work the same way. A non-bool value skips
                            // this setting, false clears that stream's dynamic GOP to null, and
                            // true changes nothing because the max-length setting supplies the
                            // value.
                            case CameraSettingType.DYNAMIC_GOP_ENABLED_PRIMARY:
                                {
                                    if (!(config.Value is bool primaryEnabled))
                                    {
                                        continue;
                                    }

                                    if (!primaryEnabled)
                                    {
                                        // Settings are applied in list order, so the later setting
                                        // wins. For example, ENABLED_PRIMARY=false followed by
                                        // MAX_GOP_LENGTH_PRIMARY=30 leaves PrimaryDynamicGop at
                                        // 30, and the reverse order leaves it null.
                                        smartCompressionConfig.PrimaryDynamicGop = default(int?);
                                    }

                                    break;
                                }

                            case CameraSettingType.DYNAMIC_GOP_ENABLED_SECONDARY:
                                {
                                    if (!(config.Value is bool secondaryEnabled))
                                    {
                                        continue;
                                    }

                                    if (!secondaryEnabled)
                                    {
                                        smartCompressionConfig.SecondaryDynamicGop = default(int?);
                                    }

                                    break;
                                }
                            case CameraSettingType.DYNAMIC_GOP_ENABLED_TERTIARY:
                                {
                                    if (!(config.Value is bool tertiaryEnabled))
                                    {
                                        continue;
                                    }

                                    if (!tertiaryEnabled)
                                    {
                                        smartCompressionConfig.TertiaryDynamicGop = default(int?);
                                    }

                                    break;
                                }

                            case CameraSettingType.MAX_GOP_LENGTH_PRIMARY:
                                // The value must be a boxed int. Any other type throws
                                // InvalidCastException, which the outer catch logs, and the result
                                // stays unsuccessful with nothing saved.
                                smartCompressionConfig.PrimaryDynamicGop = (int)config.Value;
                                break;

                            case CameraSettingType.MAX_GOP_LENGTH_SECONDARY:
                                smartCompressionConfig.SecondaryDynamicGop = (int)config.Value;
                                break;

                            case CameraSettingType.MAX_GOP_LENGTH_TERTIARY:
                                smartCompressionConfig.TertiaryDynamicGop = (int)config.Value;
                                break;

                            // False sets the level to Off. True keeps the current level unless
                            // SMART_COMPRESSION_LEVEL in the same batch sets one.
                            case CameraSettingType.SMART_COMPRESSION_ENABLED:
                                {
                                    if (!(config.Value is bool enabled))
                                    {
                                        continue;
                                    }

                                    if (!enabled)
                                    {
                                        smartCompressionConfig.Level = SmartCompressionLevel.Off;
                                    }

                                    break;
                                }

                            case CameraSettingType.SMART_COMPRESSION_LEVEL:
                                // Maps the display string back to a level through
                                // AVAILABLE_LEVELS, which has no Off entry, so Off can only be set
                                // through the enabled flag.
                                smartCompressionConfig.Level = AVAILABLE_LEVELS.KeyByValue(config.Value as string);
                                break;
                        }
                    }
                    else
                    {
                        throw new NotSupportedException($"{settingType} is not supported.");
                    }
                }

                // All PTZ saves run concurrently and each reports a bool. All on an empty array is
                // true, so a batch with no PTZ settings does not count as a PTZ failure.
                var ptzTasks = await Task.WhenAll(ptzSettings.Select(p => p.Value.SaveAsync()));
                result.IsSuccess = ptzTasks.All(r => r);
                // Smart-compression saves run even if a PTZ save returned false, so one failed
                // save does not stop the others. The overall result is true only if every save in
                // both groups returned true.
                var smartCompressionTasks = await Task.WhenAll(smartCompressionSettings.Select(s => s.Value.SaveAsync()));
                result.IsSuccess = result.IsSuccess && smartCompressionTasks.All(r => r);
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }

            return result;
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Builds a single group node whose child is the enabled flag, which in turn holds the
        /// protocol choice as its own child. Errors are logged and an empty list is returned.
        /// </summary>
        private async Task<List<DeviceSettingModel>> GetPtzSettings(ISerDataSource dataSource)
        {
            if (dataSource == null)
            {
                // This throw happens before the try, so it reaches the caller. GetSettings checks
                // for null first, so it does not arise from there.
                throw new ArgumentNullException(nameof(dataSource));
            }

            var configurations = new List<DeviceSettingModel>();
            try
            {
                var ptzConfig = await dataSource.GetConfigPtzAsync();
                if (ptzConfig != null)
                {
                    var groupName = PhoenixStrings.DeviceSettingsCameraConfigEncoderPtzGroupLabel;
                    // The group id is HostId with PTZ appended, not the Camera|…| form, so
                    // SetConfig never receives it as an editable setting.
                    var device = new ConfigSetting { Id = HostId + "PTZ", HostId = HostId, Name = groupName, GroupName = groupName };
                    var settingsAccessType = GetAccessType(AccessType.ReadWrite);
                    // A null protocol fails this type pattern, and the group is then returned with
                    // no children.
                    if (ptzConfig.Protocol is PtzControlProtocol protocol)
                    {
                        var ptz = new ConfigSetting
                        {
                            Id = GetSettingId(HostId, CameraSettingType.ENCODER_PTZ_ENABLED),
                            HostId = HostId,
                            Name = PhoenixStrings.DeviceSettingsCameraConfigPtzEnabledLabel,
                            ValueBool = protocol != PtzControlProtocol.Disabled,
                            Schema = new ConfigSchema { AccessType = settingsAccessType, DefaultValueBool = false }
                        };

                        // ForParentValueBool true ties the protocol list to its parent enabled
                        // flag being true.
                        var ptzProtocol = new ConfigSchema { AccessType = settingsAccessType, ForParentValueBool = true };
                        ptzProtocol.AvailableValue.AddRange(AVAILABLE_PROTOCOLS.Values);
                        ptz.ChildSetting.Add(new ConfigSetting
                        {
                            Id = GetSettingId(HostId, CameraSettingType.ENCODER_PTZ_CONTROL_PROTOCOL),
                            HostId = HostId,
                            Name = PhoenixStrings.DeviceSettingsPtzProtocolGroupName,
                            ValueString = AVAILABLE_PROTOCOLS[protocol],
                            Schema = ptzProtocol
                        });

                        device.ChildSetting.Add(ptz);
                    }

                    configurations.Add(GrpcClientService.ToDeviceSettingModel(HostId, device));
                }
                else
                {
                    Log.Warn("Unable to get ptz config from id " + HostId);
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Could not get PTZ settings for Host: " + HostId, e);
            }

            return configurations;
        }

        /// <summary>
        /// Builds a group whose child is the enabled flag. Under that flag sit the level list and,
        /// for each of the three streams with GOP data, a dynamic-GOP flag holding its max-length
        /// value. A null config gives an empty list without a warning.
        /// </summary>
        private async Task<List<DeviceSettingModel>> GetSmartCompressionSettings(ISerDataSource dataSource)
        {
            if (dataSource == null)
            {
                throw new ArgumentNullException(nameof(dataSource));
            }

            var configurations = new List<DeviceSettingModel>();
            try
            {
                var smartCompression = await dataSource.GetConfigSmartCompressionAsync();
                if (smartCompression != null)
                {
                    var device = new ConfigSetting
                    {
                        Id = HostId + "SmartCompression",
                        HostId = HostId,
                        Name = PhoenixStrings.DeviceSettingsSmartCompressionGroupName,
                        GroupName = PhoenixStrings.DeviceSettingsVideoConfigGroupName
                    };

                    var settingsAccessType = GetAccessType(AccessType.ReadWrite);
                    // Enabled means the level is anything other than Off, and this node is the
                    // parent of the level and of every stream's GOP node.
                    var enabled = BuildConfigSetting(smartCompression.Level != SmartCompressionLevel.Off, null, PhoenixStrings.DeviceSettingsSmartCompressionEnabled, CameraSettingType.SMART_COMPRESSION_ENABLED, settingsAccessType);
                    device.ChildSetting.Add(enabled);

                    // Off has no entry in AVAILABLE_LEVELS, so a disabled config shows the "Low"
                    // fallback string as its level.
                    var level = BuildConfigSetting(AVAILABLE_LEVELS.ValueOrDefault(smartCompression.Level, "Low"), null, PhoenixStrings.DeviceSettingsSmartCompressionEnabled, CameraSettingType.SMART_COMPRESSION_LEVEL, settingsAccessType, true);
                    level.Schema.AvailableValue.AddRange(AVAILABLE_LEVELS.Values);
                    enabled.ChildSetting.Add(level);

                    var gop = smartCompression.PrimaryDynamicGop;
                    var range = GetRange(smartCompression.MinPrimaryDynamicGop, smartCompression.MaxPrimaryDynamicGop);
                    // A stream is shown only if it has a current GOP value or both a minimum and a
                    // maximum. For example, gop null with min 1 and max 60 is shown, while gop
                    // null with only a maximum is skipped.
                    if (gop != default(int?) || range.Any())
                    {
                        // Dynamic GOP counts as enabled only for a positive value, so a GOP of 0
                        // or null shows as disabled.
                        var dynamicGop = BuildConfigSetting(gop.HasValue ? gop > 0 : false, null, PhoenixStrings.DeviceSettingsSmartCompressionPrimaryStreamDynamicGopEnableLabel, CameraSettingType.DYNAMIC_GOP_ENABLED_PRIMARY, settingsAccessType, true);
                        // The length shown is the current GOP, or the range maximum when the GOP
                        // is null. With gop null and range [1, 60] it shows 60, with schema
                        // minimum 1 and maximum 60.
                        var dynamicGopValue = BuildConfigSetting(GetGopValueOr(gop, range), range, PhoenixStrings.DeviceSettingsSmartCompressionPrimaryStreamMaxGopLengthLabel, CameraSettingType.MAX_GOP_LENGTH_PRIMARY, settingsAccessType, true);
                        dynamicGop.ChildSetting.Add(dynamicGopValue);
                        enabled.ChildSetting.Add(dynamicGop);
                    }

                    // The secondary and tertiary blocks repeat the primary logic with their own
                    // properties and labels.
                    gop = smartCompression.SecondaryDynamicGop;
                    range = GetRange(smartCompression.MinSecondaryDynamicGop, smartCompression.MaxSecondaryDynamicGop);
                    if (gop != default(int?) || range.Any())
                    {
                        var dynamicGop = BuildConfigSetting(gop.HasValue ? gop > 0 : false, null, PhoenixStrings.DeviceSettingsSmartCompressionSecondaryStreamDynamicGopEnableLabel, CameraSettingType.DYNAMIC_GOP_ENABLED_SECONDARY, settingsAccessType, true);
                        var dynamicGopValue = BuildConfigSetting(GetGopValueOr(gop, range), range, PhoenixStrings.DeviceSettingsSmartCompressionSecondaryStreamMaxGopLengthLabel, CameraSettingType.MAX_GOP_LENGTH_SECONDARY, settingsAccessType, true);
                        dynamicGop.ChildSetting.Add(dynamicGopValue);
                        enabled.ChildSetting.Add(dynamicGop);
                    }

                    gop = smartCompression.TertiaryDynamicGop;
                    range = GetRange(smartCompression.MinTertiaryDynamicGop, smartCompression.MaxTertiaryDynamicGop);
                    if (gop != default(int?) || range.Any())
                    {
                        var dynamicGop = BuildConfigSetting(gop.HasValue ? gop > 0 : false, null, PhoenixStrings.DeviceSettingsSmartCompressionTertiaryStreamDynamicGopEnableLabel, CameraSettingType.DYNAMIC_GOP_ENABLED_TERTIARY, settingsAccessType, true);
                        var dynamicGopValue = BuildConfigSetting(GetGopValueOr(gop, range), range, PhoenixStrings.DeviceSettingsSmartCompressionTertiaryStreamMaxGopLengthLabel, CameraSettingType.MAX_GOP_LENGTH_TERTIARY, settingsAccessType, true);
                        dynamicGop.ChildSetting.Add(dynamicGopValue);
                        enabled.ChildSetting.Add(dynamicGop);
                    }

                    configurations.Add(GrpcClientService.ToDeviceSettingModel(HostId, device));
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Could not get Smart Compression settings for Host: " + HostId, e);
            }

            return configurations;
        }

        /// <summary>
        /// Creates one leaf setting with a Camera|host|type id. Its numeric bounds come from the
        /// range, and its value is stored in the slot that matches the setting's runtime type.
        /// </summary>
        private ConfigSetting BuildConfigSetting(object setting, IEnumerable<int> range, string settingName, CameraSettingType settingType, AccessType settingsAccessType, bool? parentValue = null)
        {
            // A null or empty range gives minimum and maximum 0. The default value is always the
            // minimum, so for range [5, 120] the default is 5.
            var minValue = range != default(IEnumerable<int>) && range.Any() ? range.Min() : 0;
            var maxValue = range != default(IEnumerable<int>) && range.Any() ? range.Max() : 0;
            var configSetting = new ConfigSetting
            {
                Id = GetSettingId(HostId, settingType),
                HostId = HostId,
                Name = settingName,
                Schema = new ConfigSchema { AccessType = settingsAccessType, MaxValue = maxValue, MinValue = minValue, DefaultValueInt32 = minValue }
            };

            // Only children pass parentValue. It ties their visibility to the parent's bool value,
            // and top-level nodes leave the field unset.
            if (parentValue.HasValue)
            {
                configSetting.Schema.ForParentValueBool = parentValue.Value;
            }

            // Only string, int and bool set a value, so a setting of any other type, including
            // null, produces a node with no value.
            switch (setting)
            {
                case string configString:
                    configSetting.ValueString = configString;
                    break;

                case int configInt:
                    configSetting.ValueInt32 = configInt;
                    break;

                case bool configBool:
                    configSetting.ValueBool = configBool;
                    break;
            }

            return configSetting;
        }

        /// <summary>
        /// Returns the GOP when it is present, even when it is 0. Otherwise it returns the range
        /// maximum, or 0 for an empty range. For example, gop null with range [2, 50] gives 50.
        /// </summary>
        private int GetGopValueOr(int? gop, IEnumerable<int> range)
        {
            if (gop.HasValue)
            {
                return gop.GetValueOrDefault(0);
            }

            return range.Any() ? range.Max() : 0;
        }

        private string GetSettingId(string streamToken, CameraSettingType settingEnum)
        {
            // Produces three pipe-separated parts, such as Camera|42|MAX_GOP_LENGTH_PRIMARY, which
            // GetSettingIdSubstringAtPosition splits apart again. A host id that contains a pipe
            // gives more than three parts and is rejected on the way back in.
            return Invariant($"Camera|{streamToken}|{settingEnum}");
        }

        private CameraSettingType GetSettingType(string settingId)
        {
            // Part 2 is the enum member name written by GetSettingId.
            var settingType = GetSettingIdSubstringAtPosition(settingId, 2);
            // Enum.TryParse is case-sensitive here and also accepts numeric strings, so "3" parses
            // to SMART_COMPRESSION_LEVEL. A name that fails to parse throws with the bad text as
            // the message.
            if (!Enum.TryParse(settingType, out CameraSettingType deviceType))
            {
                throw new ArgumentOutOfRangeException(nameof(settingId), settingType);
            }

            return deviceType;
        }

        private string GetDatasourceId(string settingId)
        {
            // Part 1 is the stream token written by GetSettingId, which is the data source id used
            // for lookups in SetConfig.
            return GetSettingIdSubstringAtPosition(settingId, 1);
        }

        private string GetSettingIdSubstringAtPosition(string settingId, int position)
        {
            if (string.IsNullOrWhiteSpace(settingId))
            {
                throw new ArgumentNullException(nameof(settingId));
            }

            if (position < 0 || position > 3)
            {
                throw new ArgumentOutOfRangeException(nameof(position));
            }

            // The id must split into exactly three parts, and anything else throws before
            // indexing. The first part is never checked against "Camera".
            var values = settingId.Split('|');
            if (values.Length != 3)
            {
                throw new ArgumentOutOfRangeException(nameof(settingId));
            }

            return values[position];
        }

        /// <summary>
        /// Returns the pair [min, max] only when both bounds are present, otherwise an empty
        /// sequence. For example, min 1 and max 60 give [1, 60]. Callers use Min and Max, so a pair
        /// whose bounds are reversed still gives a correct minimum and maximum.
        /// </summary>
        private IEnumerable<int> GetRange(int? nMin, int? nMax)
        {
            if (nMin.HasValue)
            {
                if (nMax.HasValue)
                {
                    var nMinValue = nMin.GetValueOrDefault(0);
                    var nMaxValue = nMax.GetValueOrDefault(0);
                    return new[] { nMinValue, nMaxValue };
                }
            }

            return Enumerable.Empty<int>();
        }

        #endregion Private

        #endregion Methods
    }
}
