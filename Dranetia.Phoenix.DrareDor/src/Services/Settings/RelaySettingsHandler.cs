/*
 * Lists the relay outputs of one host as groups of relay settings and applies updates back to
 * those relays. GetSettings takes the relays either from an online driver device or, when the host
 * is itself an online relay, from the system by id. It gives each relay a group whose children
 * carry ids of the form "Relay|<relay id>|<setting>". SetConfig splits those ids back into relay
 * id and setting name, and fetches each relay once through the system. It then changes the relay's
 * properties or fires activate and deactivate immediately, and finally saves all touched relays
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using static Dranetia.Phoenix.DrareDor.Services.GrpcClientService;
using Dranetia.Serenity.Interfaces;
using Draredor;
using static Draredor.ConfigSchema.Types;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    class RelaySettingsHandler : ConfigSettingsHandler
    {
        /// <summary>
        /// Member names double as the last part of each setting id, so renaming one changes the ids
        /// sent out and makes Enum.Parse fail for ids built with the old name.
        /// </summary>
        internal enum RelaySettingEnum
        {
            Name,
            Description,    // The description of the relay
            State,          // If the Relay is active / inactive. This usually corresponds to an electrical switch
            GUID,
            Status,         // If the relay is usable or not in Vx. This is a client state and not based on it's hardware.
            Activate,
            Deactivate,
        }

        /// <summary>
        /// Used to fetch relays by id: in GetSettings for a host that is itself a relay, and in
        /// SetConfig for every relay named in an update.
        /// </summary>
        private readonly ISerSystem _system;
        private readonly Dictionary<string, ISerRelayOutput> _idToUpdateRequestMap = new Dictionary<string, ISerRelayOutput>();

        public RelaySettingsHandler(HostInfo hostInfo, ISerSystem system)
            : base(hostInfo)
        {
            _system = system;
        }

        public override async Task<List<DeviceSettingModel>> GetSettings()
        {
            List<DeviceSettingModel> configSettings = new List<DeviceSettingModel>();
            DateTime startTime = DateTime.Now;
            IList<ISerRelayOutput> relays = new List<ISerRelayOutput>();

            if (IsOnlineDevice())
            {
                // A null result or a null Relays list leaves the empty list in place, so no groups
                // are returned.
                var serRelayOutputs = await HostInfo.HostDevice.GetSerRelayOutputsAsync(false);
                if (serRelayOutputs?.Relays != null)
                {
                    relays = serRelayOutputs.Relays;
                }
            }
            else if (IsOnlineRelayOutput())
            {
                // This happens when the relay is its own device
                var relay = await _system.GetSerRelayOutputAsync(HostId, true);
                // A relay host whose lookup returns null also yields an empty result.
                if (relay != null)
                {
                    relays.Add(relay);
                }
            }
            else
            {
                // Neither an online driver device nor an online relay: no relays are read, and an
                // empty list is returned after the timing log.
                Log.Debug("Requested device is offline or not found " + HostId);
            }
            
            foreach (var relay in relays)
            {
                string groupName = string.Format(PhoenixStrings.DeviceSettingsRelaysNameFormatString, relay.Name);

                // The group uses the relay id as both its Id and HostId, while the conversion
                // below is passed the handler's HostId.
                ConfigSetting configGroup = new ConfigSetting
                {
                    Id = relay.Id,
                    HostId = relay.Id,
                    Name = groupName, 
                    GroupName = PhoenixStrings.DeviceSettingsRelaysGroupName
                };

                var statusOptions = new List<string>();
                statusOptions.Add(PhoenixStrings.DeviceSettingsRelaysStatusEnabled);
                statusOptions.Add(PhoenixStrings.DeviceSettingsRelaysStatusDisabled);
                // Status is a choice between the enabled and disabled labels. SetConfig maps the
                // chosen label back through GetRelayEnabled, so both places must use exactly the
                // same strings.
                ConfigSetting enableSetting = new ConfigSetting
                {
                    Id = GetSettingId(relay.Id, RelaySettingEnum.Status),
                    HostId = relay.Id,
                    Name = PhoenixStrings.DeviceSettingsLabelStatus,
                    GroupName = groupName,
                    Schema = new ConfigSchema
                    {
                        AccessType = GetAccessType(AccessType.ReadWrite)
                    },
                    ValueString = relay.Enabled ? PhoenixStrings.DeviceSettingsRelaysStatusEnabled : PhoenixStrings.DeviceSettingsRelaysStatusDisabled
                };
                enableSetting.Schema.AvailableValue.AddRange(statusOptions);
                configGroup.ChildSetting.Add(enableSetting);

                // State displays the relay's current hardware state and sets no AccessType; an
                // update for it only reaches the warning branch in SetConfig.
                ConfigSetting stateSetting = new ConfigSetting
                {
                    Id = GetSettingId(relay.Id, RelaySettingEnum.State),
                    HostId = relay.Id,
                    Name = PhoenixStrings.DeviceSettingsLabelState,
                    GroupName = groupName,
                    ValueString = GetRelayStateString(relay.State),
                    Schema = new ConfigSchema { MultipleDeviceSelectionSupported = true }
                };
                configGroup.ChildSetting.Add(stateSetting);

                // Activate and Deactivate are commands: SetConfig runs them as soon as their
                // updates arrive instead of storing a value.
                ConfigSetting activateSetting = new ConfigSetting
                {
                    Id = GetSettingId(relay.Id, RelaySettingEnum.Activate),
                    HostId = relay.Id,
                    Name = PhoenixStrings.DeviceSettingsRelaysActivateLabel,
                    GroupName = groupName,
                    Schema = new ConfigSchema
                    {
                        // Settings as ConfigCmd fail with Dranetia.Phoenix.DrareDor.Services.GrpcClientService.GrpcRequestFailedException: Unknown type ConfigCmd
                        Type = ConfigSchema.Types.Type.Command,
                        AccessType = GetAccessType(AccessType.ReadWrite),
                        MultipleDeviceSelectionSupported = true
                    }
                };
                configGroup.ChildSetting.Add(activateSetting);

                ConfigSetting deactivateSetting = new ConfigSetting
                {
                    Id = GetSettingId(relay.Id, RelaySettingEnum.Deactivate),
                    HostId = relay.Id,
                    Name = PhoenixStrings.DeviceSettingsRelaysDeactivateLabel,
                    GroupName = groupName,
                    Schema = new ConfigSchema
                    {
                        // Settings as ConfigCmd fail with Dranetia.Phoenix.DrareDor.Services.GrpcClientService.GrpcRequestFailedException: Unknown type ConfigCmd
                        Type = ConfigSchema.Types.Type.Command,
                        AccessType = GetAccessType(AccessType.ReadWrite),
                        MultipleDeviceSelectionSupported = true
                    }
                };
                configGroup.ChildSetting.Add(deactivateSetting);

                // The default value falls back to the relay id when the name is blank, so it is
                // not empty as long as the relay id isn't.
                ConfigSetting nameSetter = new ConfigSetting
                {
                    Id = GetSettingId(relay.Id, RelaySettingEnum.Name),
                    HostId = relay.Id,
                    Name = PhoenixStrings.DeviceSettingsLabelName,
                    GroupName = groupName,
                    Schema = new ConfigSchema
                    {
                        AccessType = GetAccessType(AccessType.ReadWrite),
                        // Sdk gets out of memory exceptions if the name is empty.
                        DefaultValueString = !relay.Name.IsNullOrWhitespace() ? relay.Name : relay.Id
                    },
                    ValueString = relay.Name
                };
                configGroup.ChildSetting.Add(nameSetter);

                ConfigSetting descriptionSetting = new ConfigSetting
                {
                    Id = GetSettingId(relay.Id, RelaySettingEnum.Description),
                    HostId = relay.Id,
                    Name = PhoenixStrings.DeviceSettingsLabelDescription,
                    GroupName = groupName,
                    Schema = new ConfigSchema { AccessType = GetAccessType(AccessType.ReadWrite) },
                    ValueString = relay.Description
                };
                configGroup.ChildSetting.Add(descriptionSetting);

                // GUID displays the relay id; updates sent for it are not applied and only log a
                // warning.
                ConfigSetting guid = new ConfigSetting
                {
                    Id = GetSettingId(relay.Id, RelaySettingEnum.GUID),
                    HostId = relay.Id,
                    Name = PhoenixStrings.DeviceSettingsLabelId,
                    GroupName = groupName,
                    ValueString = relay.Id,                 
                    // Dummy values needed to prevent sdk crashes
                    Schema = new ConfigSchema { MultipleDeviceSelectionSupported = true }
                };
                configGroup.ChildSetting.Add(guid);

                // Each relay becomes one device setting model, in the order the relays were
                // listed.
                configSettings.Add(GrpcClientService.ToDeviceSettingModel(HostId, configGroup, null));
            }
            DateTime endTime = DateTime.Now;
            // Elapsed wall-clock time in milliseconds, used only for this debug log.
            Log.Debug($"Getting relay settings took for host : {HostId} - {(endTime - startTime).TotalMilliseconds} msec");
            return configSettings;
        }

        public override async Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configUpdates)
        {
            bool success = false;
            // Local cache keyed by relay id: several updates for the same relay change one fetched
            // object, which is then saved once.
            Dictionary<string, ISerRelayOutput> relays = new Dictionary<string, ISerRelayOutput>();

            // Offline hosts and other host types skip all work and return IsSuccess false.
            if (IsOnlineDevice() || IsOnlineRelayOutput())
            {
                try
                {
                    // Step 1: Change settings on the SerRelayOutput objects
                    foreach (var config in configUpdates)
                    {
                        // Example: "Relay|r1|Name" gives relay id "r1" and setting Name; an id
                        // without exactly three parts throws and ends the loop.
                        var relayId = GetRelayId(config.SettingID);
                        ISerRelayOutput relay;
                        if (!relays.TryGetValue(relayId, out relay))
                        {
                            // Relays are fetched through the system even when the host is a driver
                            // device. An unknown id throws, which is caught below, so no relay is
                            // saved.
                            relay = await _system.GetSerRelayOutputAsync(relayId, false);

                            if (relay == null) { throw new InvalidOperationException("No relay found with ID=" + relayId); }
                            relays.Add(relayId, relay);
                        }

                        // Enum.Parse is case-sensitive here and throws for a name outside
                        // RelaySettingEnum, which aborts the whole update.
                        var setting = GetRelaySetting(config.SettingID);
                        switch (setting)
                        {
                            case RelaySettingEnum.Description:
                                relay.Description = GetSettingValue(config);
                                break;

                            case RelaySettingEnum.Name:
                                relay.Name = GetSettingValue(config);
                                break;

                            case RelaySettingEnum.Status:
                                var valueString = GetSettingValue(config);
                                relay.Enabled = GetRelayEnabled(valueString);
                                break;

                            // Activation and deactivation take effect at once as each entry is
                            // reached, so they stay in effect even if a later entry throws and the
                            // save in step 2 is skipped.
                            case RelaySettingEnum.Activate:
                                // Not saving as part of this method
                                await relay.ActivateRelayAsync();
                                break;

                            case RelaySettingEnum.Deactivate:
                                // Not saving as part of this method
                                await relay.DeactivateRelayAsync();
                                break;

                            // State and GUID land here; the relay was still fetched and cached, so
                            // it is still saved in step 2.
                            default:
                                Log.Warn(string.Format("Unexpected field {0} for host {1}", setting, HostId));
                                break;
                        }
                    }

                    // Step 2: Save any changes -- we're favoring a nearly atomic save across all relays
                    var updateTasks = relays.Values.Select(a => a.SaveAsync());
                    // All saves run concurrently, and success needs every SaveAsync to return
                    // true. With an empty update list there is nothing to save, no response is
                    // false, and success is true.
                    var responses = await Task.WhenAll(updateTasks);
                    success = !responses.Any(r => r == false);


                }
                catch (Exception ex)
                {
                    // Any exception from either step ends with IsSuccess false. Changes not yet
                    // saved stay unsaved, but commands already sent stay in effect.
                    Log.WarnException("Failed to save relay settings for " + HostId + ".", ex);
                }
            }

            return new SetConfigResult{ IsSuccess = success };
        }

        private bool GetRelayEnabled(string valueString)
        {
            // Matching is exact against the localized labels used in GetSettings; any other string
            // throws, which SetConfig turns into a failed result.
            if (valueString == PhoenixStrings.DeviceSettingsRelaysStatusEnabled) { return true; }
            if (valueString == PhoenixStrings.DeviceSettingsRelaysStatusDisabled) { return false; }

            throw new InvalidOperationException("Invalid Relay Status Setting of '" + valueString + "'");
        }

        private RelaySettingEnum GetRelaySetting(string settingID)
        {
            var section = GetValueFromSettingId(settingID, 2);
            return (RelaySettingEnum)Enum.Parse(typeof(RelaySettingEnum), section);
        }

        private string GetRelayId(string settingID)
        {
            return GetValueFromSettingId(settingID, 1);
        }

        private string GetValueFromSettingId(string settingId, int valueIndex)
        {
            // Only the part count is checked, not the prefix, so a relay id that contains '|'
            // makes its setting ids unparseable.
            var split = settingId.Split('|');

            if (split.Length != 3)
            {
                throw new Exception("Invalid setting id " + settingId);
            }

            // Index 1 is the relay id and index 2 is the setting name.
            return split[valueIndex];
        }

        private string GetSettingId(string relayGUID, RelaySettingEnum settingEnum)
        {
            // Enums interpolate by member name, so relay "r1" and Status give "Relay|r1|Status".
            return $"{SettingType.Relay}|{relayGUID}|{settingEnum}";
        }

        private string GetRelayStateString(Dranetia.Serenity.Enums.RelayState state)
        {
            switch (state)
            {
                case Dranetia.Serenity.Enums.RelayState.Active:
                    return PhoenixStrings.DeviceSettingsLabelStateActive;

                case Dranetia.Serenity.Enums.RelayState.Inactive:
                    return PhoenixStrings.DeviceSettingsLabelStateInactive;

                // Any state other than Active or Inactive is shown with the unknown label.
                default:
                    return PhoenixStrings.DeviceSettingsLabelUnknown;
            }
        }
    }
}
