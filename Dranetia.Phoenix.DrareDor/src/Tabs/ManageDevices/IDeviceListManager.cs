using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;


namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Owns the device, data source, I/O point and access point lists, and their refresh and
    /// discovery requests.
    /// </summary>
    public interface IDeviceListManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Master list of all of the devices.
        /// </summary>
        KeyedList<string, DrareDorDeviceModel> MasterList { get; }
        /// <summary>
        /// A Master list of all data sources (cameras)
        /// </summary>
        KeyedList<string, DrareDorDataSourceModel> DataSourcesMasterList { get; }

        /// <summary>
        /// A master list of all Device IO Points
        /// </summary>
        KeyedList<string, ISourceTag> DeviceIOsMasterList { get; }

        /// <summary>
        /// The master list for all access points
        /// </summary>
        KeyedList<string, DrareDorAccessPointModel> AccessPointMasterList { get; }

        /// <summary>
        /// Request used to discover new devices to add to the VxToolbox
        /// </summary>
        DeviceDiscoveryRequest DeviceDiscoveryRequest { get; }

        /// <summary>
        /// True while a refresh is running; it is settable so callers can mark batch work as well.
        /// </summary>
        bool IsRefreshing { get; set; }

        /// <summary>
        /// Add a device to the list.
        /// </summary>
        /// <param name="device">The device to be added to the list.</param>
        /// <param name="performingMajorChange">If the ListChanged event ligting should not be done on batch changes.</param>
        /// <returns>The operation done to the device.</returns>
        ListOperations Add(DrareDorDeviceModel device, bool performingMajorChange = false);

        /// <summary>
        /// Remove a device currently in the list.
        /// </summary>
        /// <param name="device">The device to be removed from the list.</param>
        void Remove(DrareDorDeviceModel device);

        /// <summary>
        /// Clear removes all the devices in the MasterList.
        /// </summary>
        void Clear();

        /// <summary>
        /// Finds a device currently in the list.
        /// </summary>
        /// <param name="deviceId">The id of the device to find in the list.</param>
        /// <returns>Returns the device in the list.</returns>
        DrareDorDeviceModel FindDevice(string deviceId);

        /// <summary>
        /// Finds a device currently in the list.
        /// </summary>
        /// <param name="deviceToBeFind">The device to be found in the list.</param>
        /// <returns>Returns the device in the list.</returns>
        DrareDorDeviceModel FindDevice(DrareDorDeviceModel deviceToBeFind);

        /// <summary>
        /// Add a page of devices to the list
        /// </summary>
        /// <param name="page">The list of devices to add.</param>
        /// <param name="performingMajorChange">Blocks ListChanged events</param>
        void Add(IList<DrareDorDeviceModel> page, bool performingMajorChange);

        /// <summary>
        /// Refresh all the devices currently in the list using the model to get the data.
        /// </summary>
        /// <param name="clientService">Proxy to use in pulling events.</param>
        /// <param name="cancellationToken">Used to cancel the refreshing of the list.</param>
        /// <param name="sitedId">The id of the site.</param>
        /// <param name="deviceType">The type of device to filter with.</param>
        /// <param name="pageCallback">The callback executed when a page is done loading.</param>
        /// <param name="performingMajorChange">Block progress events and synchroinze on save</param>
        Task Refresh(IClientService clientService, CancellationTokenSource cancellationToken, string sitedId, DeviceType? deviceType = null, Action<IList<DrareDorDeviceModel>> pageCallback = null, bool performingMajorChange = false);

        /// <summary>
        /// Create a request to discover devices on the network.
        /// </summary>
        /// <param name="clientService"></param>
        /// <param name="advancedMode">Indicates that the advanced UI mode is being used.</param>
        /// <param name="siteID">The ID of the site to which newly discovered devices are assigned.</param>
        /// <returns>The device discovery request the user built.</returns>
        Task<DeviceDiscoveryRequest> CreateDeviceDiscoveryRequest(IClientService clientService, bool advancedMode, string siteID);

        /// <summary>
        /// Builds a request for adding generic devices to the given site.
        /// </summary>
        AddGenericDevicesRequest CreateAddGenericDeviceRequest(IClientService clientService, string siteID);

        /// <summary>
        /// Keeps the list in step after a device is renamed.
        /// </summary>
        void DeviceNameChanged(ICanConfig configItem, string newName);

        /// <summary>
        /// Keeps the data source list in step after a data source is renamed.
        /// </summary>
        void DataSourceNameChanged(ICanConfig configItem, string newName);

        /// <summary>
        /// Same as the overload above, but looks the data source up by device and data source ids.
        /// </summary>
        void DataSourceNameChanged(string deviceID, string dataSourceID, string newName);

        /// <summary>
        /// Keeps the data source list in step when a data source is enabled or disabled.
        /// </summary>
        void DataSourceStatusChanged(string deviceID, string dataSourceID, bool enabled);

        /// <summary>
        /// Find the list of devices that match the given predicate.
        /// </summary>
        /// <param name="predicate">The predicate to use in finding the list of devices.</param>
        /// <returns>The list of devices the match the predicate.</returns>
        IList<DrareDorDeviceModel> FindDevices(Func<DrareDorDeviceModel, bool> predicate);
    }
}
