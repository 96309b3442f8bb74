/*
 * Builds the read-only summary of one device's ThermalEtd configuration for the device settings
 * list. The constructor fills the group's identity from the device and the optional parent, then
 * builds up to four display rows: detection status, high threshold, low threshold and timeout.
 * Each row holds one preformatted string value. It also stores the config and device as a tuple in
 * DataObject, which ThermalEtdEditorWindowViewModel unpacks when the editor opens. A missing
 * device or config yields a non-editable group with no rows.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Models;
using System;
using System.Collections.Concurrent;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.ThermalEtd
{
    public class ThermalEtdSettingGroupModel : DeviceSettingGroupModel
    {
        public ThermalEtdSettingGroupModel(IDispatcher dispatcher,
                                           DrareDorDeviceModel device,
                                           ConfigThermalEtdModel thermalEtdModel,
                                           DeviceSettingGroupModel parentGroup = null)
        {
            // Name, ParentGroupName and RawData become null when their source is null; Name is
            // also copied into each row's ParentGroupName below.
            Name = device?.Name;
            ChildSettings = SynchronizedObservableCollection<DeviceSettingModel>.Create(dispatcher);
            ParentGroup = parentGroup;
            ParentGroupName = parentGroup?.Name;
            RawData = device?.ID; // For group model, the RawData is the root device id of the setting groups

            UpdateDeviceSettings(device, thermalEtdModel);
        }

        private void UpdateDeviceSettings(DrareDorDeviceModel device, ConfigThermalEtdModel thermalEtdModel)
        {
            // Clearing first keeps rows from doubling if the group is rebuilt.
            ChildSettings.Clear();

            // With either input null the group is marked non-editable and left without rows;
            // DataObject and WarningText are not touched.
            if (device == null || thermalEtdModel == null)
            {
                IsEditable = false;
                return;
            }

            IsEditable = true;
            WarningText = null;

            // The type arguments and their order must match the pattern in
            // ThermalEtdEditorWindowViewModel.LoadThermalEtdSetting; otherwise that check fails
            // and the editor falls back to its default values.
            DataObject = new Tuple<ConfigThermalEtdModel, DrareDorDeviceModel>(thermalEtdModel, device);

            // A failure while building rows is only logged. Rows added before it stay, and
            // IsEditable and DataObject are already set.
            try
            {
                // Each row is marked SaveMethod.NONE and carries one value under a fixed key,
                // which is also passed to DeviceSettingValueModel along with the device ID.
                var detectionEnabledSetting = new DeviceSettingModel
                {
                    Name = PhoenixStrings.DetectionEnabledStatusLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = this,
                    ParentGroupName = Name,
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };
                // Shows one of two status strings, chosen from Enabled.
                detectionEnabledSetting.Values.AddOrUpdate("etdEnabledStatus", new DeviceSettingValueModel(device.ID,
                                                                                                           "etdEnabledStatus",
                                                                                                           thermalEtdModel.Enabled
                                                                                                               ? PhoenixStrings.DetectionEnabledStatus
                                                                                                               : PhoenixStrings.DetectionDisabledStatus,
                                                                                                           this));
                ChildSettings.Add(detectionEnabledSetting);

                var highTemperatureThresholdSetting = new DeviceSettingModel
                {
                    Name = PhoenixStrings.HighTemperatureThresholdLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = this,
                    ParentGroupName = Name,
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };
                // The stored upper bound is handed to TemperatureUtil.ToRegionDisplay as a Celsius
                // value; the lower bound below is treated the same way.
                highTemperatureThresholdSetting.Values.AddOrUpdate("highTemperatureThreshold", new DeviceSettingValueModel(device.ID,
                                                                                                                           "highTemperatureThreshold",
                                                                                                                           TemperatureUtil.ToRegionDisplay(thermalEtdModel.NormalRangeUpperBound, TemperatureScale.CELSIUS),
                                                                                                                           this));
                ChildSettings.Add(highTemperatureThresholdSetting);

                var lowTemperatureThresholdSetting = new DeviceSettingModel
                {
                    Name = PhoenixStrings.LowTemperatureThresholdLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = this,
                    ParentGroupName = Name,
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };
                lowTemperatureThresholdSetting.Values.AddOrUpdate("lowTemperatureThreshold", new DeviceSettingValueModel(device.ID,
                                                                                                                          "lowTemperatureThreshold",
                                                                                                                          TemperatureUtil.ToRegionDisplay(thermalEtdModel.NormalRangeLowerBound, TemperatureScale.CELSIUS),
                                                                                                                          this));
                ChildSettings.Add(lowTemperatureThresholdSetting);

                var timeoutSetting = new DeviceSettingModel
                {
                    Name = PhoenixStrings.ContinuousDetectionTimeoutLabel,
                    SaveMethod = SaveMethod.NONE,
                    ParentGroup = this,
                    ParentGroupName = Name,
                    Values = new ConcurrentDictionary<string, DeviceSettingValueModel>()
                };
                // The timeout is shown as the number followed by a space and the seconds label,
                // e.g. 8 becomes 8 plus that label.
                timeoutSetting.Values.AddOrUpdate("continuousDetectionTimeout", new DeviceSettingValueModel(device.ID,
                                                                                                             "continuousDetectionTimeout",
                                                                                                             $"{thermalEtdModel.Timeout} {PhoenixStrings.ThermalEtdSecondsLabel}",
                                                                                                             this));
                ChildSettings.Add(timeoutSetting);            
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }
    }
}
