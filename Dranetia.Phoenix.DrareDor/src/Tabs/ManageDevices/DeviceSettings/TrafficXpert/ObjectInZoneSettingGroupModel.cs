/*
 * Builds the settings-tree group that summarizes zone analytics for a list of analytic sessions.
 * The constructor stores the list and runs UpdateDataSourceSettings once. With exactly one
 * session, that step attaches a single status row to this group, makes it editable and puts the
 * session id in RawData. With several sessions, it adds an editable subgroup per session, named
 * after its device, each holding its own status row. AddDataSourceSettings builds each row from
 * counts of enabled and disabled polygon behaviors, and setting AnalyticSessions later does not
 * rebuild the children.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert
{
    public class ObjectInZoneSettingGroupModel : DeviceSettingGroupModel
    {
        private readonly ISerenityClientService _serenityClient;
        private readonly IDispatcher _dispatcher;

        private IList<IAnalyticSession> _analyticSessions;
        public ObjectInZoneSettingGroupModel(
            IDispatcher dispatcher,
            ISerenityClientService serenityClient,
            IList<IAnalyticSession> analyticSessions,
            DeviceSettingGroupModel parentGroup = null)
        {
            _dispatcher = dispatcher;
            _serenityClient = serenityClient;
            _analyticSessions = analyticSessions;
            Name = PhoenixStrings.PersonInZoneLabel;
            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(dispatcher);
            ParentGroup = parentGroup;
            ParentGroupName = parentGroup?.Name;
            // The group stays non-editable unless the list holds exactly one session.
            IsEditable = false;

            UpdateDataSourceSettings(analyticSessions);
        }

        public IList<IAnalyticSession> AnalyticSessions
        {
            get => _analyticSessions;
            set => Set(ref _analyticSessions, value);
        }

        private void UpdateDataSourceSettings(IList<IAnalyticSession> analyticSessions)
        {
            // Clears the children before the empty check, so a null or empty list leaves no
            // children at all.
            ChildSettings.Clear();
            if (analyticSessions == null || analyticSessions.Count == 0)
            {
                return;
            }

            try
            {
                WarningText = null;
                foreach (var analyticSession in analyticSessions)
                {
                    // The test is on the count of the whole list, so a lone session goes straight
                    // onto this group with no subgroup.
                    if (analyticSessions.Count == 1)
                    {
                        IsEditable = true;
                        // The editor view model uses this group's cached AnalyticSessions directly
                        // when given an ObjectInZoneSettingGroupModel.
                        RawData = analyticSession.Id; 
                        AddDataSourceSettings(analyticSession, this);
                    }
                    else
                    {
                        // The caption falls back from device name to device id to a generic
                        // analytic server label; for example, a session with no name but id X
                        // shows X.
                        var cameraName = analyticSession.DeviceName.HasValue() ? analyticSession.DeviceName : (analyticSession.DeviceId.HasValue() ? analyticSession.DeviceId : PhoenixStrings.ModelDeviceTypeANALYTIC_SERVERText);

                        // Subgroups are plain DeviceSettingGroupModel objects, so the editor
                        // fetches their session from the service by the id in RawData.
                        var deviceGroup = new DeviceSettingGroupModel
                        {
                            Name = cameraName ?? "",
                            IsEditable = true,
                            ParentGroup = this,
                            ParentGroupName = Name,
                            RawData = analyticSession.Id,
                            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_dispatcher)
                        };

                        AddDataSourceSettings(analyticSession, deviceGroup);
                        ChildSettings.Add(deviceGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                // If one session fails part way through, the children already added stay in place
                // and the rest are skipped.
                Log.DebugException(ex);
            }
        }

        private void AddDataSourceSettings(IAnalyticSession analyticSession, DeviceSettingGroupModel parentGroup)
        {
            // A null session adds no row and marks the target group non-editable.
            if (analyticSession == null)
            {
                if (parentGroup != null)
                    parentGroup.IsEditable = false;
                return;
            }

            try
            {
                WarningText = null;
                // This default text applies when there are no polygon behaviors: the inactive
                // label with 0 and the plural label.
                var interestAreaCount = PhoenixStrings.ObjectInZoneInactiveLabel + ": 0 " + PhoenixStrings.ObjectInZonePluralLabel;
                if (analyticSession.AnalyticBehaviors?.Count > 0)
                {
                    var activeCount = 0;
                    var inactiveCount = 0;
                    foreach (var ab in analyticSession.AnalyticBehaviors)
                    {
                        // Only polygon shapes are counted; other shape types add to neither count.
                        if (ab.ObjectShapeType == ObjectShapeType.Polygon)
                        {
                            if (ab.IsEnabled)
                            {
                                ++activeCount;
                            }
                            else
                            {
                                ++inactiveCount;
                            }
                        }
                    }

                    // For example, three enabled and one disabled polygon give the active label
                    // with 3 and the plural label, a line break, then the inactive label with 1
                    // and the singular label.
                    if ((activeCount + inactiveCount) > 0)
                    {
                        interestAreaCount = $"{PhoenixStrings.ObjectInZoneActiveLabel}: {activeCount} ";
                        interestAreaCount += activeCount == 1
                            ? PhoenixStrings.ObjectInZoneSingularLabel ?? ""
                            : PhoenixStrings.ObjectInZonePluralLabel ?? "";
                        interestAreaCount += Environment.NewLine;
                        interestAreaCount += $"{PhoenixStrings.ObjectInZoneInactiveLabel}: {inactiveCount} ";
                        interestAreaCount += inactiveCount == 1
                            ? PhoenixStrings.ObjectInZoneSingularLabel ?? ""
                            : PhoenixStrings.ObjectInZonePluralLabel ?? "";
                    }
                }

                // The row carries only the summary text, under the key "status", with save method
                // NONE and the session id in RawData.
                var setting = new DeviceSettingModel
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
                setting.Values.AddOrUpdate("status", new DeviceSettingValueModel(analyticSession.Id, "status", interestAreaCount, parentGroup));
                parentGroup?.ChildSettings.Add(setting);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

    }
}
