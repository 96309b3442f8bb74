/*
 * Builds a read-only settings tree that summarises how many people and vehicle counters each
 * analytic session has. The constructor stores the dispatcher and sessions, creates the
 * dispatcher-bound child collection, and builds the tree once through UpdateDataSourceSettings.
 * With one session, the people and vehicle entries go straight into this group, and the group
 * becomes editable with RawData set to the session Id. With several, each session gets its own
 * editable subgroup that holds those two entries. Assigning AnalyticSessions afterwards only goes
 * through Set and does not rebuild the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.Common.Analytics;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert
{
    public class ObjectCounterSettingGroupModel : DeviceSettingGroupModel
    {
        #region Fields

        /// <summary>
        /// Stored but not read by the shown code.
        /// </summary>
        private readonly ISerenityClientService _serenityClient;
        private readonly IDispatcher _dispatcher;
        private IList<AnalyticSessionModel> _analyticSessions;

        #endregion

        #region Ctors

        /// <summary>
        /// Ctor.
        /// </summary>
        public ObjectCounterSettingGroupModel(IDispatcher dispatcher,
            ISerenityClientService serenityClient,
            IList<AnalyticSessionModel> analyticSessions,
            DeviceSettingGroupModel parentGroup = null)
        {
            _dispatcher = dispatcher;
            _serenityClient = serenityClient;
            _analyticSessions = analyticSessions;
            Name = PhoenixStrings.ObjectCounterGroupLabel;
            // ChildSettings has to exist before UpdateDataSourceSettings runs, because that method
            // clears it first.
            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(dispatcher);
            ParentGroup = parentGroup;
            ParentGroupName = parentGroup?.Name;
            // Stays false unless exactly one session is passed; several sessions make only the
            // subgroups editable.
            IsEditable = false;

            UpdateDataSourceSettings(analyticSessions);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The analytic sessions.
        /// </summary>
        public IList<AnalyticSessionModel> AnalyticSessions
        {
            get
            {
                return _analyticSessions;
            }
            set
            {
                Set(ref _analyticSessions, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the data source settings based on the data sources and sessions passed in.
        /// </summary>
        private void UpdateDataSourceSettings(IList<AnalyticSessionModel> analyticSessions)
        {
            // Clearing comes before the empty check, so a null or empty list leaves the group with
            // no children.
            ChildSettings.Clear();

            if (analyticSessions == null || analyticSessions.Count == 0)
            {
                return;
            }

            try
            {
                WarningText = null;

                foreach (AnalyticSessionModel dataSourceSession in analyticSessions)
                {
                    // When there is only 1 dataSource, don't create a group container.
                    if (analyticSessions.Count == 1)
                    {
                        IsEditable = true;
                        RawData = dataSourceSession.Id;
                        AddDataSourceSettings(dataSourceSession, this);
                    }
                    // Create a DataSource settings container for each data source as a grouped lists of settings.
                    else
                    {
                        // Label the container with the device name, falling back to the device ID
                        // and then to the generic analytic server label.
                        string containerLabel = dataSourceSession.DeviceName.HasValue() ? dataSourceSession.DeviceName :
                                                    (dataSourceSession.DeviceId.HasValue() ? dataSourceSession.DeviceId :
                                                        PhoenixStrings.ModelDeviceTypeANALYTIC_SERVERText);

                        // Each subgroup gets its own dispatcher-bound collection and carries the
                        // session Id in RawData, like this group does in the single-session case.
                        DeviceSettingGroupModel presetGroup = new DeviceSettingGroupModel
                        {
                            Name = containerLabel ?? "",
                            IsEditable = true,
                            ParentGroup = this,
                            ParentGroupName = Name,
                            RawData = dataSourceSession.Id,
                            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(_dispatcher)
                        };

                        AddDataSourceSettings(dataSourceSession, presetGroup);

                        ChildSettings.Add(presetGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at debug level and swallowed; children added before the
                // failure stay in place.
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Adds the people and vehicle counter settings for the provided analytic session to the parent group.
        /// </summary>
        /// <param name="analyticsSession"> The model containing the analytic session information. </param>
        /// <param name="parentGroup"> The parent group. </param>
        private void AddDataSourceSettings(AnalyticSessionModel analyticsSession, DeviceSettingGroupModel parentGroup)
        {
            // A null session adds nothing and marks the target group as not editable.
            if (analyticsSession == null)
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
                
                // Without behaviors both counts read as zero with the plural label.
                string peopleMessage = "0 " + PhoenixStrings.ObjectCounterPluralLabel;
                string vehicleMessage = "0 " + PhoenixStrings.ObjectCounterPluralLabel;
                if (analyticsSession.AnalyticBehaviors?.Count > 0)
                {
                    int peopleCount = 0;
                    int vehicleCount = 0;
                    // Only counter behaviors are counted, and only Vehicle and Human types; any
                    // other detection type is skipped.
                    foreach (var behavior in analyticsSession.AnalyticBehaviors.OfType<CounterAnalyticBehaviorModel>())
                    {
                        if (behavior.ObjectDetectionType == ObjectDetectionType.Vehicle)
                        {
                            vehicleCount++;
                        }
                        else if (behavior.ObjectDetectionType == ObjectDetectionType.Human)
                        {
                            peopleCount++;
                        }
                    }

                    // The singular label is used only for exactly 1: one human and three vehicle
                    // counters give "1 " plus singular and "3 " plus plural. Zero still uses the
                    // plural label.
                    peopleMessage = string.Format("{0} ", peopleCount) +
                        (peopleCount == 1 ? PhoenixStrings.ObjectCounterSingularLabel : PhoenixStrings.ObjectCounterPluralLabel);

                    vehicleMessage = string.Format("{0} ", vehicleCount) +
                         (vehicleCount == 1 ? PhoenixStrings.ObjectCounterSingularLabel : PhoenixStrings.ObjectCounterPluralLabel);
                }

                // SaveMethod.NONE together with the count text makes this a display-only entry,
                // although the schema is marked read-write.
                DeviceSettingModel peopleCountSetting = new DeviceSettingModel
                {
                    Name = PhoenixStrings.ObjectCounterPeopleLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = analyticsSession.Id,
                    Schema = new DeviceSettingSchemaModel
                    {
                        DataType = SchemaDataType.STRING,
                        IsReadWrite = true
                    },
                    Values = new System.Collections.Concurrent.ConcurrentDictionary<string, DeviceSettingValueModel>()
                };
                // The entry is keyed "people" and tagged with the session Id and parent group, so
                // each setting holds one value.
                peopleCountSetting.Values.AddOrUpdate("people", new DeviceSettingValueModel(analyticsSession.Id, "people", peopleMessage, parentGroup));
                // With a null parent the setting is built but attached nowhere.
                parentGroup?.ChildSettings.Add(peopleCountSetting);

                DeviceSettingModel vehicleCountSetting = new DeviceSettingModel
                {
                    Name = PhoenixStrings.ObjectCounterVehiclesLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = parentGroup,
                    ParentGroupName = parentGroup?.Name,
                    RawData = analyticsSession.Id,
                    Schema = new DeviceSettingSchemaModel
                    {
                        DataType = SchemaDataType.STRING,
                        IsReadWrite = true
                    },
                    Values = new System.Collections.Concurrent.ConcurrentDictionary<string, DeviceSettingValueModel>()
                };
                // Same shape as the people entry, keyed "vehicles".
                vehicleCountSetting.Values.AddOrUpdate("vehicles", new DeviceSettingValueModel(analyticsSession.Id, "vehicles", vehicleMessage, parentGroup));
                parentGroup?.ChildSettings.Add(vehicleCountSetting);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        #endregion
    }
}
