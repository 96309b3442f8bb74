using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A device of a system (camera, encoder, recorder, I/O box) as the toolbox lists it.</summary>
    public class DeviceModel : SeObservableObject
    {
        private string _deviceID;
        private string _siteDeviceId;
        private string _siteId;
        private string _name;
        private string _iPAddress;
        private string _hostname;
        private string _hostAddress;
        private int? _port;
        private string _macAddress;
        private string _userName;
        private string _model;
        private string _sN;
        private string _sWVersion;
        private string _vendor;
        private string _driverData;
        private string _driverType;
        private string _iconName;
        private string _channel;
        private DeviceState _deviceState;
        private DeviceState _deviceSiteState;
        private DeviceType _deviceType;
        private DateTime? _dateAdded;
        private bool _locallyDiscovered;
        private bool? _authorized;
        private bool? _siteAuthorized;
        private bool _commissioned;
        private bool _isAdded;
        private bool _isAddedToServer;
        private bool _isDranetiaDevice;
        private bool _recorder;
        private string _thumb;
        private string _vXSystem;
        private string _license;

        /// <summary>Works out whether the device accepted its credentials; derived models know its statuses.</summary>
        public virtual void UpdateAuthenticationStatus()
        {
        }

        /// <summary>Called after each property change, for derived models to follow their own properties.</summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
        }

        protected override void RaisePropertyChanged(string propertyName = null)
        {
            base.RaisePropertyChanged(propertyName);
            OnPropertyChanged(propertyName);
        }

        public virtual string DeviceID
        {
            get => _deviceID;
            set => Set(ref _deviceID, value);
        }

        public virtual string SiteDeviceId
        {
            get => _siteDeviceId;
            set => Set(ref _siteDeviceId, value);
        }

        public virtual string SiteId
        {
            get => _siteId;
            set => Set(ref _siteId, value);
        }

        public virtual string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public virtual string IPAddress
        {
            get => _iPAddress;
            set => Set(ref _iPAddress, value);
        }

        public virtual string Hostname
        {
            get => _hostname;
            set => Set(ref _hostname, value);
        }

        public virtual string HostAddress
        {
            get => _hostAddress;
            set => Set(ref _hostAddress, value);
        }

        public virtual int? Port
        {
            get => _port;
            set => Set(ref _port, value);
        }

        public virtual string MacAddress
        {
            get => _macAddress;
            set => Set(ref _macAddress, value);
        }

        public virtual string UserName
        {
            get => _userName;
            set => Set(ref _userName, value);
        }

        public virtual string Model
        {
            get => _model;
            set => Set(ref _model, value);
        }

        public virtual string SN
        {
            get => _sN;
            set => Set(ref _sN, value);
        }

        public virtual string SWVersion
        {
            get => _sWVersion;
            set => Set(ref _sWVersion, value);
        }

        public virtual string Vendor
        {
            get => _vendor;
            set => Set(ref _vendor, value);
        }

        public virtual string DriverData
        {
            get => _driverData;
            set => Set(ref _driverData, value);
        }

        public virtual string DriverType
        {
            get => _driverType;
            set => Set(ref _driverType, value);
        }

        public virtual string IconName
        {
            get => _iconName;
            set => Set(ref _iconName, value);
        }

        public virtual string Channel
        {
            get => _channel;
            set => Set(ref _channel, value);
        }

        public virtual DeviceState DeviceState
        {
            get => _deviceState;
            set => Set(ref _deviceState, value);
        }

        public virtual DeviceState DeviceSiteState
        {
            get => _deviceSiteState;
            set => Set(ref _deviceSiteState, value);
        }

        public virtual DeviceType DeviceType
        {
            get => _deviceType;
            set => Set(ref _deviceType, value);
        }

        public virtual DateTime? DateAdded
        {
            get => _dateAdded;
            set => Set(ref _dateAdded, value);
        }

        public virtual bool LocallyDiscovered
        {
            get => _locallyDiscovered;
            set => Set(ref _locallyDiscovered, value);
        }

        public virtual bool? Authorized
        {
            get => _authorized;
            set => Set(ref _authorized, value);
        }

        public virtual bool? SiteAuthorized
        {
            get => _siteAuthorized;
            set => Set(ref _siteAuthorized, value);
        }

        public virtual bool Commissioned
        {
            get => _commissioned;
            set => Set(ref _commissioned, value);
        }

        public virtual bool IsAdded
        {
            get => _isAdded;
            set => Set(ref _isAdded, value);
        }

        public virtual bool IsAddedToServer
        {
            get => _isAddedToServer;
            set => Set(ref _isAddedToServer, value);
        }

        public virtual bool IsDranetiaDevice
        {
            get => _isDranetiaDevice;
            set => Set(ref _isDranetiaDevice, value);
        }

        public virtual bool Recorder
        {
            get => _recorder;
            set => Set(ref _recorder, value);
        }

        public virtual string Thumb
        {
            get => _thumb;
            set => Set(ref _thumb, value);
        }

        public virtual string VXSystem
        {
            get => _vXSystem;
            set => Set(ref _vXSystem, value);
        }

        public virtual string License
        {
            get => _license;
            set => Set(ref _license, value);
        }

        /// <summary>Sets every property back to its default, as a model made from no device.</summary>
        public virtual void Clear()
        {
            DeviceID = SiteDeviceId = SiteId = Name = IPAddress = Hostname = HostAddress = MacAddress = UserName = null;
            Model = SN = SWVersion = Vendor = DriverData = DriverType = IconName = Channel = Thumb = VXSystem = License = null;
            Port = null;
            Authorized = SiteAuthorized = null;
            DeviceState = DeviceSiteState = default(DeviceState);
            DeviceType = default(DeviceType);
            DateAdded = null;
            LocallyDiscovered = Commissioned = IsAdded = IsAddedToServer = IsDranetiaDevice = Recorder = false;
        }

        /// <summary>
        /// Forgets what the device's VX site said about it (its id and state there, whether it was authorized), so
        /// that the site's next answer fills them again.
        /// </summary>
        public virtual void ClearSiteInfo()
        {
            SiteDeviceId = null;
            DeviceSiteState = DeviceState.Unknown;
            SiteAuthorized = false;
        }
    }
}
