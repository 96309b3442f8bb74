/*
 * Builds the alarm input settings shown for a host and writes edits back to the alarm inputs.
 * GetSettings takes alarms from the host device when the host is an online device or access
 * controller, or looks up a single alarm input by HostId. For each alarm it emits a group whose
 * children hold the alarm's state, name, description, ID and type, keyed
 * "{SettingType.Alarm}|{alarmId}|{field}". SetConfig splits those ids back apart, loads each alarm
 * once, applies name, description and type edits, and saves all loaded alarms together. AlarmTypes
 * and AlarmStates turn enums into display labels, and AlarmTypes is also read in reverse to turn
 * an edited label back into a type.
 */
using System;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;
using Dranetia.Phoenix.DrareDor.Models;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    internal class AlarmSettingsHandler : ConfigSettingsHandler
    {
        #region Fields and Properties
        private readonly ISerSystem _system;

        /// <summary>
        /// Read forward for the type label and the picker's choices, and in reverse by
        /// GetAlarmType. A label that is not found there becomes Unkwown.
        /// </summary>
        internal static readonly Dictionary<AlarmInputType, string> AlarmTypes = new Dictionary<AlarmInputType, string>
            {
                { AlarmInputType.Alarm, PhoenixStrings.DeviceSettingsAlarmsTypeAlarm },
                { AlarmInputType.Fire, PhoenixStrings.DeviceSettingsAlarmsTypeFire },
                { AlarmInputType.Unkwown, PhoenixStrings.Unknown },
            };

        /// <summary>
        /// Used only for display, because SetConfig never writes an alarm's state.
        /// </summary>
        internal static readonly Dictionary<AlarmState, string> AlarmStates = new Dictionary<AlarmState, string>
            {
                { AlarmState.Active, PhoenixStrings.DeviceSettingsLabelStateActive },
                { AlarmState.Inactive, PhoenixStrings.DeviceSettingsLabelStateInactive },
                { AlarmState.Unknown, PhoenixStrings.DeviceSettingsLabelUnknown },
            };

        /// <summary>
        /// These strings form the third segment of each setting id and are matched in the SetConfig
        /// switch. GUID is spelled "ID", so the id setting's key ends in "|ID".
        /// </summary>
        internal static class FieldNames
        {
            public const string NAME = "NAME";
            public const string DESCRIPTION = "DESCRIPTION";
            public const string STATE = "STATE";
            public const string TYPE = "TYPE";
            public const string GUID = "ID";
        }

        #endregion

        #region Constructors
        /// <summary>
        /// The stored system is used for the single alarm lookup in GetSettings and for loading
        /// alarms to edit in SetConfig.
        /// </summary>
        public AlarmSettingsHandler(HostInfo hostInfo, ISerSystem system) : base(hostInfo)
        {
            _system = system;
        }
        #endregion

        public override async Task<List<DeviceSettingModel>> GetSettings()
        {
            // Captured so that the elapsed time can be logged once every alarm has been converted.
            var startTime = DateTime.Now;
            var configList = new List<DeviceSettingModel>();
            List<ISerAlarmInput> alarms = new List<ISerAlarmInput>();
            if (IsOnlineDevice() || IsOnlineAccessController())
            {
                // Note: For server alarm inputs, this will retrieve alarm states for all alarms (it's not efficient!), which means this setting
                // sometimes takes a few seconds to make available. However, we don't have an alternative API to retrieve individual states, so 
                // it must be done this way until something better is available. 
                var serAlarmInputs = await HostInfo.HostDevice.GetSerAlarmInputsAsync().ConfigureAwait(true);
                // A null result, a null Alarms list or an empty list adds nothing. WhereNotNull
                // drops any null entries so that the loop below never dereferences null.
                if (serAlarmInputs?.Alarms?.Any() ?? false)
                {
                    alarms.AddRange(serAlarmInputs.Alarms.WhereNotNull());
                }
            }
            else if (IsOnlineAlarmInput())
            {
                // Used only when the host itself is an online alarm input; a null result leaves
                // the list empty.
                var serAlarmInput = await _system.GetSerAlarmInputAsync(HostId, false);
                if (serAlarmInput != null)
                {
                    alarms.Add(serAlarmInput);
                }
            }
            else
            {
                Log.Info("Requested device is offline or not found " + HostId);
            }

            // Loop through all alarms detected
            foreach (var alarm in alarms)
            {
                // A null alarm name is formatted as an empty string. The result is the parent's
                // Name and each child's GroupName.
                var groupName = string.Format(PhoenixStrings.DeviceSettingsAlarmsNameFormatString, alarm.Name ?? string.Empty);

                var alarmSetting = new Draredor.ConfigSetting
                              {
                                  Id = alarm.Id,
                                  HostId = alarm.Id,
                                  Name = groupName,
                                  GroupName = PhoenixStrings.DeviceSettingsAlarmsGroupLabel
                              };

                // State can't be changed, force unknown
                var stateSetting = new Draredor.ConfigSetting
                                    {
                                        Id = GetSettingId(alarm.Id, FieldNames.STATE),
                                        HostId = alarm.Id,
                                        Name = PhoenixStrings.DeviceSettingsLabelState,
                                        GroupName = groupName,
                                        ValueString = GetAlarmStateString(alarm.State),
                                        Schema = new Draredor.ConfigSchema { AccessType = GetAccessType(Draredor.ConfigSchema.Types.AccessType.ReadOnly) }
                                   };
                alarmSetting.ChildSetting.Add(stateSetting);

                // Name is editable
                var nameSetting = new Draredor.ConfigSetting
                                 {
                                     Id = GetSettingId(alarm.Id, FieldNames.NAME),
                                     HostId = alarm.Id,
                                     Name = PhoenixStrings.DeviceSettingsLabelName,
                                     GroupName = groupName,
                                     Schema = new Draredor.ConfigSchema 
                                     { 
                                         AccessType = GetAccessType(Draredor.ConfigSchema.Types.AccessType.ReadWrite), 
                                         DefaultValueString = alarm.Name ?? alarm.Id,
                                         MultipleDeviceSelectionSupported = true
                                     },
                                     ValueString = alarm.Name ?? alarm.Id
                                 };
                // Both the shown value and the default value fall back to the alarm Id when Name
                // is null.
                alarmSetting.ChildSetting.Add(nameSetting);

                // Description is editable
                var descriptionSetting = new Draredor.ConfigSetting
                                         {
                                             Id = GetSettingId(alarm.Id, FieldNames.DESCRIPTION),
                                             HostId = alarm.Id,
                                             Name = PhoenixStrings.DeviceSettingsLabelDescription,
                                             GroupName = groupName,
                                             Schema = new Draredor.ConfigSchema 
                                             { 
                                                 AccessType = GetAccessType(Draredor.ConfigSchema.Types.AccessType.ReadWrite),
                                                 MultipleDeviceSelectionSupported = true,
                                             },
                                             ValueString = alarm.Description ?? string.Empty
                                         };
                // A null description is shown as an empty string.
                alarmSetting.ChildSetting.Add(descriptionSetting);

                // GUID is read-only
                var guidSetting = new Draredor.ConfigSetting
                                         {
                                             Id = GetSettingId(alarm.Id, FieldNames.GUID),
                                             HostId = alarm.Id,
                                             Name = PhoenixStrings.DeviceSettingsLabelId,
                                             GroupName = groupName,
                                             ValueString = alarm.Id,
                                             Schema = new Draredor.ConfigSchema
                                             {
                                                 AccessType = GetAccessType(Draredor.ConfigSchema.Types.AccessType.ReadOnly)
                                             }
                                         };
                alarmSetting.ChildSetting.Add(guidSetting);

                // Alarm type is editable
                var typeSetting = new Draredor.ConfigSetting
                             {
                                 Id = GetSettingId(alarm.Id, FieldNames.TYPE),
                                 HostId = alarm.Id,
                                 Name = PhoenixStrings.TypeLabel,
                                 GroupName = groupName,
                                 ValueString = GetAlarmTypeString(alarm.AlarmType),
                                 Schema = new Draredor.ConfigSchema
                                 {
                                    AccessType = GetAccessType(Draredor.ConfigSchema.Types.AccessType.ReadWrite),
                                    DefaultValueString = GetAlarmTypeString(alarm.AlarmType),
                                    MultipleDeviceSelectionSupported = true
                                 }
                             };
                // Every type label, Unknown included, is offered as a choice, and each of them
                // maps back to a type in GetAlarmType.
                typeSetting.Schema.AvailableValue.AddRange(AlarmTypes.Values.ToList());
                alarmSetting.ChildSetting.Add(typeSetting);

                // Add child setting
                configList.Add(GrpcClientService.ToDeviceSettingModel(HostId, alarmSetting));
            }
            // Reports the elapsed milliseconds since startTime, which includes fetching the alarm
            // states.
            Log.Debug($"Getting Alarm settings took for host : {HostId} - {(DateTime.Now - startTime).TotalMilliseconds} msec");
            return configList;
        }

        /// <summary>
        /// Success stays false when the host is offline (a case that writes no log), when a setting
        /// id is malformed, when an alarm is missing, or when anything throws. Edits are applied in
        /// memory and saved only after the loop, so a failure in the loop saves nothing.
        /// </summary>
        public override async Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            // Submit only edited devices
            bool success = false;
            // Keyed by alarm id so several fields of one alarm edit the same object and that alarm
            // is saved once.
            var alarms = new Dictionary<string, ISerAlarmInput>();
            if (IsOnlineDevice() || IsOnlineAlarmInput() || IsOnlineAccessController()) 
            {
                try
                {
                    foreach (var config in configurations)
                    {
                        // A setting id that does not have exactly three segments throws, and the
                        // catch turns that into a failed result for the whole batch.
                        var alarmId = GetAlarmId(config.SettingID);
                        if (!alarms.TryGetValue(alarmId, out var alarm))
                        {
                            alarm = await _system.GetSerAlarmInputAsync(alarmId, false); // don't cache this item
                            if (alarm == null)
                            {
                                throw new InvalidOperationException($"No alarm found with ID={alarmId}");
                            }
                            alarms.Add(alarmId, alarm);
                        }
                        // The value is assigned as-is to Name and Description, with no blank
                        // check, so an empty value overwrites the field.
                        var value = GetSettingValue(config);
                        var fieldName = GetFieldName(config.SettingID);
                        switch (fieldName)
                        {
                            case FieldNames.DESCRIPTION:
                                alarm.Description = value;
                                break;
                            case FieldNames.NAME:
                                alarm.Name = value;
                                break;
                            case FieldNames.TYPE:
                                // A label that does not match any AlarmTypes value sets the type
                                // to Unkwown instead of failing.
                                alarm.AlarmType = GetAlarmType(value);
                                break;
                            // STATE and ID are read-only fields, so edits to them are logged and
                            // ignored.
                            default:
                                Log.Warn($"Unexpected field {fieldName} for host {HostId}");
                                break;
                        }
                    }

                    // Saves run concurrently, and success means no save returned false. With no
                    // configurations nothing is saved and the result reports success.
                    var responses = await Task.WhenAll(alarms.Values.Select(a => a.SaveAsync()));
                    success = responses.Any(r => r == false) == false;
                }
                catch (Exception ex)
                {
                    // Exceptions from loading, parsing or any awaited save are logged here and
                    // leave success false.
                    Log.WarnException($"Failed to save alarm settings for {HostId}.", ex);
                }
            }

            return new SetConfigResult { IsSuccess = success };
        }

        /// <summary>
        /// States missing from AlarmStates fall back to the Unknown label.
        /// </summary>
        private string GetAlarmStateString(AlarmState state)
        {
            return AlarmStates.ValueOrDefault(state, PhoenixStrings.DeviceSettingsLabelUnknown);
        }

        private string GetAlarmTypeString(AlarmInputType type)
        {
            return AlarmTypes.ValueOrDefault(type, PhoenixStrings.DeviceSettingsLabelUnknown);
        }

        private AlarmInputType GetAlarmType(string alarmTypeString)
        {
            return AlarmTypes.KeyByValueOrDefault(alarmTypeString, AlarmInputType.Unkwown);
        }

        /// <summary>
        /// The string form of SettingType.Alarm becomes the first segment, which the parsing
        /// methods below never check.
        /// </summary>
        private string GetSettingId(string alarmId, string fieldName)
        {
            return $"{SettingType.Alarm}|{alarmId}|{fieldName}";
        }

        private string GetFieldName(string settingId)
        {
            return GetValueFromSettingId(settingId, 2);
        }

        private string GetAlarmId(string settingId)
        {
            return GetValueFromSettingId(settingId, 1);
        }

        /// <summary>
        /// valueIndex 1 gives the alarm id and 2 gives the field name. For "P|a1|NAME" they return
        /// "a1" and "NAME". Any other number of segments, such as an alarm id containing '|',
        /// throws.
        /// </summary>
        private string GetValueFromSettingId(string settingId, int valueIndex)
        {
            var parts = settingId.Split('|');
            if (parts.Length != 3)
            {
                throw new Exception("Invalid setting id " + settingId);
            }
            return parts[valueIndex];
        }
    }
}
