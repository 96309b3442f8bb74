/*
 * Builds the settings group that shows how many analytic zone objects are active or inactive for
 * each analytic session. The constructor stores the sessions, creates the child collection on the
 * given dispatcher and then calls UpdateDataSourceSettings to fill it. With exactly one session,
 * its status setting goes straight into this group and the group becomes editable. With several
 * sessions, each one gets its own sub-group holding its own status setting. Exceptions during
 * building are logged at debug level and swallowed, which can leave the children partly built.
 */
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN
{
    /// <summary>
    /// Group of device settings for DNN analytics
    /// </summary>
    public class DNNAnalyticsSettingGroupModel : DeviceFeatureSettingGroupModel
    {
        /// <summary>
        /// Kept so that each per-session sub-group's child collection is created on the same
        /// dispatcher as this group's own collection.
        /// </summary>
        private readonly IDispatcher _dispatcher;

        private IList<AnalyticSessionModel> _analyticSessions;
        /// <summary>
        /// List of analytic sessions
        /// </summary>
        public IList<AnalyticSessionModel> AnalyticSessions
        {
            get => _analyticSessions;
            // Assigning a new list goes through Set only; it does not call
            // UpdateDataSourceSettings, so the child settings built from the earlier list stay as
            // they are.
            set => Set(ref _analyticSessions, value);
        }

        public bool IsUnActivatedTrialLicense { get; set; }

        public DNNAnalyticsSettingGroupModel(IDispatcher dispatcher, IList<AnalyticSessionModel> analyticSessions, DeviceSettingGroupModel parentGroup = null)
        {
            _dispatcher = dispatcher;
            _analyticSessions = analyticSessions;
            Name = PhoenixStrings.DNNAnalyticsSettingsGroupLabel;

            // This must exist before UpdateDataSourceSettings runs, because that method clears it
            // and adds to it.
            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(dispatcher);

            ParentGroup = parentGroup;
            ParentGroupName = parentGroup?.Name;
            // The group starts non-editable; only the single-session branch below turns editing
            // on.
            IsEditable = false;

            IsUnActivatedTrialLicense = false;

            UpdateDataSourceSettings(analyticSessions);
        }

        /// <summary>
        /// Updates the anlytics data source setting group
        /// </summary>
        /// <param name="analyticSessions"></param>
        private void UpdateDataSourceSettings(IList<AnalyticSessionModel> analyticSessions)
        {
            // Clearing first keeps repeated calls from adding duplicate children. On a null or
            // empty list the group is left empty and IsEditable is not changed.
            ChildSettings.Clear();
             if (analyticSessions == null || analyticSessions.Count == 0)
            {
                //Can not see a session, so not editable.
                return;
            }
            try
            {
                // WarningText is reset only when there is at least one session to show.
                WarningText = null;
                foreach (AnalyticSessionModel analyticSession in analyticSessions)
                {
                    // The count does not change during the loop. With one session the loop runs
                    // once and its status row is added directly to this group. With three
                    // sessions, three sub-groups are added instead.
                    if (analyticSessions.Count == 1)
                    {
                        IsEditable = true;
                        RawData = analyticSession.Id;
                        AddDataSourceSettings(analyticSession, this);
                    }
                    else
                    {
                        // Fallback chain for the sub-group label: the device name if it has a
                        // value, otherwise the device id, otherwise the generic analytic server
                        // text.
                        string deviceName = analyticSession.DeviceName.HasValue() ? analyticSession.DeviceName :
                                            analyticSession.DeviceId.HasValue() ? analyticSession.DeviceId :
                                            PhoenixStrings.ModelDeviceTypeANALYTIC_SERVERText;
                        DeviceSettingGroupModel dataSourceGroup = new DeviceSettingGroupModel
                        {
                            Name = deviceName ?? "",
                            IsEditable = true,
                            ParentGroup = this,
                            ParentGroupName = Name,
                            RawData = analyticSession.Id,
                            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_dispatcher)
                        };
                        AddDataSourceSettings(analyticSession, dataSourceGroup);
                        // The sub-group is added only after its status setting has been put into
                        // it, so it enters ChildSettings already filled.
                        ChildSettings.Add(dataSourceGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, so sub-groups added for earlier sessions stay and
                // later sessions are skipped.
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Add a status setting for an analytic session
        /// </summary>
        /// <param name="analyticSession">the session to represent in the status setting</param>
        /// <param name="parentGroup">group to contain the status setting</param>
        private void AddDataSourceSettings(AnalyticSessionModel analyticSession, DeviceSettingGroupModel parentGroup)
        {
            // A null session adds no status row and marks the target group non-editable.
            if (analyticSession == null)
            {
                if (parentGroup != null)
                {
                    parentGroup.IsEditable = false;
                }
                return;
            }

            try
            {
                WarningText = null;
                // Default text, used when there are no behaviors or none of them is a zone: the
                // inactive label with a count of 0 and the plural label.
                string statusValue = PhoenixStrings.ObjectInZoneInactiveLabel + ": 0 " + PhoenixStrings.ObjectInZonePluralLabel;

                if ((analyticSession.AnalyticBehaviors?.Count ?? 0) > 0)
                {
                    int enabledObjects = 0;
                    int disabledObjects = 0;
                    foreach (var item in analyticSession.AnalyticBehaviors)
                    {
                        // Only behaviors whose shape maps to the zone type are counted; all others
                        // are ignored.
                        if (item.ObjectShapeType.ToAnalyticBehaviorType() != Serenity.Enums.AnalyticBehaviorType.zone)
                        {
                            continue;
                        }
                        if (item.IsEnabled)
                        {
                            enabledObjects++;
                        }
                        else
                        {
                            disabledObjects++;
                        }
                    }
                    // Worked example: 1 enabled and 2 disabled zones give the active label with
                    // "1" and the singular label, then a newline, then the inactive label with "2"
                    // and the plural label.
                    if (enabledObjects + disabledObjects > 0)
                    {
                        statusValue = $"{PhoenixStrings.ObjectInZoneActiveLabel}: {enabledObjects} " +
                                       $"{((enabledObjects == 1) ? PhoenixStrings.ObjectInZoneSingularLabel : PhoenixStrings.ObjectInZonePluralLabel) ?? ""}";
                        statusValue += Environment.NewLine;
                        statusValue +=
                            $"{PhoenixStrings.ObjectInZoneInactiveLabel}: {disabledObjects} " +
                            $"{((disabledObjects == 1) ? PhoenixStrings.ObjectInZoneSingularLabel : PhoenixStrings.ObjectInZonePluralLabel) ?? ""}";
                    }
                }

                // SaveMethod.NONE makes this a display-only row; its RawData ties it back to the
                // session Id.
                DeviceSettingModel dataSourceStatus = new DeviceSettingModel
                {
                    Name = PhoenixStrings.ObjectInZoneStatusLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = analyticSession.Id,
                    Schema = new DeviceSettingSchemaModel
                    {
                        DataType = SchemaDataType.STRING,
                        IsReadWrite = true
                    },
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };
                // The single value is stored under the key "status" and carries the session Id and
                // the parent group.
                dataSourceStatus.Values.AddOrUpdate("status", new DeviceSettingValueModel(analyticSession.Id, "status", statusValue, parentGroup));
                // If parentGroup is null, the setting is built but never attached to anything.
                parentGroup?.ChildSettings.Add(dataSourceStatus);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }
    }
}
