/*
 * Reads the video stream encodings of a device data source, turns them into a tree of
 * device-setting nodes, and writes edited values from that tree back to the device. The public
 * GetSettings checks that the data source is online, looks it up by HostId and hands it to the
 * private overload. That overload builds one node per stream: name, bitrate and multicast
 * children, plus an encoding child that holds the format-dependent children. Every child id
 * follows SETTING_ID_FORMAT, and SetConfig parses those ids to find each edit's data source,
 * stream and setting type before saving every touched encoding in parallel. Static helpers inspect
 * multicast edits grouped by device.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using Draredor;
using static Draredor.ConfigSchema.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    /// <summary>
    /// Keeps no state of its own beyond constants; HostInfo, HostId, the online checks and
    /// GetAccessType are inherited from ConfigSettingsHandler.
    /// </summary>
    internal class StreamSettingsHandler : ConfigSettingsHandler
    {
        #region Fields

        /// <summary>
        /// Reading divides by this with integer division, so 2,048,900 bps shows as 2048 kbps and
        /// the last 900 bps are lost on a round trip; writing multiplies it back.
        /// </summary>
        private const int KBPS_TO_BPS = 1000;
        /// <summary>
        /// Setting id layout "Stream|{datasource}|{ordinal}|{type}", e.g.
        /// "Stream|ds1|Primary|Bitrate". GetDatasourceId, GetStreamOrdinal and GetSettingType read
        /// positions 1, 2 and 3 of this layout, so the order of the placeholders must not change.
        /// </summary>
        private const string SETTING_ID_FORMAT = "Stream|{0}|{1}|{2}";

        /// <summary>
        /// Static readonly, so each label is read once when the class is first used; GetStreamNames
        /// returns these as the display names of the three stream nodes.
        /// </summary>
        private static readonly string PRIMARY_STREAM_NAME = PhoenixStrings.DeviceSettingsStreamSettingsPrimaryStreamGroupName;
        private static readonly string SECONDARY_STREAM_NAME = PhoenixStrings.DeviceSettingsStreamSettingsSecondaryStreamGroupName;
        private static readonly string TERTIARY_STREAM_NAME = PhoenixStrings.DeviceSettingsStreamSettingsTertiaryStreamGroupName;

        /// <summary>
        /// Member names are the last segment of every setting id. Enum.TryParse in GetSettingType
        /// and ToString in IsSettingOfType both depend on the exact spelling, so renaming a member
        /// changes the ids already given to the tree.
        /// </summary>
        internal enum SettingType
        {
            GOP,
            MulticastPort,
            MulticastIP,
            Bitrate,
            Resolution,
            Framerate,
            Encoding,
            Name,
            Profile,
            RateControl
        }

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Passes hostInfo to the base handler; there is nothing else to set up.
        /// </summary>
        public StreamSettingsHandler(HostInfo hostInfo) : base(hostInfo)
        {
        }

        /// <summary>
        /// Returns an empty list when the data source is offline, missing or fails; failures are
        /// only logged.
        /// </summary>
        public override async Task<List<DeviceSettingModel>> GetSettings()
        {
            Log.Debug("Attempting to get stream settings for " + HostId + ".");
            List<DeviceSettingModel> configSettings = new List<DeviceSettingModel>();

            // Reading needs the data source itself to be online; an offline one skips the device
            // call and falls through to the empty result.
            if (IsOnlineDataSource())
            {
                try
                {
                    ISerDevice device = HostInfo.HostDevice;

                    // The filter asks the device for the data source whose id equals HostId, and
                    // the first one returned is used; a failed call or a null result throws and is
                    // caught below.
                    ISerDataSource dataSource =
                        (await device.GetDataSourcesAsync(new Dictionary<string, string>(){{ "id", HostId }}))
                            .FirstOrDefault();
                    if (dataSource != null)
                    {
                        // The private overload returns a complete list or throws. A throw for any
                        // stream, such as an unnamed ordinal, discards every stream, and this
                        // method then returns the empty list.
                        configSettings.AddRange(await GetSettings(dataSource));
                    }
                    else
                    {
                        Log.Warn($"Could not find data source with ID={HostId}");
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are logged only at debug level and never passed on, so callers
                    // cannot tell a failure from a source with no streams.
                    Log.DebugException(e);
                }
            }
            else
            {
                Log.Debug("Device is not online. Cannot retrieve stream settings for " + HostId);
            }
            return configSettings;
        }

        /// <summary>
        /// Sets device configuration settings
        /// </summary>
        /// <param name="configurations">Collection of configurations</param>
        /// <returns>SetConfigResult</returns>
        public override async Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            // Only the line after the parallel save sets this to true; every early return and
            // every exception leaves it false.
            SetConfigResult result = new SetConfigResult()
            {
                IsSuccess = false
            };

            // Goes on when either the data source or the device is online; GetSettings requires
            // the data source to be online.
            if (!IsOnlineDataSource() && !IsOnlineDevice())
            {
                Log.Warn("Cannot process configurations for non-datsource device for HostID: " + HostId);
                return result;
            }

            try
            {
                Dictionary<string, ISerConfigVideoEncoding> videoEncodings = new Dictionary<string, ISerConfigVideoEncoding>();
                foreach (var config in configurations)
                {
                    // The data source comes from the id, not from HostId, so one batch can edit
                    // several data sources of the same device. A malformed id throws here, before
                    // any save runs, so nothing from the batch is written.
                    string datasourceId = GetDatasourceId(config.SettingID);
                    VideoStreamSourceType streamOrdinal = GetStreamOrdinal(config.SettingID);
                    // The cache is keyed by datasource and stream ordinal, so each stream's
                    // encoding is looked up once and reused by its later settings. One SaveAsync
                    // is issued per cached encoding.
                    string encodingKey = datasourceId + "|" + streamOrdinal;
                    if (!videoEncodings.TryGetValue(encodingKey, out ISerConfigVideoEncoding videoEncoding))
                    {
                        // If no data source matches, sdatasouprce and tve are null and awaiting
                        // tve throws. The catch below logs it, and the call fails with nothing
                        // saved.
                        var searComplete = (await HostInfo.HostDevice.GetDataSourcesAsync(new Dictionary<string, string>(){{ "id", datasourceId }}));

                        var sdatasouprce = searComplete?.FirstOrDefault(ds => ds.ID == datasourceId);

                        var tve = sdatasouprce?.GetConfigVideoEncodingsAsync();
                        List<ISerConfigVideoEncoding> videoEncodingList = await tve;
                        // Throws when the device reports no encoding for this ordinal; the catch
                        // below logs it and the whole call returns IsSuccess = false, with nothing
                        // saved.
                        if (!videoEncodingList.Any(e => e.Stream == streamOrdinal))
                        {
                            throw new InvalidOperationException("No video encoding found with ID=" + datasourceId);
                        }
                        // If the device lists more than one encoding for the ordinal, only the
                        // first is edited and saved.
                        videoEncoding = videoEncodingList.First(e => e.Stream == streamOrdinal);
                        videoEncodings.Add(encodingKey, videoEncoding);
                    }

                    // Parsed after the encoding lookup, so an id with an unknown type still
                    // fetches the encoding before it throws and fails the batch.
                    var settingType = GetSettingType(config.SettingID);
                    switch (settingType)
                    {
                        case SettingType.Bitrate:
                            // The tree shows bitrate in kbps, the device stores bps: a UI value of
                            // 2048 is written as 2,048,000.
                            videoEncoding.Bitrate = GetIntValue(config) * KBPS_TO_BPS;
                            break;

                        case SettingType.Encoding:
                            // GetEnumValue returns default(T) when the text does not parse, so a
                            // bad value writes the enum's zero member instead of failing.
                            videoEncoding.Format = this.GetEnumValue<StreamFormat>(config);
                            break;

                        case SettingType.Framerate:
                            // Convert.ToSingle parses string values with the current culture, the
                            // same culture the framerate text in the tree is produced with.
                            videoEncoding.Framerate = GetFloatValue(config);
                            break;

                        case SettingType.GOP:
                            // Written as given; SetConfig itself does not check it against the GOP
                            // min and max in the schema.
                            videoEncoding.Gop = GetIntValue(config);
                            break;

                        case SettingType.MulticastIP:
                            // SetConfig does not validate the address; IsInvalidMulticastIP is a
                            // separate static check that this method never calls.
                            videoEncoding.MulticastIP = GetStringValue(config);
                            break;

                        case SettingType.MulticastPort:
                            // No evenness or range check is applied here.
                            videoEncoding.MulticastPort = GetIntValue(config);
                            break;

                        case SettingType.Name:
                            // GetStringValue turns a null value into an empty string, so a cleared
                            // name is written as empty text.
                            videoEncoding.Name = GetStringValue(config);
                            break;

                        case SettingType.Profile:
                            // Same default(T) fallback as Encoding: text that does not parse
                            // writes the zero member of EncoderProfile.
                            videoEncoding.Profile = this.GetEnumValue<EncoderProfile>(config);
                            break;

                        case SettingType.Resolution:
                            // Resolution and rate control must arrive as strings; any other value
                            // type becomes null here.
                            videoEncoding.Resolution = SerResolution.FromStrimg(config.Value as string);
                            break;

                        case SettingType.RateControl:
                            // Written as given; it is not checked against the device's
                            // RateControlOptions.
                            videoEncoding.RateControl = config.Value as string;
                            break;

                        default:
                            // Reached only when the type text parses to a value outside the ten
                            // named members, such as numeric text; that edit is skipped and the
                            // rest of the batch goes on.
                            Log.Warn($"Setting {settingType} is not currently supported");
                            break;
                    }
                }

                // All encodings are saved in parallel. Success needs every save to succeed; one
                // failure reports the whole call as failed, although the other saves may already
                // be applied.
                SerenityResponse[] tasks =
                    await Task.WhenAll(videoEncodings.Values.Select(v => v.SaveAsync()));

                // An empty configuration list saves nothing and counts as success, because All on
                // an empty set is true.
                result.IsSuccess = tasks.All(r => r.IsSuccess);
            }
            catch (Exception e)
            {
                // Logged as a warning; result keeps IsSuccess = false. Saves that finished before
                // the throw are not rolled back.
                Log.WarnException("Failed to save video encodings for HostID " + HostId + ".", e);
            }
            return result;
        }

        /// <summary>
        /// Each key is a device and each value is that device's list of edits. For example, two
        /// devices that each change both IP and port give true, and a single such device gives
        /// false.
        /// </summary>
        public static bool IsBulkMultiCastChangeRequested(Dictionary<ICanConfig, List<DeviceSettingValueModel>> configMap)
        {
            // True when more than one device in the map has both a multicast IP and a multicast
            // port among its edits.
            return configMap.Where(kvp => has2MutliCastProperties(kvp.Value)).Count() > 1;
        }

        /// <summary>
        /// Checks that MulticastIP and MulticastPort settings are within the valid range
        /// </summary>
        public static bool IsInvalidMulticastInfo(Dictionary<ICanConfig, List<DeviceSettingValueModel>> configMap)
        {
            // Applied to every edit of every device; Any stops at the first invalid one.
            bool isInvalidMulticastInfo(DeviceSettingValueModel model)
            {
                // Matches on the whole id text, so the type check relies on IsSettingOfType's
                // substring rule.
                if (IsSettingOfType(model, SettingType.MulticastPort))
                {
                    // Direct casts: a port that is not a boxed int, or an IP that is not a string,
                    // throws InvalidCastException to the caller.
                    var port = (int)model.Value;
                    return !IsValidMulticastPort(port);
                }
                else if (IsSettingOfType(model, SettingType.MulticastIP))
                {
                    string ip = (string)model.Value;
                    return !IsValidMulticastIP(ip);
                }
                // Edits of any other type never count as invalid here.
                return false;
            }

            // Devices are flattened together, so one bad edit on any device makes the whole map
            // invalid.
            return configMap.Values.SelectMany(d => d)
                            .Any(isInvalidMulticastInfo);
        }
        #endregion Public Methods

        #region Private Methods

        private static bool IsValidMulticastPort(int multicastPort)
        {
            // Only evenness is checked here, so 5000 passes and 5001 fails. The 1024–65535 range
            // lives only in the port schema built by GetSettings.
            return multicastPort % 2 == 0;
        }

        private static bool IsValidMulticastIP(string ip)
        {
            try
            {
                if (IPAddress.TryParse(ip, out var ipAddress))
                {
                    if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        return ipAddress.IsIPv6Multicast;
                    }

                    // For IPv4 this is the four address bytes in network order, so bytes[0] is the
                    // first dotted number.
                    var bytes = ipAddress.GetAddressBytes();
                    return bytes[0] >= 224 && bytes[0] <= 239;
                }
            }
            catch { }
            return false;
        }


        private static bool IsSettingOfType(DeviceSettingValueModel model, SettingType type)
        {
            // Substring match on the whole id, not on the type part alone. "MulticastIP" and
            // "MulticastPort" do not contain each other, but a datasource id containing a type
            // name would match it too.
            return model.SettingID.Contains(type.ToString());
        }

        /// <summary>
        /// The arguments go into the format in the order token, ordinal, type. For example, ("ds1",
        /// Bitrate, Primary) gives "Stream|ds1|Primary|Bitrate", with enum names written as text.
        /// </summary>
        private string GetSettingId(string streamToken, SettingType settingEnum, VideoStreamSourceType ordinal)
        {
            return string.Format(SETTING_ID_FORMAT, streamToken, ordinal, settingEnum);
        }

        /// <summary>
        /// Position 1 is the datasource segment. Position 0, the "Stream" prefix, is never read or
        /// checked.
        /// </summary>
        private string GetDatasourceId(string settingId)
        {
            return GetSettingIdSubstringAtPosition(settingId, 1);
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive here, so "bitrate" is rejected while "Bitrate" parses.
        /// </summary>
        private SettingType GetSettingType(string settingId)
        {
            var settingString = GetSettingIdSubstringAtPosition(settingId, 3);
            // An unknown type name throws, and SetConfig then gives up on the whole batch.
            if (!Enum.TryParse(settingString, out SettingType type))
            {
                throw new ArgumentOutOfRangeException(nameof(settingId), settingString);
            }

            return type;
        }

        /// <summary>
        /// Position 2 holds the ordinal name as GetSettingId wrote it, e.g. "Primary". Text that
        /// does not parse throws, and SetConfig then abandons the whole batch.
        /// </summary>
        private VideoStreamSourceType GetStreamOrdinal(string settingId)
        {
            var streamOrdinalString = GetSettingIdSubstringAtPosition(settingId, 2);
            if (!Enum.TryParse(streamOrdinalString, out VideoStreamSourceType type))
            {
                throw new ArgumentOutOfRangeException(nameof(settingId), streamOrdinalString);
            }

            return type;
        }

        /// <summary>
        /// Shared parser for the three id readers. Every failure throws instead of returning null,
        /// so callers never have to check for a missing segment.
        /// </summary>
        private string GetSettingIdSubstringAtPosition(string settingId, int position)
        {
            // Blank or whitespace-only ids also throw ArgumentNullException, not only null ones.
            if (string.IsNullOrWhiteSpace(settingId))
            {
                throw new ArgumentNullException(nameof(settingId));
            }

            // Position 4 passes this check but is out of range for a four-part split, so it throws
            // IndexOutOfRangeException below.
            if (position < 0 || position > 4)
            {
                throw new ArgumentOutOfRangeException(nameof(position));
            }

            // Splits on every '|', so the four-part check below counts separators in the whole id.
            var splitId = settingId.Split('|');
            // An id must split into exactly four parts: "Stream", datasource id, stream ordinal,
            // setting type. A name or datasource id that itself contains '|' makes the id
            // unparseable here.
            if (splitId.Length != 4)
            {
                throw new ArgumentOutOfRangeException();
            }

            // Valid positions for a well-formed id are 0 to 3.
            return splitId[position];
        }

        /// <summary>
        /// Maps each ordinal to one of the three localized labels; the default throw propagates out
        /// of the private GetSettings.
        /// </summary>
        private string GetStreamNames(VideoStreamSourceType streamSourceType)
        {
            switch (streamSourceType)
            {
                case VideoStreamSourceType.Primary:
                    return PRIMARY_STREAM_NAME;
                case VideoStreamSourceType.Secondary:
                    return SECONDARY_STREAM_NAME;
                case VideoStreamSourceType.Tertiary:
                    return TERTIARY_STREAM_NAME;
                default:
                    // Thrown for any ordinal other than the three named streams; it aborts
                    // building the whole list, and the caller logs and returns what was collected
                    // so far.
                    throw new ArgumentOutOfRangeException("Invalid profile count");
            }
        }

        /// <summary>
        /// Makes a single device call for all encodings and builds one tree per stream from them.
        /// It does not catch exceptions; any throw, including a null encoding list in the foreach,
        /// goes to the public GetSettings.
        /// </summary>
        private async Task<List<DeviceSettingModel>> GetSettings(ISerDataSource dataSource)
        {
            List<DeviceSettingModel> configurations = new List<DeviceSettingModel>();

            string dataSourceId = dataSource.ID;

            // Every node below is built from this one snapshot; nothing is fetched again per
            // stream.
            List<ISerConfigVideoEncoding> videoEncodings = await dataSource.GetConfigVideoEncodingsAsync();

            foreach (ISerConfigVideoEncoding videoEncoding in videoEncodings)
            {
                // Options for the format now in use; null when the device sends no options for it.
                // The min and max values below fall back to 0 in that case.
                var currentOptions = videoEncoding.ConfigurationOptions?.ContainsKey(videoEncoding.Format) ?? false
                    ? videoEncoding.ConfigurationOptions[videoEncoding.Format]
                    : null;
                // The other formats the user can switch to. Each one gets its own profile, GOP,
                // resolution and frame rate children, set apart by ForParentValueString.
                Dictionary<StreamFormat, IVideoEncodingConfigurationOption> availableOptions = videoEncoding.ConfigurationOptions?.Count > 1
                    ? videoEncoding.ConfigurationOptions.Where(kvp => kvp.Key != videoEncoding.Format).ToDictionary(kvp => kvp.Key, kvp => kvp.Value)
                    : new Dictionary<StreamFormat, IVideoEncodingConfigurationOption>();

                // The stream node id is the datasource id joined directly to the ordinal, e.g.
                // "ds1Primary". It has no '|' separators, so the id parser can never read it.
                var settingId = string.Format("{0}{1}", dataSourceId, videoEncoding.Stream);
                // Computed once per stream and given to every child schema of that stream, so all
                // of its settings share one access level.
                AccessType accessType = GetAccessType(AccessType.ReadWrite);

                //Encoding
                string encodingString = videoEncoding.Format.ToString();
                VideoStreamSourceType stream = videoEncoding.Stream;
                // Top-level node for the stream. Bitrate, name and multicast children hang
                // directly on it, and format-dependent children hang on the encoding child.
                var streamNode = new ConfigSetting()
                {
                    Id = settingId,
                    Name = GetStreamNames(videoEncoding.Stream),
                    GroupName = PhoenixStrings.DeviceSettingsVideoConfigGroupName
                };

                string videoEncodingName = videoEncoding.Name;
                // A Name child appears only when the device reports a name; its schema has no
                // AvailableValue list, so any text can be entered.
                if (videoEncodingName != null)
                {
                    streamNode.ChildSetting.Add(new ConfigSetting()
                    {
                        Id = GetSettingId(dataSourceId, SettingType.Name, stream),
                        HostId = settingId,
                        Name = PhoenixStrings.DeviceSettingsLabelName,
                        ValueString = videoEncodingName,
                        Schema = new ConfigSchema()
                        {
                            AccessType = accessType,
                            DefaultValueString = videoEncodingName,
                        }
                    });
                }

                // Lists every format key the device reports, including the current one; with no
                // options only the current format's text is set as default.
                IEnumerable<string> encodingOptions =
                    videoEncoding.ConfigurationOptions?.Select(kvp => kvp.Key.ToString())
                    ?? Enumerable.Empty<string>();
                var encodingSchema = new ConfigSchema()
                {
                    AccessType = accessType,
                    DefaultValueString = encodingString
                };
                encodingSchema.AvailableValue.AddRange(encodingOptions);

                // Parent of the profile, GOP, resolution, framerate and rate-control children for
                // the current format and for every alternate format.
                var encondingSetting = new ConfigSetting()
                {
                    Id = GetSettingId(dataSourceId, SettingType.Encoding, stream),
                    HostId = settingId,
                    Name = PhoenixStrings.DeviceSettingsStreamSettingsEncodingLabel,
                    ValueString = encodingString,
                    Schema = encodingSchema
                };

                streamNode.ChildSetting.Add(encondingSetting);

                //Profiles

                if (videoEncoding.Profile != null)
                {
                    // The cast is safe because Profile was checked for null just above.
                    EncoderProfile currentProfile = (EncoderProfile)videoEncoding.Profile;
                    var profileSchema = new ConfigSchema()
                    {
                        AccessType = accessType,
                        DefaultValueString = currentProfile.ToString(),
                        ForParentValueString = encodingString
                    };
                    // Choices come from the current format's options; with none, the profile child
                    // has a value but an empty choice list.
                    IEnumerable<string> profileOptions =
                        currentOptions?.ProfileOptions?.Select(p => p.ToString())
                        ?? Enumerable.Empty<string>();
                    profileSchema.AvailableValue.AddRange(profileOptions);

                    encondingSetting.ChildSetting.Add(new ConfigSetting()
                    {
                        Id = GetSettingId(dataSourceId, SettingType.Profile, stream),
                        ValueString = currentProfile.ToString(),
                        Name = PhoenixStrings.DeviceSettingsStreamSettingsProfileLabel,
                        HostId = settingId,
                        Schema = profileSchema
                    });
                }
                // Each alternate format adds another Profile child with the same id as the current
                // one; only ForParentValueString and HostId (dataSourceId instead of settingId)
                // tell them apart.
                foreach (var configOptionByFormat in availableOptions)
                {
                    var format = configOptionByFormat.Key;
                    var configOption = configOptionByFormat.Value;
                    var availableProfiles = configOption?.ProfileOptions;

                    // Needs CanConfigureProfile and at least one profile; otherwise that format
                    // gets no profile child.
                    if (configOption?.CanConfigureProfile == true
                            && availableProfiles != null && availableProfiles.Any())
                    {
                        // Alternate formats have no current value, so the first profile the device
                        // lists becomes both value and default.
                        EncoderProfile defaultProfile = availableProfiles.First();
                        string defaultProfileString = defaultProfile.ToString();

                        Log.Info(
                            $"Attempting to add available profiles options for {format} on HostID={HostId}. Default Value={defaultProfileString}, Total Count={availableProfiles.Count}");

                        var availableProfileSchema = new ConfigSchema()
                        {
                            AccessType = accessType,
                            DefaultValueString = defaultProfileString,
                            ForParentValueString = format.ToString()
                        };
                        availableProfileSchema.AvailableValue
                            .AddRange(availableProfiles.Select(p => p.ToString()));

                        encondingSetting.ChildSetting.Add(new ConfigSetting()
                        {
                            Id = GetSettingId(dataSourceId, SettingType.Profile, stream),
                            ValueString = defaultProfileString,
                            Name = PhoenixStrings.DeviceSettingsStreamSettingsProfileLabel,
                            HostId = dataSourceId,
                            Schema = availableProfileSchema
                        });
                    }
                }

                //GOP
                if (videoEncoding.Gop != null)
                {
                    // Gop was checked for null just above. The min and max below fall back to 0
                    // when the current format has no options.
                    int gop = (int)videoEncoding.Gop;
                    encondingSetting.ChildSetting.Add(new ConfigSetting()
                    {
                        Id = GetSettingId(dataSourceId, SettingType.GOP, stream),
                        ValueInt32 = gop,
                        Name = PhoenixStrings.DeviceSettingsStreamSettingsGopLabel,
                        HostId = settingId,
                        Schema = new ConfigSchema()
                        {
                            AccessType = accessType,
                            MaxValue = currentOptions?.MaxGop ?? 0,
                            MinValue = currentOptions?.MinGop ?? 0,
                            DefaultValueInt32 = gop,
                            ForParentValueString = encodingString
                        }
                    });
                }

                // Same pattern as the profile loop: one extra GOP child per configurable alternate
                // format, with the same id and HostId = dataSourceId.
                foreach (var configOptionByFormat in availableOptions)
                {
                    var format = configOptionByFormat.Key;
                    var configOption = configOptionByFormat.Value;
                    if (configOption != null && configOption.CanConfigureGop)
                    {
                        // Explicit casts: a null MaxGop or MinGop throws here.
                        int maxGop = (int)configOption.MaxGop;
                        int minGop = (int)configOption.MinGop;
                        // A null current GOP gives 0 here. A current value of exactly 30 is
                        // clamped to the format's max, e.g. max 25 gives 25; any other value is
                        // used as it is, even if outside [minGop, maxGop].
                        int defaultGop = videoEncoding.Gop.GetValueOrDefault();

                        if (defaultGop == 30)
                        {
                            defaultGop = Math.Min(maxGop, 30);
                        }

                        Log.Info(
                            $"Attempting to add available GOP options for {format} on HostID={HostId}. Default={defaultGop} Min={minGop} Max={maxGop}");
                        encondingSetting.ChildSetting.Add(new ConfigSetting()
                        {
                            Id = GetSettingId(dataSourceId, SettingType.GOP, stream),
                            ValueInt32 = defaultGop,
                            Name = PhoenixStrings.DeviceSettingsStreamSettingsGopLabel,
                            HostId = dataSourceId,
                            Schema = new ConfigSchema()
                            {
                                AccessType = accessType,
                                MaxValue = maxGop,
                                MinValue = minGop,
                                DefaultValueInt32 = defaultGop,
                                ForParentValueString = format.ToString()
                            }
                        });
                    }
                }

                //Bitrate
                if (videoEncoding.Bitrate != null)
                {
                    // The value, default, min and max are all divided by KBPS_TO_BPS, and min and
                    // max become 0 without options. The child hangs on the stream node without
                    // ForParentValueString, so it does not depend on the selected format.
                    int bitrate = (int)videoEncoding.Bitrate;
                    streamNode.ChildSetting.Add(new ConfigSetting()
                    {
                        Id = GetSettingId(dataSourceId, SettingType.Bitrate, stream),
                        ValueInt32 = bitrate / KBPS_TO_BPS, //convert stream bps to kbps (for readability)
                        Name = PhoenixStrings.DeviceSettingsStreamSettingsMaxBitrateLabel,
                        HostId = settingId,
                        Schema = new ConfigSchema()
                        {
                            AccessType = accessType,
                            MaxValue = (int?)(currentOptions?.MaxBitrate / KBPS_TO_BPS) ?? 0,
                            MinValue = (int?)(currentOptions?.MinBitrate / KBPS_TO_BPS) ?? 0,
                            DefaultValueInt32 = bitrate / KBPS_TO_BPS
                        }
                    });
                }

                //Resolution
                SerResolution encoderResolution = videoEncoding.Resolution;
                // The resolution child is added only when the device reports a current resolution;
                // its value is SerResolution.ToString(), the same text SetConfig parses back with
                // SerResolution.FromStrimg.
                if (encoderResolution != null)
                {
                    var resolutionSchema = new ConfigSchema()
                    {
                        AccessType = accessType,
                        DefaultValueString = encoderResolution.ToString(),
                        ForParentValueString = encodingString
                    };
                    // For the current format the options are listed in reverse of the device's
                    // order; the alternate-format lists below keep the device's order.
                    IEnumerable<string> resoutionOptions =
                        currentOptions?.ResolutionOptions?.Select(r => r.ToString())?.Reverse()
                        ?? Enumerable.Empty<string>();
                    resolutionSchema.AvailableValue.AddRange(resoutionOptions);

                    encondingSetting.ChildSetting.Add(new ConfigSetting()
                    {
                        Id = GetSettingId(dataSourceId, SettingType.Resolution, stream),
                        ValueString = encoderResolution.ToString(),
                        Name = PhoenixStrings.DeviceSettingsStreamSettingsResolutionLabel,
                        HostId = settingId,
                        Schema = resolutionSchema
                    });
                }

                // One Resolution child per alternate format that allows resolution changes and
                // lists at least one option.
                foreach (var configOptionByFormat in availableOptions)
                {
                    var format = configOptionByFormat.Key;
                    var configOption = configOptionByFormat.Value;
                    var availableResos = configOption?.ResolutionOptions;

                    if (configOption?.CanConfigureResolution == true
                            && availableResos != null && availableResos.Any())
                    {
                        // For the other formats, the first option the device lists becomes the
                        // default value.
                        string currentResos = availableResos.First().ToString();

                        Log.Info(
                            $"Attempting to add available Resolution options for {format} on HostID={HostId}. Default={currentResos} Count={availableResos.Count}");

                        var resolutionSchema = new ConfigSchema()
                        {
                            AccessType = accessType,
                            DefaultValueString = currentResos,
                            ForParentValueString = format.ToString()
                        };
                        resolutionSchema.AvailableValue
                            .AddRange(availableResos.Select(r => r.ToString()));

                        encondingSetting.ChildSetting.Add(new ConfigSetting()
                        {
                            Id = GetSettingId(dataSourceId, SettingType.Resolution, stream),
                            ValueString = currentResos,
                            Name = PhoenixStrings.DeviceSettingsStreamSettingsResolutionLabel,
                            HostId = dataSourceId,
                            Schema = resolutionSchema
                        });
                    }
                }

                //Frame Rate
                if (videoEncoding.Framerate != null)
                {
                    // Framerate was checked for null just above; ToString formats with the current
                    // culture, matching GetFloatValue's parse on the way back.
                    float framerate = (float)videoEncoding.Framerate;
                    var frameRateSchema = new ConfigSchema()
                    {
                        AccessType = accessType,
                        DefaultValueString = framerate.ToString(),
                        ForParentValueString = encodingString
                    };
                    // Reversed like the resolution list; the alternate-format framerate lists keep
                    // the device's order.
                    IEnumerable<string> framerateOptions =
                        currentOptions?.FramerateOptions?.Select(f => f.ToString())?.Reverse()
                        ?? Enumerable.Empty<string>();
                    frameRateSchema.AvailableValue.AddRange(framerateOptions);
                    encondingSetting.ChildSetting.Add(new ConfigSetting()
                    {
                        Id = GetSettingId(dataSourceId, SettingType.Framerate, stream),
                        ValueString = framerate.ToString(),
                        Name = PhoenixStrings.DeviceSettingsSteamSettingsFramerateLabel,
                        HostId = settingId,
                        Schema = frameRateSchema
                    });
                }

                // One Framerate child per alternate format, defaulting to its first listed rate.
                foreach (var configOptionByFormat in availableOptions)
                {
                    var format = configOptionByFormat.Key;
                    var configOption = configOptionByFormat.Value;
                    var availableFrameRates = configOption?.FramerateOptions;

                    if (configOption?.CanConfigureFramerate == true
                            && availableFrameRates != null && availableFrameRates.Any())
                    {
                        var currentFramerate = availableFrameRates.First().ToString();

                        Log.Info(
                            $"Attempting to add available Framerate options for {format} on HostID={HostId}. Default={currentFramerate} Count={availableFrameRates.Count}");

                        var frameRateSchema = new ConfigSchema()
                        {
                            AccessType = accessType,
                            DefaultValueString = currentFramerate,
                            ForParentValueString = format.ToString()
                        };
                        frameRateSchema.AvailableValue
                            .AddRange(availableFrameRates.Select(f => f.ToString()));

                        encondingSetting.ChildSetting.Add(new ConfigSetting()
                        {
                            Id = GetSettingId(dataSourceId, SettingType.Framerate, stream),
                            ValueString = currentFramerate,
                            Name = PhoenixStrings.DeviceSettingsSteamSettingsFramerateLabel,
                            HostId = dataSourceId,
                            Schema = frameRateSchema
                        });
                    }
                }

                //Rate Control Mode
                if (!String.IsNullOrWhiteSpace(videoEncoding.RateControl))
                {
                    // Added only for non-blank rate control text and only for the current format;
                    // alternate formats get no rate-control child.
                    var frameRateSchema = new ConfigSchema()
                    {
                        AccessType = accessType,
                        DefaultValueString = videoEncoding.RateControl,
                        ForParentValueString = encodingString
                    };
                    // The choices are filled only when the current format allows rate control;
                    // otherwise the list is empty but the value is still shown.
                    IEnumerable<string> rateControlOptions =
                        currentOptions?.CanConfigureRateControl == true
                            ? currentOptions.RateControlOptions
                            : Enumerable.Empty<string>();
                    frameRateSchema.AvailableValue.AddRange(rateControlOptions);

                    encondingSetting.ChildSetting.Add(new ConfigSetting()
                    {
                        Id = GetSettingId(dataSourceId, SettingType.RateControl, stream),
                        ValueString = videoEncoding.RateControl,
                        Name = PhoenixStrings.DeviceSettingsStreamSettingsRateControlLabel,
                        HostId = dataSourceId,
                        Schema = frameRateSchema
                    });
                }

                // A free-text child on the stream node; its value is not checked when the tree is
                // built.
                if (videoEncoding.MulticastIP != null)
                {
                    streamNode.ChildSetting.Add(new ConfigSetting()
                    {
                        Id = GetSettingId(dataSourceId, SettingType.MulticastIP, stream),
                        ValueString = videoEncoding.MulticastIP,
                        Name = PhoenixStrings.DeviceSettingsStreamSettingsMulticastAddressLabel,
                        HostId = settingId,
                        Schema = new ConfigSchema()
                        {
                            AccessType = accessType,
                            DefaultValueString = videoEncoding.MulticastIP
                        }
                    });
                }

                // The schema fixes the range 1024 to 65535; evenness is checked only by
                // IsValidMulticastPort.
                if (videoEncoding.MulticastPort != null)
                {
                    int multicastPort = (int)videoEncoding.MulticastPort;
                    streamNode.ChildSetting.Add(new ConfigSetting()
                    {
                        Id = GetSettingId(dataSourceId, SettingType.MulticastPort, stream),
                        ValueInt32 = multicastPort,
                        Name = PhoenixStrings.DeviceSettingsStreamSettingsMulticastPortLabel,
                        HostId = settingId,
                        Schema = new ConfigSchema()
                        {
                            AccessType = accessType,
                            MaxValue = 65535,
                            MinValue = 1024,
                            DefaultValueInt32 = multicastPort
                        }
                    });
                }

                // One model per stream, so a data source with three encodings gives three
                // top-level entries.
                configurations.Add(
                   GrpcClientService.ToDeviceSettingModel(HostId, streamNode));
            }
            // One entry per encoding the device returned, in the device's order.
            return configurations;
        }

        /// <summary>
        /// A null value converts to 0, so a cleared GOP or port is written as 0 and a cleared
        /// bitrate as 0 bps.
        /// </summary>
        private int GetIntValue(DeviceSettingValueModel model)
        {
            // Convert.ToInt32 throws on null-free non-numeric text; that throw falls to the catch
            // in SetConfig and fails the whole save.
            return Convert.ToInt32(model.Value);
        }

        /// <summary>
        /// Only string values are parsed; any other value type becomes null for TryParse and so
        /// also yields default(T).
        /// </summary>
        private T GetEnumValue<T>(DeviceSettingValueModel model) where T : struct
        {
            // The parse result is ignored, so text that does not parse gives default(T).
            Enum.TryParse(model.Value as string, out T value);
            return value;
        }

        /// <summary>
        /// A null value converts to 0; strings parse with the current culture, and non-numeric text
        /// throws into SetConfig's catch.
        /// </summary>
        private float GetFloatValue(DeviceSettingValueModel model)
        {
            return Convert.ToSingle(model.Value);
        }

        /// <summary>
        /// A null value becomes an empty string, not null, so the device field is cleared rather
        /// than left unset.
        /// </summary>
        private string GetStringValue(DeviceSettingValueModel model)
        {
            return Convert.ToString(model.Value);
        }

        /// <summary>
        /// Counts edits whose ids contain either multicast type name, using the same substring rule
        /// as IsSettingOfType.
        /// </summary>
        internal static bool has2MutliCastProperties(List<DeviceSettingValueModel> models)
        {
            // Exactly two multicast edits count. One edit, or three or more (e.g. both settings on
            // two streams), gives false.
            if (models.Count(d => IsSettingOfType(d, SettingType.MulticastPort) || IsSettingOfType(d, SettingType.MulticastIP)) == 2)
            {
                return true;
            }
            return false;
        }

        #endregion Private Methods
    }
}
