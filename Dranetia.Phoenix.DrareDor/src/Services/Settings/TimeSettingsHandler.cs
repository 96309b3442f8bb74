/*
 * Exposes a device's time configuration as a tree of device settings and writes edited values
 * back. GetSettings reads the host's time config and builds one group holding the time server
 * source, with address and current-time children, and a time zone region with one zone child per
 * region. SetConfig reads the config again, maps each incoming value onto it by the field name
 * encoded in its setting id, then saves. Both directions share the id format from GetSettingId and
 * the label-to-source map. Both also convert between the stored "region/zone" string and display
 * labels through TimeZoneInfo's name maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using static Draredor.ConfigSchema.Types.AccessType;


namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    /// <summary>
    /// Relies on the base class for HostInfo, HostId, IsOnlineDevice, GetAccessType and
    /// GetSettingValue. State is per call: each method fetches its own time config.
    /// </summary>
    internal class TimeSettingsHandler : ConfigSettingsHandler
    {
        private static readonly string TIME_SERVER_TYPE_FIELD_NAME = "timeServerType";
        private static readonly string TIME_SERVER_TYPE_LABEL = PhoenixStrings.DeviceSettingsTimeSettingsTimeServerLabel;

        private static readonly string TIME_SERVER_ADDR_FIELD_NAME = "timeServerAddr";
        private static readonly string TIME_SERVER_ADDR_LABEL = PhoenixStrings.DeviceSettingsTimeSettingsServerIpDnsLabel;

        private static readonly string CURRENT_TIME_FIELD_NAME = "currentTime";
        private static readonly string CURRENT_TIME_LABEL = PhoenixStrings.DeviceSettingsTimeSettingsCurrentTimeLabel;

        private static readonly string TIME_ZONE_LABEL = PhoenixStrings.DeviceSettingsTimeSettingsTimeZoneLabel;
        private static readonly string TIME_ZONE_REGION_FIELD_NAME = "timeZoneRegion";
        private static readonly string TIME_ZONE_FIELD_NAME = "timeZone";

        /// <summary>
        /// Keys are the labels offered as choices and sent back by the client. GetSettings searches
        /// this map by value to find the label for the device's source, and SetConfig indexes it by
        /// label. The keys are read from the resource strings once, when the type is initialized.
        /// </summary>
        private static readonly Dictionary<string, TimeServerSource> SourceTypeMap = new Dictionary<string, TimeServerSource>
        {
            {PhoenixStrings.DeviceSettingsLabelDhcp, TimeServerSource.Dhcp},
            {PhoenixStrings.DeviceSettingsTimeSettingsServerTypeNtp, TimeServerSource.Ntp},
            {PhoenixStrings.DeviceSettingsTimeSettingsServerTypeManual, TimeServerSource.Manual},
        };

        public TimeSettingsHandler(HostInfo hostInfo) : base(hostInfo)
        {
        }

        public override async Task<List<DeviceSettingModel>> GetSettings()
        {
            var configSettings = new List<DeviceSettingModel>();
            var timeConfig = await HostInfo.GetTimeConfigAsync();

            /*
             * Time settings group:
             * - System
             *     - Time Settings Group
             *         - Time server
             *             - DHCP/NTP/Manual
             *             - IP/DNS
             *             - Current Time
             *         - Time zone
             *             - Region
             *             - Time zone
             */
            if (IsOnlineDevice() && timeConfig != null)
            {
                // This one access level is applied to every schema below, so the whole group is
                // either editable or read-only as a unit.
                var access = timeConfig.CanEdit ? ReadWrite : ReadOnly;

                var timeGroupName = PhoenixStrings.DeviceSettingsTimeSettingsGroupName;
                var timeGroup = new Draredor.ConfigSetting
                {
                    Id = GetSettingId("timeGroup"),
                    HostId = HostId,
                    GroupName = PhoenixStrings.DeviceSettingsSystemGroupName,
                    Name = timeGroupName
                };

                var timeServerTypeSchema = new Draredor.ConfigSchema
                {
                    AccessType = GetAccessType(access),
                    DefaultValueString = PhoenixStrings.DeviceSettingsTimeSettingsServerTypeManual,
                };
                // The server type is a choice among exactly the three map labels.
                timeServerTypeSchema.AvailableValue.Add(SourceTypeMap.Keys);
                // The displayed value is the label whose mapped source equals the device's current
                // ServerSource.
                var timeServer = new Draredor.ConfigSetting
                {
                    Id = GetSettingId(TIME_SERVER_TYPE_FIELD_NAME),
                    HostId = HostId,
                    Name = TIME_SERVER_TYPE_LABEL,
                    GroupName = timeGroupName,
                    Schema = timeServerTypeSchema,
                    ValueString = SourceTypeMap.First(x => x.Value == timeConfig.ServerSource).Key
                };

                // Shown only while the parent server type reads NTP. Only the first external
                // server is shown, and an empty string is used when the list is null or empty.
                var ipDns = new Draredor.ConfigSetting
                {
                    Id = GetSettingId(TIME_SERVER_ADDR_FIELD_NAME),
                    HostId = HostId,
                    Name = TIME_SERVER_ADDR_LABEL,
                    GroupName = TIME_SERVER_TYPE_LABEL,
                    Schema = new Draredor.ConfigSchema
                    {
                        Type = Draredor.ConfigSchema.Types.Type.Normal,
                        Require = true,
                        AccessType = GetAccessType(access),
                        ForParentValueString = PhoenixStrings.DeviceSettingsTimeSettingsServerTypeNtp,
                    },
                    ValueString = timeConfig.ExternalTimeServers?.FirstOrDefault() ?? ""
                };
                timeServer.ChildSetting.Add(ipDns);

                // Shown only for the Manual server type. No ValueString is set, so the setting
                // starts without a time value.
                var currentTime = new Draredor.ConfigSetting
                {
                    Id = GetSettingId(CURRENT_TIME_FIELD_NAME),
                    HostId = HostId,
                    Name = CURRENT_TIME_LABEL,
                    GroupName = TIME_SERVER_TYPE_LABEL,
                    Schema = new Draredor.ConfigSchema
                    {
                        Type = Draredor.ConfigSchema.Types.Type.Time,
                        AccessType = GetAccessType(access),
                        ForParentValueString = PhoenixStrings.DeviceSettingsTimeSettingsServerTypeManual
                    },
                };
                timeServer.ChildSetting.Add(currentTime);

                // Converts the stored region/zone string into display labels. These labels
                // preselect both the region choice and the matching zone below.
                GetLocalizedTimeZoneParts(timeConfig.TimeZone, out string currentRegion, out string currentTimeZone);
                var timeZoneRegionSchema = new Draredor.ConfigSchema
                {
                    AccessType = GetAccessType(access),
                    DefaultValueString = currentRegion,
                };
                // The region choices are the keys of TimeZones, which maps each region label to
                // its list of zone labels.
                timeZoneRegionSchema.AvailableValue.Add(TimeZoneInfo.TimeZones.Keys);
                var timeZoneRegion = new Draredor.ConfigSetting
                {
                    Id = GetSettingId(TIME_ZONE_REGION_FIELD_NAME),
                    HostId = HostId,
                    Name = TIME_ZONE_LABEL,
                    GroupName = timeGroupName,
                    Schema = timeZoneRegionSchema,
                    ValueString = currentRegion
                };

                // Add selectable time zones
                foreach (var tzGroup in TimeZoneInfo.TimeZones)
                {
                    var group = tzGroup.Value;
                    // The default zone for a region is its first listed zone.
                    var value = group[0];

                    // Only the device's own region preselects the device's zone; every other
                    // region falls back to its first zone.
                    if (tzGroup.Key == currentRegion)
                    {
                        value = currentTimeZone;
                    }

                    var schema = new Draredor.ConfigSchema
                    {
                        AccessType = GetAccessType(access),
                        ForParentValueString = tzGroup.Key,
                        DefaultValueString = value,
                    };
                    schema.AvailableValue.Add(group);

                    // Every zone child gets the same id, "Time|timeZone". SetConfig therefore
                    // cannot tell which region a zone value came from and pairs it with the
                    // buffered region instead.
                    timeZoneRegion.ChildSetting.Add(new Draredor.ConfigSetting
                    {
                        Id = GetSettingId(TIME_ZONE_FIELD_NAME),
                        HostId = HostId,
                        GroupName = TIME_ZONE_LABEL,
                        Schema = schema,
                        ValueString = value,
                    });
                }

                timeGroup.ChildSetting.Add(timeServer);
                timeGroup.ChildSetting.Add(timeZoneRegion);

                configSettings.Add(GrpcClientService.ToDeviceSettingModel(HostId, timeGroup));
            }

            // The list is empty when the device is not online or no time config was returned.
            return configSettings;
        }

        // Get display version of the user-friendly time zone labels from the internal time zone name.
        private void GetLocalizedTimeZoneParts(string tzString, out string localizedRegion, out string localizedTimeZone)
        {
            // Start from the first region and that region's first zone, so the out values are set
            // even when the string cannot be parsed.
            localizedRegion = TimeZoneInfo.TimeZones.Keys.First();
            localizedTimeZone = TimeZoneInfo.TimeZones.First().Value[0];
            // Splitting with a limit of two keeps any further slashes in the zone part: "A/B/C"
            // gives region "A" and zone "B/C". A string with no slash keeps the defaults.
            var parts = tzString.Split(new[] { '/' }, 2);
            if (parts.Length == 2)
            {
                var currentRegionPosix = parts[0];
                var currentTimeZonePosix = parts[1];
                // If the region or zone has no entry in the name maps, the first-entry default is
                // kept.
                localizedRegion = TimeZoneInfo.PosixRegionNames.FirstOrDefault(x => x.Value == currentRegionPosix).Key ?? localizedRegion;
                // FirstOrDefault on a dictionary yields a default pair whose Key is null, which is
                // what makes the ?? fallback apply.
                localizedTimeZone = TimeZoneInfo.PosixTimeZoneNames.FirstOrDefault(x => x.Value == currentTimeZonePosix).Key ?? localizedTimeZone;
            }
        }

        private string GetSettingId(string timeFieldName)
        {
            // For the server address this gives "Time|timeServerAddr", and GetFieldName reverses
            // it.
            return $"{SettingType.Time}|{timeFieldName}";
        }

        private string GetFieldName(string settingId)
        {
            var parts = settingId.Split('|');
            // Exactly two parts with the Time prefix are accepted. "Time|a|b" splits into three
            // parts and throws, as does any id from another setting type.
            if (parts.Length != 2 || parts[0] != SettingType.Time.ToString())
            {
                throw new Exception("Invalid setting id for time handler: " + settingId);
            }

            return parts[1];
        }

        public override async Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            Log.Debug($"Updating time settings ({configurations.Count} changes)");

            var hasSaved = false;
            // Values are applied to this fresh copy, and only fields named in the request are
            // changed before it is saved.
            var timeConfig = await HostInfo.GetTimeConfigAsync();

            // Buffer the sent timezone values, because they are sent as 2 separate items, the
            // region and the timezone. They must be combined to save correctly.
            var setRegion = false;
            var setZone = false;

            // Set defaults to avoid null ref
            GetLocalizedTimeZoneParts(timeConfig.TimeZone, out string region, out string tz);

            // Update for changed configs
            foreach (var config in configurations)
            {
                // Each item is routed by the field part of its id, not by its label.
                string settingValue = GetSettingValue(config);
                var fieldName = GetFieldName(config.SettingID);

                // Server settings
                if (fieldName == TIME_SERVER_TYPE_FIELD_NAME)
                {
                    Log.Debug("Changed server type to " + settingValue);
                    // The label must be one of the map keys; otherwise the indexer throws
                    // KeyNotFoundException before anything is saved.
                    timeConfig.ServerSource = SourceTypeMap[settingValue];
                    continue;
                }

                if (fieldName == TIME_SERVER_ADDR_FIELD_NAME)
                {
                    Log.Debug("Changed server addr to " + settingValue);
                    // The whole server list is replaced by a single address.
                    timeConfig.ExternalTimeServers = new List<string> { settingValue };
                    continue;
                }

                if (fieldName == CURRENT_TIME_FIELD_NAME)
                {
                    Log.Debug("Changed current time to " + settingValue);
                    // DateTime.Parse uses the current culture and throws FormatException on text
                    // it cannot read.
                    timeConfig.Time = DateTime.Parse(settingValue);
                    continue;
                }

                // Time zone
                if (fieldName == TIME_ZONE_REGION_FIELD_NAME)
                {
                    Log.Debug("Changed timezone region to " + settingValue);
                    setRegion = true;
                    region = settingValue; 
                    continue;
                }

                if (fieldName == TIME_ZONE_FIELD_NAME)
                {
                    Log.Debug("Changed timezone to " + settingValue);
                    // A zone sent alone also triggers the recombination below. It is then paired
                    // with the region decoded from the device's current setting.
                    setRegion = true;
                    setZone = true;
                    tz = settingValue;
                    continue;
                }

                // An unrecognised field aborts the whole update, so SaveAsync is never reached for
                // any of the changes in this call.
                throw new Exception("Unknown setting field id: " + fieldName);
            }

            if (setRegion)
            {
                // A region sent without a zone keeps the zone preselected for that region.
                if (!setZone && !TimeZoneInfo.TimeZones[region].Contains(tz))
                {
                    // If only the region changed and the current zone is not listed in it, that
                    // region's first zone is used. For example, switching region while keeping a
                    // zone from another region selects the new region's first entry.
                    tz = TimeZoneInfo.TimeZones[region][0];
                }
                Log.Debug("Updating time to " + region + "/" + tz);
                // This check can only fail when a zone was sent explicitly that does not belong to
                // the resulting region.
                if (!TimeZoneInfo.TimeZones[region].Contains(tz))
                {
                    throw new Exception("Invalid region/timezone pair: " + region + "/" + tz);
                }
                // Display labels are mapped back to stored names by key, the reverse of the value
                // search in GetLocalizedTimeZoneParts. Region label R with stored name P and zone
                // label Z with stored name Q is saved as "P/Q".
                var posixRegion = TimeZoneInfo.PosixRegionNames[region];
                var posixTz = TimeZoneInfo.PosixTimeZoneNames[tz];
                timeConfig.TimeZone = posixRegion + "/" + posixTz;
                Log.Debug("New posix timezone: " + timeConfig.TimeZone);
            }
            
            // Saving happens even when the request held no changes, and the result reports only
            // whether SaveAsync succeeded.
            hasSaved = (await timeConfig.SaveAsync());
            return new SetConfigResult { IsSuccess = hasSaved };
        }
    }
}
