/*
 * Builds the device-info settings group for the selected devices and places it by finding the
 * sort-index enum value whose description matches the group label. If any device is a web
 * endpoint, the whole group is marked non-editable. Name is editable through
 * DeviceNameSettingModel unless the caller's flag is set. Hostname, IP address and port are
 * editable only when the flag is off and not every device is in an unknown site state while not
 * marked unreachable. MAC address, vendor and model are always read-only. Editable rows save
 * through the device update method and name their property with a schema reference path.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;
using System.Linq;

using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
    public class DeviceDetailsRootGroup : RootSettingGroupModel
    {
        private const SaveMethod SAVE_METHOD = SaveMethod.UPDATE_DEVICE;

        public DeviceDetailsRootGroup(IList<DrareDorDeviceModel> devices, bool disableVxRelatedFields = false) : base(RootSettingGroupType.DYNAMIC)
        {
            // If no enum value has a description equal to the label, FirstOrDefault returns the
            // enum's default value, and that value's underlying number becomes the sort index.
            var deviceSettingEnumValue = System.Enum.GetValues(typeof(DeviceSettingSortIndex)).Cast<DeviceSettingSortIndex>()
                .FirstOrDefault(v => string.Equals(v.GetDescription(), PhoenixStrings.DeviceInfoGroupLabel));
            Name = PhoenixStrings.DeviceInfoGroupLabel;
            SortIndex = System.Convert.ToInt16(deviceSettingEnumValue);
            ChildSettings = new List<DeviceSettingModel>();
            AddExtraPadding = true;
            IsEditable = true;

            // This runs after IsEditable is set to true, so a single web endpoint among many
            // devices turns off editing for the whole group.
            if (devices.Any(d => d.DeviceType == DeviceType.Web_Endpoint))
            {
                IsEditable = false;
            }

            if (disableVxRelatedFields)
            {
                AddReadOnlySetting(
                    PhoenixStrings.NameLabel,
                    devices,
                    d => d.Name,
                    SchemaDataType.STRING,
                    PhoenixStrings.UpdateSettingsTooltipText);
            }
            else
            {
                // Uses DeviceNameSettingModel so the name row also carries the
                // apply-to-data-sources and apply-to-data-storage toggles.
                AddReadWriteSetting<DeviceNameSettingModel, DrareDorDeviceModel>(
                    PhoenixStrings.NameLabel,
                    isValid: true,
                    SaveMethod.UPDATE_DEVICE,
                    dataSources: devices,
                    getValue: d => d.Name,
                    schemaDataType: SchemaDataType.STRING,
                    schemaReferencePath: "Name");
            }

            // Read-only when the flag is set or all devices match. Example: one device Unknown
            // with no UNREACHABLE status and another Unknown with UNREACHABLE makes All false, so
            // the rows are editable. On an empty list All is true, so the rows are read-only.
            if (disableVxRelatedFields || devices.All(d => d.DeviceSiteState == DeviceState.Unknown && !d.Statuses.Contains(DeviceStatus.UNREACHABLE)))
            {
                AddReadOnlySetting(
                    PhoenixStrings.HostnameLabel,
                    devices,
                    d => d.Hostname,
                    SchemaDataType.STRING,
                    PhoenixStrings.UpdateSettingsTooltipText);

                AddReadOnlySetting(
                    PhoenixStrings.IPAddressLabel,
                    devices,
                    d => d.IPAddress,
                    SchemaDataType.STRING,
                    PhoenixStrings.UpdateSettingsTooltipText);

                AddReadOnlySetting(
                    PhoenixStrings.PortLabel,
                    devices,
                    d => d.Port,
                    SchemaDataType.STRING,
                    PhoenixStrings.UpdateSettingsTooltipText);
            }
            else
            {
                AddReadWriteSetting<DeviceSettingModel, DrareDorDeviceModel>(
                    PhoenixStrings.HostnameLabel,
                    isValid: false,
                    SaveMethod.UPDATE_DEVICE,
                    dataSources: devices,
                    getValue: d => d.Hostname,
                    schemaDataType: SchemaDataType.STRING,
                    schemaReferencePath: "Hostname");

                AddReadWriteSetting<DeviceSettingModel, DrareDorDeviceModel>(
                    PhoenixStrings.IPAddressLabel,
                    isValid: true,
                    SaveMethod.UPDATE_DEVICE,
                    dataSources: devices,
                    getValue: d => d.IPAddress,
                    schemaDataType: SchemaDataType.STRING,
                    schemaReferencePath: "IPAddress");

                AddReadWriteSetting<DeviceSettingModel, DrareDorDeviceModel>(
                    PhoenixStrings.PortLabel,
                    isValid: false,
                    SaveMethod.UPDATE_DEVICE,
                    dataSources: devices,
                    getValue: d => d.Port,
                    schemaDataType: SchemaDataType.STRING,
                    schemaReferencePath: "Port");
            }

            // These three rows are read-only whatever the flag or device state.
            AddReadOnlySetting(
                PhoenixStrings.MacAddressLabel,
                devices,
                d => d.MacAddress,
                SchemaDataType.STRING,
                "");

            AddReadOnlySetting(
                PhoenixStrings.VendorLabel,
                devices,
                d => d.Vendor,
                SchemaDataType.STRING,
                "");

            AddReadOnlySetting(
                PhoenixStrings.ModelLabel,
                devices,
                d => d.Model,
                SchemaDataType.STRING,
                "");
        }
    }
}
