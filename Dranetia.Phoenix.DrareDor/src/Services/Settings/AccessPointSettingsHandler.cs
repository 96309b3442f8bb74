/*
 * Builds the access point settings shown for a host and writes edits back to the access points.
 * GetSettings gathers access points from the host controller's list or from one lookup by HostId.
 * It turns each point into a group setting whose children hold its state, name, status, ID and
 * type, each keyed by an id of the form "AccessPoint|{id}|{field}". SetConfig reverses that: it
 * splits each incoming setting id into an access point id and a field, loads each access point
 * once, applies name and type edits, then saves every loaded point concurrently. TYPE_TO_STRING is
 * read both ways, forward for display and choices and in reverse to parse an edited type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    internal class AccessPointSettingsHandler : ConfigSettingsHandler
    {
        #region Fields and Properties
        private readonly ISerSystem _serSystem;
        /// <summary>
        /// Maps each access point type to its display label. The values also fill the type picker's
        /// choices and are looked up in reverse in SetConfig, so distinct labels keep that reverse
        /// lookup unambiguous.
        /// </summary>
        private static readonly Dictionary<AccessPointType, string> TYPE_TO_STRING = new Dictionary<AccessPointType, string>
        {
            { AccessPointType.Door, PhoenixStrings.DeviceSettingsAccessPointTypeDoor },
            { AccessPointType.DoorWithReader, PhoenixStrings.DeviceSettingsAccessPointTypeDoorWithReader },
            { AccessPointType.Gate, PhoenixStrings.DeviceSettingsAccessPointTypeGate },
            { AccessPointType.Unknown, PhoenixStrings.DeviceSettingsLabelUnknown }
        };

        /// <summary>
        /// Member names become the last segment of each setting id through ToString and are parsed
        /// back with Enum.TryParse in GetSettingType, so renaming a member changes the id format.
        /// </summary>
        public enum AccessPointSettingEnum
        {
            NAME,
            STATUS,
            STATE,
            GUID,
            TYPE
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The stored system is used both for the single access point lookup in GetSettings and for
        /// loading points to edit in SetConfig.
        /// </summary>
        public AccessPointSettingsHandler(HostInfo hostInfo, ISerSystem serSystem) : base(hostInfo)
        {
            _serSystem = serSystem;
        }
        #endregion

        /// <summary>
        /// If the host is an online access controller, all of its access points are listed.
        /// Otherwise, if it is an online access point, only that point is fetched by HostId.
        /// Otherwise nothing is fetched. An offline host, or a lookup that returns null, yields an
        /// empty result list rather than null.
        /// </summary>
        public override async Task<List<DeviceSettingModel>> GetSettings()
        {
            // deal in non-null list
            var configSettings = new List<DeviceSettingModel>();
            // Starts empty and mutable so the single-point branch can Add to it and the offline
            // branch loops zero times. The controller branch replaces it with the returned list.
            IList<ISerAccessPoint> accessPoints = new List<ISerAccessPoint>();
            if (IsOnlineAccessController())
            {
                accessPoints = await HostInfo.HostDevice.GetAccessPointsAsync();
            }
            else if (IsOnlineAccessPoint())
            {
                var point = await _serSystem.GetAccessPointAsync(HostId);
                if (point != null)
                {
                    accessPoints.Add(point);
                }
            }
            else
            {
                Log.Debug("Requested device is either offline or could not be found HostID=" + HostId);
            }
            foreach (var accessPoint in accessPoints)
            {
                // The formatted name is the parent's Name and every child's GroupName, which ties
                // the children to their group. A null point name is formatted as an empty string.
                var groupName = string.Format(PhoenixStrings.DeviceSettingsAccessPointNameFormatString,
                    (accessPoint.Name ?? ""));

                // top level config setting
                var accessPointConfigSetting = new Draredor.ConfigSetting
                {
                    Id = accessPoint.ID,
                    HostId = accessPoint.ID,
                    Name = groupName,
                    GroupName = PhoenixStrings.DeviceSettingsAccessPointSectionLabel
                };

                // Editable points take the access computed by GetAccessType from ReadWrite, and
                // the rest get ReadOnly directly. Only the name and type children use this value;
                // the state, status and ID children set no AccessType.
                var accessType = accessPoint.CanEdit ? GetAccessType(Draredor.ConfigSchema.Types.AccessType.ReadWrite) : Draredor.ConfigSchema.Types.AccessType.ReadOnly;
                var accessPointStateSetting = new Draredor.ConfigSetting
                {
                    Id = GetSettingId(accessPoint.ID, AccessPointSettingEnum.STATE),
                    HostId = accessPoint.ID,
                    Name = PhoenixStrings.DeviceSettingsLabelState,
                    GroupName = groupName,
                    ValueString = GetAccessPointStateString(accessPoint.State),
                    Schema = new Draredor.ConfigSchema
                    {
                        MultipleDeviceSelectionSupported = true,
                    }
                };
                accessPointConfigSetting.ChildSetting.Add(accessPointStateSetting);

                // When Name is null, the shown value is empty but the default value falls back to
                // the point's ID.
                var accessPointNameSetting = new Draredor.ConfigSetting
                {
                    Id = GetSettingId(accessPoint.ID, AccessPointSettingEnum.NAME),
                    HostId = accessPoint.ID,
                    Name = PhoenixStrings.DeviceSettingsLabelName,
                    GroupName = groupName,
                    ValueString = (accessPoint.Name ?? ""),
                    Schema = new Draredor.ConfigSchema
                    {
                        AccessType = accessType,
                        DefaultValueString = (accessPoint.Name ?? accessPoint.ID),
                    }
                };
                accessPointConfigSetting.ChildSetting.Add(accessPointNameSetting);

                // The status child shows every entry of Status joined into one comma-separated
                // string by GetAccessPointStatusString.
                var accessPointEventSetting = new Draredor.ConfigSetting
                {
                    Id = GetSettingId(accessPoint.ID, AccessPointSettingEnum.STATUS),
                    HostId = accessPoint.ID,
                    Name = PhoenixStrings.DeviceSettingsLabelState,
                    GroupName = groupName,
                    ValueString = GetAccessPointStatusString(accessPoint.Status),
                    Schema = new Draredor.ConfigSchema
                    {
                        MultipleDeviceSelectionSupported = true,
                    }
                };
                accessPointConfigSetting.ChildSetting.Add(accessPointEventSetting);

                var accessPointIdSetting = new Draredor.ConfigSetting
                {
                    Id = GetSettingId(accessPoint.ID, AccessPointSettingEnum.GUID),
                    HostId = accessPoint.ID,
                    Name = PhoenixStrings.DeviceSettingsLabelId,
                    GroupName = groupName,
                    ValueString = accessPoint.ID,
                    Schema = new Draredor.ConfigSchema
                    {
                        MultipleDeviceSelectionSupported = true,
                    }
                };
                accessPointConfigSetting.ChildSetting.Add(accessPointIdSetting);

                var accessTypeSetting = new Draredor.ConfigSetting
                {
                    Id = GetSettingId(accessPoint.ID, AccessPointSettingEnum.TYPE),
                    HostId = accessPoint.ID,
                    Name = PhoenixStrings.TypeLabel,
                    GroupName = groupName,
                    ValueString = GetAccessPointTypeString(accessPoint.AccessType),
                    Schema = new Draredor.ConfigSchema
                    {
                        AccessType = accessType
                    }
                };
                // Every label, Unknown included, is offered as a choice, so any choice sent back
                // can be mapped to a type by SetConfig.
                accessTypeSetting.Schema.AvailableValue.AddRange(TYPE_TO_STRING.Values);
                accessPointConfigSetting.ChildSetting.Add(accessTypeSetting);

                // Add child
                configSettings.Add(GrpcClientService.ToDeviceSettingModel(accessPoint.ID, accessPointConfigSetting, null));
            }
            return configSettings;
        }

        /// <summary>
        /// IsSuccess starts false and becomes true only after every save returns true. It stays
        /// false when the host is offline, when a setting id is malformed, when a point is missing,
        /// or when any exception occurs, because the catch only logs. Edits are applied in memory
        /// first and saves run only after the loop, so a failure inside the loop saves nothing.
        /// </summary>
        public override async Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            var configReult = new SetConfigResult { IsSuccess = false };
            if (IsOnlineAccessController() || IsOnlineAccessPoint())
            {
                try
                {
                    // Keyed by access point id, so several settings for one point, such as NAME
                    // and TYPE, edit the same object and that point is saved once.
                    var accessPoints = new Dictionary<string, ISerAccessPoint>();

                    foreach(var config in configurations)
                    {
                        // A malformed id throws ArgumentOutOfRangeException, which the catch below
                        // turns into a failed result for the whole batch.
                        var accessPointId = GetAccessPointId(config.SettingID);
                        if (!accessPoints.TryGetValue(accessPointId, out var accessPoint))
                        {
                            accessPoint = await _serSystem.GetAccessPointAsync(accessPointId, false); // don't cache this item
                            if (accessPoint == null)
                            {
                                // One unknown id aborts the whole batch before any point is saved.
                                throw new InvalidOperationException($"No access point found with ID={accessPointId}");
                            }
                            accessPoints.Add(accessPointId, accessPoint);
                        }
                        var settingType = GetSettingType(config.SettingID);
                        switch (settingType)
                        {
                            case AccessPointSettingEnum.NAME:
                                var name = config.Value as string;
                                // Blank names, whitespace-only names, and values that are not
                                // strings are skipped, so the existing name stays.
                                if (!string.IsNullOrWhiteSpace(name))
                                {
                                    accessPoint.Name = name;
                                }
                                break;
                            case AccessPointSettingEnum.TYPE:
                                // The incoming label is matched against the TYPE_TO_STRING values
                                // to recover the type.
                                accessPoint.AccessType = TYPE_TO_STRING.KeyByValue(config.Value as string);
                                break;
                            // STATE, STATUS and GUID are display-only, so edits to them are logged
                            // and ignored.
                            default:
                                Log.Warn($"Unexpected field {settingType} for HostID={HostId}");
                                break;
                        }
                    }

                    // Saves run concurrently after all edits are applied, and success needs every
                    // one to return true. With an empty configurations list nothing is loaded, All
                    // over the empty array is true, and the result reports success.
                    var responses = await Task.WhenAll(accessPoints.Values.Select(a => a.SaveAsync()));
                    configReult.IsSuccess = responses.All(r => r);
                }
                catch (Exception ex)
                {
                    // An exception thrown by any save awaited through WhenAll also lands here.
                    Log.WarnException(ex);
                }
            }
            else
            {
                Log.Warn("HostId=" + HostId + " is neither an online access controller nor accesspoint");
            }
            return configReult;
        }

        #region Utilities

        /// <summary>
        /// An unmapped type is logged and shown with the Unknown label instead of failing.
        /// </summary>
        private string GetAccessPointTypeString(AccessPointType accessPointType)
        {
            if (TYPE_TO_STRING.TryGetValue(accessPointType, out var stringValue))
            {
                return stringValue;
            }
            Log.Info(string.Format("Unsupported access point type received. HostID={0} Value={1} defaulting to Unknown", HostId, accessPointType));
            return TYPE_TO_STRING[AccessPointType.Unknown];
        }

        /// <summary>
        /// Labels are joined with "," and no space, and unrecognised statuses get the Unknown
        /// label. For example, [Closed, Locked] gives "&lt;closed label&gt;,&lt;locked label&gt;",
        /// and an empty sequence gives "".
        /// </summary>
        private string GetAccessPointStatusString(IEnumerable<AccessStatus> statuses)
        {
            var sb = new StringBuilder();
            foreach (var accessStatus in statuses)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                switch (accessStatus)
                {
                    case AccessStatus.Closed:
                        sb.Append(PhoenixStrings.DeviceSettingsAccessPointStatusClosed);
                        break;
                    case AccessStatus.Faulted:
                        sb.Append(PhoenixStrings.DeviceSettingsAccessPointStatusFaulted);
                        break;
                    case AccessStatus.Forced:
                        sb.Append(PhoenixStrings.DeviceSettingsAccessPointStatusForced);
                        break;
                    case AccessStatus.Locked:
                        sb.Append(PhoenixStrings.DeviceSettingsAccessPointStatusLocked);
                        break;
                    case AccessStatus.Opened:
                        sb.Append(PhoenixStrings.DeviceSettingsAccessPointStatusOpened);
                        break;
                    case AccessStatus.Propped:
                        sb.Append(PhoenixStrings.DeviceSettingsAccessPointStatusPropped);
                        break;
                    case AccessStatus.Unlocked:
                        sb.Append(PhoenixStrings.DeviceSettingsAccessPointStatusUnlocked);
                        break;
                    default:
                        sb.Append(PhoenixStrings.DeviceSettingsLabelUnknown);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only Active and Inactive have their own labels; any other state is shown as Unknown.
        /// </summary>
        private string GetAccessPointStateString(DeviceState state)
        {
            switch (state)
            {
                case DeviceState.Active:
                    return PhoenixStrings.DeviceSettingsLabelStateActive;
                case DeviceState.Inactive:
                    return PhoenixStrings.DeviceSettingsLabelStateInactive;
                default:
                    return PhoenixStrings.DeviceSettingsLabelUnknown;
            }
        }

        /// <summary>
        /// For "AccessPoint|abc|NAME" the split gives three parts and "abc" is returned. The first
        /// segment is not checked, and an access point id containing '|' gives more than three
        /// parts and is rejected.
        /// </summary>
        private string GetAccessPointId(string settingId)
        {
            var parts = settingId.Split('|');
            if (parts != null && parts.Length == 3)
            {
                return parts[1];
            }
            throw new ArgumentOutOfRangeException(nameof(settingId), settingId);
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive here, so "name" is rejected. It also accepts numeric
        /// text, so "2" parses to STATE.
        /// </summary>
        private AccessPointSettingEnum GetSettingType(string settingId)
        {
            var parts = settingId.Split('|');
            if (parts !=null && parts.Length == 3 && Enum.TryParse<AccessPointSettingEnum>(parts[2], out var result))
            {
                return result;
            }
            throw new ArgumentOutOfRangeException(nameof(settingId), settingId);
        }

        /// <summary>
        /// Produces the three-segment format that GetAccessPointId and GetSettingType split on '|'.
        /// </summary>
        private string GetSettingId(string accessPointId, AccessPointSettingEnum settingType)
        {
            return $"AccessPoint|{accessPointId}|{settingType}";
        }
        #endregion
    }
}
