/*
 * Builds the settings group that shows details for one or more data sources. Name is the only row
 * that can become editable. Hostname, IP address, number and device name are always read-only.
 * Whether Name is editable depends on the caller's flag and on whether any chosen data source
 * belongs to an uncommissioned device. Every row is built from the whole list through a getter
 * lambda, and rows are added in the order the constructor calls them.
 */
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
    public class DataSourceDetailsRootGroup : RootSettingGroupModel
    {
        /// <summary>
        /// Save method given to the editable Name row, so name edits go through the data source
        /// update.
        /// </summary>
        private const SaveMethod SAVE_METHOD = SaveMethod.UPDATE_DATASOURCE;

        public DataSourceDetailsRootGroup(IList<DrareDorDataSourceModel> dataSources, bool disableVxRelatedFields = false) : base(RootSettingGroupType.DYNAMIC)
        {
            Name = PhoenixStrings.DataSourceInfoGroupLabel;
            ChildSettings = new List<DeviceSettingModel> ();
            IsEditable = true;
            AddExtraPadding = true;

            // True only when a data source has a non-null Device whose Commissioned is false; a
            // null Device gives null, which is not equal to false, so data sources with no device
            // do not count here.
            bool undiscoveredDeviceInChosenList = dataSources.Any(dataSource => dataSource.Device?.Commissioned == false);

            // The flag is checked first, so it wins over the uncommissioned case; both read-only
            // branches differ only in their tooltip.
            if (disableVxRelatedFields)
            {
                AddReadOnlySetting(
                    PhoenixStrings.NameLabel,
                    dataSources,
                    d => d.Name,
                    SchemaDataType.STRING,
                    PhoenixStrings.UpdateSettingsTooltipText);
            } else if (undiscoveredDeviceInChosenList)
            {
                AddReadOnlySetting(
                    PhoenixStrings.NameLabel,
                        dataSources,
                        d => d.Name,
                        SchemaDataType.STRING,
                        PhoenixStrings.ApplyNameToDataSourcesNotCommissionedTooltip);
            }
            else
            {
                AddReadWriteSetting(
                    PhoenixStrings.NameLabel,
                    isValid: true,
                    SAVE_METHOD,
                    dataSources: dataSources,
                    getValue: d => d.Name,
                    schemaDataType: SchemaDataType.STRING,
                    schemaReferencePath: "Name"
                );
            }

            // A data source with no Device yields a null hostname here rather than failing.
            AddReadOnlySetting(
                PhoenixStrings.HostnameLabel,
                dataSources,
                d => d.Device?.Hostname,
                SchemaDataType.STRING,
                "");

            AddReadOnlySetting(
                PhoenixStrings.IPAddressLabel,
                dataSources,
                d => d.IPAddress,
                SchemaDataType.STRING,
                "");

            AddReadOnlySetting(
                PhoenixStrings.DataSourceNumberLabel,
                dataSources,
                d => d.Number,
                SchemaDataType.STRING,
                "");

            AddReadOnlySetting(
                PhoenixStrings.DeviceLabel,
                dataSources,
                d => d.Device?.Name,
                SchemaDataType.STRING,
                "");
        }
    }
}
