/*
 * Builds a read-only settings-group entry for a data source's motion detection. The constructor
 * copies naming and parent information, then UpdateDataSourceSettings fills ChildSettings with one
 * row for the motion mode and one for contrast sensitivity. Both rows use SaveMethod.NONE and hold
 * their value under a fixed key ("type" and "contrast"), while MotionDetectionMode and
 * ContrastSensitivity keep the same values as properties. A missing data source yields an empty,
 * non-editable group carrying an unsupported-recorder warning.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{
    public class DeviceMotionSettingGroupModel : DeviceSettingGroupModel
    {
        private MotionMode _motionDetectionMode;
        /// <summary>
        /// This starts at 0, and UpdateDataSourceSettings also uses 0 when there is no
        /// configuration, not the editor's minimum of 1.
        /// </summary>
        private int? _contrastSensitivity = 0;

        public DeviceMotionSettingGroupModel(IDispatcher dispatcher, DrareDorDataSourceModel dataSource, DeviceSettingGroupModel parentGroup = null)
        {
            this.Name = dataSource?.Name;
            this.ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(dispatcher);
            this.ParentGroup = parentGroup;
            this.ParentGroupName = parentGroup?.Name;
            this.RawData = dataSource?.ID;

            // This runs last so that the group's Name is already set when the child rows copy it
            // into ParentGroupName.
            UpdateDataSourceSettings(dataSource);
        }

        public MotionMode MotionDetectionMode
        {
            get => _motionDetectionMode;
            set => Set(ref _motionDetectionMode, value);
        }

        public int? ContrastSensitivity
        {
            get => _contrastSensitivity;
            set => Set(ref _contrastSensitivity, value);
        }

        private void UpdateDataSourceSettings(DrareDorDataSourceModel dataSource)
        {
            // The list is cleared first so the method leaves only the current rows, even on the
            // null early return.
            this.ChildSettings.Clear();

            if (dataSource == null)
            {
                this.IsEditable = false;
                this.WarningText = PhoenixStrings.MotionDetectionUnsupportedRecorder;
                return;
            }

            try
            {
                // Editability follows the data source flag, regardless of whether a motion
                // configuration exists.
                this.IsEditable = dataSource.IsMotionDetectionConfigurable;
                this.WarningText = null;

                // we have existing configs for motion - show as is
                this.MotionDetectionMode = dataSource.MotionDetectConfiguration?.Mode ?? default(MotionMode);
                // The property is assigned before this row is built because the value model is
                // given MotionDetectionMode rather than the configuration itself.
                var motionModeSettingModel = new DeviceSettingModel
                {
                    Name = PhoenixStrings.MotionDetectionTypeLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = this,
                    ParentGroupName = this.Name,
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>(),
                };
                // value here is a read-only "stand-in" for a more complex configuration control
                // The Model to List foramt is doing all the device-specific config interpreting at the moment
                motionModeSettingModel.Values.AddOrUpdate("type", new DeviceSettingValueModel(dataSource.ID, "type", MotionDetectionMode, this));
                this.ChildSettings.Add(motionModeSettingModel);

                this.ContrastSensitivity = dataSource.MotionDetectConfiguration?.ContrastSensitivity ?? 0;
                var sensitivityModel = new DeviceSettingModel
                {
                    Name = PhoenixStrings.MotionDetectionContrastSensitivityLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = this,
                    ParentGroupName = this.Name,
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>(),
                };
                // value here is a read-only "stand-in" for a more complex configuration control
                // The Model to List foramt is doing all the device-specific config interpreting at the moment
                sensitivityModel.Values.AddOrUpdate("contrast", new DeviceSettingValueModel(dataSource.ID, "contrast", ContrastSensitivity, this));
                this.ChildSettings.Add(sensitivityModel);
            }
            catch (Exception ex)
            {
                // An exception is only logged, so the group may end up with just the mode row or
                // with no rows at all.
                Log.DebugException(ex);
            }
        }
    }
}
