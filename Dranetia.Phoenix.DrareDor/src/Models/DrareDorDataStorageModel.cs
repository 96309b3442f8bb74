using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using DataStorageType = Dranetia.Phoenix.Common.Model.DataStorageType;
using SerDataStorageType = Dranetia.Serenity.Interfaces.DataStorageType;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Wraps a recording storage for the device-management views, taking host-dependent text such
    /// as IP address, model and user name from HostDevice and falling back to empty strings when
    /// there is no host.
    /// </summary>
    public class DrareDorDataStorageModel : DataStorageModel, ICanConfig, ISourceTag
    {
        private bool _isSelectable = true;
        private bool _isSourceAvailable = true;
        private readonly IList<DriverSettingsModel> _drivers = new List<DriverSettingsModel>();

        /// <summary>
        /// Gets a list of associated data sources that provided to the data storages.
        /// </summary>
        public IList<DrareDorDataSourceModel> DataSources { get; } = new List<DrareDorDataSourceModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DrareDorDataStorageModel"/> class.
        /// </summary>
        /// <param name="dataStorage">The serenity ISerDataStorage.</param>
        /// <param name="hostDevice">The host device model.</param>
        public DrareDorDataStorageModel(ISerDataStorage dataStorage, DrareDorDeviceModel hostDevice)
            : base(dataStorage.Failover)
        {
            HostDevice = hostDevice;

            // Copies values out of the service object, so later changes on that object are not
            // seen here.
            StorageId = dataStorage.ID;
            Name = dataStorage.Name;

            // Storage types the switch does not handle map to the default enum value rather than
            // throwing.
            StorageType = GetDataStorageType(dataStorage.DataStorageType);
            // Drivers are added sorted by name, and a null driver list adds none.
            Drivers.AddRange(GetAvailableDrivers(dataStorage.EmbeddedDrivers));
            IsReadOnly = dataStorage.IsReadonly;
        }

        /// <summary>
        /// This constructor is should only be used within Test Project to get around sealed classes.
        /// </summary>
        public DrareDorDataStorageModel(ISerDataStorage dataStorage)
            : base(dataStorage.Failover)
        {
            // HostDevice is never set here, so every host-based property returns its empty or
            // false fallback.
            StorageId = dataStorage.ID;
            Name = dataStorage.Name;

            StorageType = GetDataStorageType(dataStorage.DataStorageType);
            IsReadOnly = dataStorage.IsReadonly;
        }

        /// <summary>
        /// This constructor is should only be used within Test Project to get around sealed classes.
        /// </summary>
        public DrareDorDataStorageModel(string name)
            : base(false)
        {
            Name = name;
        }

        /// <summary>
        /// Gets a list of available drivers.
        /// </summary>
        /// <value>The list of available drivers.</value>
        public IList<DriverSettingsModel> Drivers => _drivers;

        /// <summary>
        /// Gets the device pointed to by the data storage.
        /// </summary>
        /// <value>The pointed to device.</value>
        public DrareDorDeviceModel HostDevice { get; private set; }

        public bool Deleting => false;

        /// <summary>
        /// Falls back from Name to host name to IP address, so it is an empty string when all three
        /// are blank.
        /// </summary>
        public string DisplayName => !string.IsNullOrWhiteSpace(Name) ? Name : (string.IsNullOrEmpty(HostDevice?.Hostname) ? IPAddress : HostDevice.Hostname);

        public string DisplayNameWithHost
        {
            get
            {
                string hostInfo = string.IsNullOrEmpty(HostDevice?.Hostname) ? IPAddress : HostDevice.Hostname;
                return !DisplayName.Equals(hostInfo) && !string.IsNullOrWhiteSpace(hostInfo) ? DisplayName + " (" + hostInfo + ")" : DisplayName;
            }
        }

        /// <summary>
        /// Uses the enum's EnumMember value as the type text, and the placeholder is empty when the
        /// value has no such attribute.
        /// </summary>
        public string DataStorageDetails => DisplayNameWithHost + Environment.NewLine + string.Format(PhoenixStrings.RecorderTypeToolTipFormat, StorageType.GetAttribute<EnumMemberAttribute>()?.Value);

        public string ID => StorageId;

        public string IDForSnapshot => StorageId;

        public IEnumerable<DataSourceInfoStatusModel> InfoStatuses => null;

        public string IPAddress => HostDevice?.IPAddress ?? string.Empty;

        public string Model => HostDevice?.Model ?? string.Empty;

        public string UserName => HostDevice?.UserName ?? string.Empty;

        public string WebUrl => HostDevice?.WebUrl ?? string.Empty;

        public string ParentDeviceID => HostDevice?.ID;

        public string SiteId => HostDevice?.SiteId;

        public bool Commissioned => HostDevice?.Commissioned ?? false;

        /// <summary>
        /// Gets or sets a value indicating whether is this instance selectable.
        /// </summary>
        public bool IsSelectable
        {
            get => _isSelectable;
            set => Set(ref _isSelectable, value, nameof(IsSelectable));
        }

        /// <summary>
        /// Gets the source id. 
        /// </summary>
        public string SourceID => ID;

        /// <summary>
        /// Gets the source name.
        /// </summary>
        public string SourceName => DisplayNameWithHost;

        /// <summary>
        /// Gets the source property.
        /// </summary>
        public string SourceProperty => DisplayNameWithHost;

        /// <summary>
        /// Gets the full source name including its source property/
        /// </summary>
        public string SourceNameWithProperty => DisplayNameWithHost;

        /// <summary>
        /// Gets the TreeViewNode Source Icon Name.
        /// </summary>
        public string SourceImageIconName => string.Empty;

        /// <summary>
        /// Gets a value indicating whether this instance is available.
        /// </summary>
        public bool IsSourceAvailable
        {
            get => _isSourceAvailable;
            set => Set(ref _isSourceAvailable, value, nameof(IsSourceAvailable));
        }

        /// <summary>
        /// Gets a list of licenses.
        /// </summary>
        public IDictionary<string, DeviceLicenseModel> Licenses => null;

        /// <summary>
        /// Override method to filter by text.
        /// </summary>
        /// <param name="filterText">The text used to filter the data.</param>
        public bool IsFilterByText(string filterText)
        {
            // Matching is a case-insensitive substring test on the trimmed filter text. A null
            // filter throws, and an empty one matches any storage with a display name.
            return DisplayNameWithHost.HasValue() && DisplayNameWithHost.IndexOf(filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private DataStorageType GetDataStorageType(SerDataStorageType storageType)
        {
            DataStorageType newStorageType = default(DataStorageType);

            switch (storageType)
            {
                case SerDataStorageType.DVR:
                    newStorageType = DataStorageType.DVR;
                    break;
                case SerDataStorageType.Edge:
                    newStorageType = DataStorageType.Edge;
                    break;
                case SerDataStorageType.Cloud:
                    newStorageType = DataStorageType.Cloud;
                    break;
                case SerDataStorageType.NVR:
                    newStorageType = DataStorageType.NVR;
                    break;
            }

            return newStorageType;
        }

        /// <summary>
        /// This is used to get the available drivers. 
        /// </summary>
        private IList<DriverSettingsModel> GetAvailableDrivers(IList<ISerDriver> availableDrivers)
        {
            // This local shadows the Drivers property, so the result is a new list, not the
            // instance's list.
            IList<DriverSettingsModel> Drivers = new List<DriverSettingsModel>();

            if (availableDrivers != null)
            {
                availableDrivers.OrderBy(driver => driver.Name).ForEach(driver =>
                {
                    Drivers.Add(new DriverSettingsModel(driver));
                });
            }

            return Drivers;
        }
    }
}
