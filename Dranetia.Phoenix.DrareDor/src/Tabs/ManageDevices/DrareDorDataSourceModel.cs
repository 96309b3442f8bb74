/*
 * Wraps one data source of a device as a bindable model. It can be filled from a resource, from a
 * DataSource message plus a device, or from an ISerDataSource. Each path copies identity and state
 * flags onto the inherited DataSourceModel properties and, when a device is given, takes online,
 * site and commissioned state from it. The UpdateDataSourceDetailsFrom overloads refresh the same
 * fields later. The ISerDataSource overload also recomputes the stream-mismatch flag, and
 * UpdateMotionConfigurationFrom loads motion settings asynchronously. The getters derive display
 * text, tooltip text, tag icon names, map icon types and text-filter matches from these fields and
 * from the parent Device.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Maps.Icons;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Draredor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Data model for a Dranetia Tools data source.
    /// </summary>
    public class DrareDorDataSourceModel : DataSourceModel, ICanConfig, ISourceTag, IMapResource
    {
        private bool _deviceContainsMultipleDataSources;
        private bool _isMotionDetectionConfigurable;
        private bool _hasStreamMismatch;
        private DrareDorConfigMotionModel _motionDetectionConfiguration;
        /// <summary>
        /// Starts as an empty list, but the EmbeddedDataStorages setter can replace it with null,
        /// which EmbeddedDataStorageNames handles.
        /// </summary>
        private IList<DrareDorDataStorageModel> _dataStorages = new List<DrareDorDataStorageModel>();
        /// <summary>
        /// Both flags start true, so a new model is editable and available until a caller sets them
        /// otherwise.
        /// </summary>
        private bool _isEditable = true;
        private bool _isSourceAvailable = true;

        /// <summary>
        /// Lists the data sources for the device.
        /// </summary>
        public IList<DrareDorDataSourceModel> DataSources { get; } = new List<DrareDorDataSourceModel>();

        #region constructors

        /// <summary>
        /// Initializes a new instance	of the <see cref="DrareDorDataSourceModel"/> class.
        /// </summary>
        public DrareDorDataSourceModel()
        { }

        /// <summary>
        /// Initializes a new instance	of the <see cref="DrareDorDataSourceModel"/> class.
        /// </summary>
        /// <param name="resource">The resource.</param>
        public DrareDorDataSourceModel(ISerDataSourceResource resource)
        {
            // A null resource leaves every property at its default.
            if (resource is not null)
            {
                this.DataSourceID = resource.ResourceId;
                this.SystemID = resource.SystemId;
                this.Name = resource.Name;
                this.Number = resource.Number;
            }
        }

        /// <summary>
        /// Initializes a new instance	of the <see cref="DrareDorDataSourceModel"/> class.
        /// </summary>
        /// <param name="dataSource">The dataSource.</param>
        /// <param name="device">The device.</param>
        public DrareDorDataSourceModel(DataSource dataSource, DrareDorDeviceModel device)
        {
            // Resets the fields to the same values their initializers gave. DataSources is
            // get-only but may be reassigned here because this is a constructor.
            _dataStorages = new List<DrareDorDataStorageModel>();
            _isEditable = true;
            _isSourceAvailable = true;
            this.DataSources = new List<DrareDorDataSourceModel>();

            // With a null dataSource the identity and state fields stay unset, but the device
            // below is still applied.
            if (dataSource != null)
            {
                this.DataSourceID = dataSource.Id;
                this.IPAddress = dataSource.Ip;
                // DeviceEndpoint stays null when the message has no endpoint.
                this.DeviceEndpoint = dataSource.DeviceEndpoint?.ToUri();
                this.Name = dataSource.Name;
                this.Type = GetDataSourceType(dataSource.Type);
                this.Capturing = dataSource.Capturing.GetValueOrDefault(false);
                this.Enabled = dataSource.Enabled.GetValueOrDefault(true);
                this.Live = dataSource.Live.GetValueOrDefault(false);
                this.Number = dataSource.Number;
                this.Recorded = dataSource.Recorded.GetValueOrDefault(false);
                this.Recording = dataSource.Recording.GetValueOrDefault(false);
                this.IsPTZ = dataSource.Ptz.GetValueOrDefault(false);
                this.IsImmersive = dataSource.Panoramic.GetValueOrDefault(false);
            }

            // A null device leaves Device null and the online, site and commissioned flags at
            // their defaults.
            this.Device = device as DeviceModel;

            if (this.Device != null)
            {
                this.IsOnline = this.Device.DeviceState == DeviceState.Online;
                this.IsSiteStateOnline = this.Device.DeviceSiteState == DeviceState.Online;
                this.Commissioned = this.Device.Commissioned;
            }
        }

        /// <summary>
        /// Initializes a new instance	of the <see cref="DrareDorDataSourceModel"/> class.
        /// </summary>
        public DrareDorDataSourceModel(ISerDataSource dataSource, DrareDorDeviceModel device,
            bool isDeviceContainsMultipleDataSources = false)
        {
            // Details are copied first, which sets IsOnline from the data source itself. The
            // device block below then overwrites IsOnline from the device state, so a device's
            // state wins when one is given.
            this.UpdateDataSourceDetailsFrom(dataSource);

            Device = (DeviceModel)device;
            if (this.Device != null)
            {
                this.IsOnline = this.Device.DeviceState == DeviceState.Online;
                this.IsSiteStateOnline = this.Device.DeviceSiteState == DeviceState.Online;
                this.Commissioned = this.Device.Commissioned;
            }

            // Assigned last, through the notifying setter.
            this.DeviceContainsMultipleDataSources = isDeviceContainsMultipleDataSources;
        }

        /// <summary>
        /// Initializes a new instance	of the <see cref="DrareDorDataSourceModel"/> class.
        /// </summary>
        public DrareDorDataSourceModel(ISerDataSource dataSource) : this(dataSource, null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance	of the <see cref="DrareDorDataSourceModel"/> class.
        /// </summary>
        public DrareDorDataSourceModel(ISerDataSource dataSource, ISerDevice device, string siteId, bool isDeviceContainsMultipleDataSources = false) : this(dataSource, null, isDeviceContainsMultipleDataSources)
        {
            // This replaces the null device the chained constructor set, so the site and
            // commissioned flags are taken from this device here.
            Device = new DrareDorDeviceModel(siteId, device);
            // IsOnline is not recomputed here, so it keeps the value copied from the
            // ISerDataSource by the chained constructor.
            this.IsSiteStateOnline = this.Device.DeviceSiteState == DeviceState.Online;
            this.Commissioned = this.Device.Commissioned;
        }
        #endregion constructors

        #region properties

        /// <summary>
        /// Gets the Full Details.
        /// </summary>
        /// <value>
        /// The Details.
        /// </value>
        public string FullDetails
        {
            get
            {
                // Returns null unless the device holds multiple data sources. For a device named
                // "Cam1" it yields "Device: Cam1", a newline, then "Data Sources: " followed by
                // the device's DataSourceDetails.
                string details = null;

                if (this.DeviceContainsMultipleDataSources)
                {
                    details = string.Empty;
                    if (Device != null)
                    {
                        details = $@"Device: {Device.Name}{Environment.NewLine}";
                    }
                    // DeviceDetails is null when Device is not a DrareDorDeviceModel, and
                    // then this throws. In practice it relies on the device being of that type.
                    details += $"Data Sources: {this.DeviceDetails.DataSourceDetails}";
                }

                return details;
            }
        }

        /// <summary>
        /// Rcorder assign multiple IP tooltip
        /// </summary>
        public string RcorderAssignWithMultipleDataSourcesTooltip
        {
            // FullDetails is appended after a newline. When it is null, the concatenation gives
            // just the newline.
            get { return String.Format(PhoenixStrings.RcorderAssignWithMultipleDataSourcesTooltipFormat, Environment.NewLine + this.FullDetails); }
        }
        /// <summary>
        /// Gets the display name with number
        /// </summary>
        /// <value>
        /// The display name with number.
        /// </value>
        public string DisplayNameWithNumber
        {
            get
            {
                // Name "Lobby" with Number 2 gives "Lobby / 2". Without a number, only the display
                // name is returned.
                return !this.Number.HasValue ? this.DisplayName : $"{this.DisplayName} / {this.Number}";
            }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName
        {
            get
            {
                // Falls back to the IP address when Name has no value according to the HasValue
                // extension.
                return !this.Name.HasValue() ? this.IPAddress : this.Name;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DrareDorDataSourceModel"/> is deleting.
        /// </summary>
        public bool Deleting
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string ID
        {
            get
            {
                // ID, IDForSnapshot and SourceID all return DataSourceID, so they stay identical.
                return this.DataSourceID;
            }
        }
        #endregion  properties

        #region IMapResource implementation
        /// <summary>
        /// Gets the resource type
        /// </summary>
        public MapResourceType ResourceType
        {
            // Every instance reports itself to maps as a data source resource.
            get { return MapResourceType.DataSource; }
        }
        /// <summary>
        /// Gets the object Id.
        /// </summary>        
        string IMapResource.Id
        {
            get
            {
                return this.ID;
            }
        }
        /// <summary>
        /// Gets the map icon target type
        /// </summary>
        IconTargetType IMapResource.MapIconTargetType
        {
            get
            {
                // Immersive takes precedence over PTZ, so a source flagged as both gets the
                // monocular icon.
                if (this.IsImmersive)
                {
                    return IconTargetType.DataSourceMonocular;
                }

                return this.IsPTZ ? IconTargetType.DataSourcePTZ : IconTargetType.DataSourceFixed;
            }
        }
        #endregion IMapResource implementation


        #region IPhoenixSnapshotDevice implementation

        /// <summary>
        /// Same value as ID and SourceID.
        /// </summary>
        public string IDForSnapshot => this.DataSourceID;


        #endregion IPhoenixSnapshotDevice implementation

        #region properties
        #region Info Statuses
        public IEnumerable<DataSourceInfoStatusModel> InfoStatuses
        {
            // Yields exactly one status, built fresh from the current flags on each enumeration.
            get
            {
                // With no device, the site id passed on is null.
                yield return new DataSourceInfoStatusModel(IsOnline, IsSiteStateOnline, Device?.SiteId);
            }
        }
        #endregion Info Statuses

        /// <summary>
        /// Username from the devices attached to the data source
        /// </summary>
        public string UserName
        {
            get
            {
                // Null when no parent device is set, as is Model below.
                return this.Device?.UserName;
            }
        }
        public string Model
        {
            get
            {
                return this.Device?.Model;
            }
        }

        public string WebUrl
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if device has multiple data sources.
        /// </summary>
        public bool DeviceContainsMultipleDataSources
        {
            get
            {
                return this._deviceContainsMultipleDataSources;
            }
            set
            {
                Set(() => this.DeviceContainsMultipleDataSources, ref _deviceContainsMultipleDataSources, value);
            }
        }

        /// <summary>
        /// Gets or sets the embedded data storages.
        /// </summary>
        public IList<DrareDorDataStorageModel> EmbeddedDataStorages
        {
            get
            {
                return this._dataStorages;
            }
            set
            {
                Set<IList<DrareDorDataStorageModel>>(() => this.EmbeddedDataStorages, ref this._dataStorages, value);
                NotifyPropertyChanged(nameof(this.EmbeddedDataStorageNames));
            }
        }

        /// <summary>
        /// Gets the embedded data storage names.
        /// </summary>
        public string EmbeddedDataStorageNames
        {
            get
            {
                if (this.EmbeddedDataStorages != null)
                {
                    return string.Join(", ", this.EmbeddedDataStorages.Select(i => i.DisplayNameWithHost).ToArray());
                }
                return null;
            }
        }
        /// <summary>
        /// Gets or sets a flag indicating if data source is PTZ.
        /// </summary>
        public bool IsPTZ { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if data source is Panoramic Monocular.
        /// </summary>
        public bool IsImmersive { get; private set; }

        /// <summary>
        /// Gets or sets a flag indicating if the site state is online.
        /// </summary>
        public bool IsSiteStateOnline { get; set; }

        /// <summary>
        /// Gets or sets the OnScreenState
        /// </summary>
        public int OnScreenState { get; set; }

        /// <summary>
        /// Device info.
        /// </summary>
        public IStreamingDeviceInfo DeviceInfo
        {
            // Filled by the ISerDataSource update, which also derives IsImmersive from it.
            get; set;
        }

        /// <summary>
        /// Gets the device details.
        /// </summary>
        public DrareDorDeviceModel DeviceDetails
        {
            // Null when Device is absent or is a plain DeviceModel rather than a
            // DrareDorDeviceModel.
            get { return this.Device != null ? this.Device as DrareDorDeviceModel : null; }
        }

        /// <summary>
        /// Gets or sets IsEditable property
        /// </summary>
        public bool IsEditable
        {
            get { return this._isEditable; }
            set { this.Set(() => this.IsEditable, ref this._isEditable, value); }
        }

        /// <summary>
        /// Gets a device ID of the data source parent
        /// </summary>
        public string ParentDeviceID
        {
            get
            {
                // Null without a parent device; SiteId below behaves the same way.
                return this.Device?.DeviceID;
            }
        }

        /// <summary>
        /// Gets a SiteId of the data source parent
        /// </summary>
        public string SiteId
        {
            get
            {
                return this.Device?.SiteId;
            }
        }

        public bool LocallyDiscovered
        {
            get
            {
                // Reports false when there is no parent device.
                return this.Device?.LocallyDiscovered ?? false;
            }
        }

        public string SourceID
        {
            get
            {
                return this.DataSourceID;
            }
        }

        public string SourceName
        {
            get
            {
                // SourceID, SourceName and SourceProperty are the ISourceTag view of the ID, Name
                // and Number.
                return this.Name;
            }
        }

        public string SourceProperty
        {
            get
            {
                // An empty string rather than null when there is no number, so filtering and
                // display can use it directly.
                return !this.Number.HasValue ? string.Empty : Number.ToString();
            }
        }

        /// <summary>
        /// Get the Source Tag Display Name with Source Property
        /// </summary>
        public string SourceNameWithProperty
        {
            get
            {
                // Produces the same text as DisplayNameWithNumber.
                return !this.Number.HasValue ? this.DisplayName : $"{this.DisplayName} / {this.Number}";
            }
        }

        /// <summary>
        /// Get the Source Tag Image Name
        /// </summary>
        public string SourceImageIconName
        {
            get
            {
                // A source counts as offline when it is not online or its device reports
                // inconsistent IDs. Checks run in this order: audio, metadata, alarm, immersive,
                // PTZ, then fixed. Audio and metadata sources therefore never show the alarm icon,
                // while a video source with an active alarm shows it even when offline.
                bool offline = !this.IsOnline || this.IsIdInconsistent;
                var audioSource = this.Type == Common.Model.DataSourceType.Audio;
                var auxDataSource = this.Type == Common.Model.DataSourceType.Metadata;
                var onscreenStateActive = this.OnScreenState > 0;

                if (audioSource)
                {
                    if (offline)
                    {
                        return "DeviceMphoneOffline14x18";
                    }

                    // Both branches return the same name, so audio icons have no separate active
                    // variant.
                    if (!onscreenStateActive)
                    {
                        return "DeviceMphone12x18";
                    }

                    return "DeviceMphone12x18";
                }

                if (auxDataSource)
                {
                    if (offline)
                    {
                        return "DeviceMetadataOffline20x16";
                    }

                    return "DeviceMetadata20x14";
                }

                if(this.IsAlarmActive)
                {
                    return "Alarm18x18AlertAImage";
                }

                // For example, an online PTZ source that is not immersive and has OnScreenState 1
                // falls through to "DevicePtz15x18Active". With OnScreenState 0 it gets
                // "DevicePtz15x18".
                if (this.IsImmersive)
                {
                    if (offline)
                    {
                        return "DevicePanoOffline16x16";
                    }

                    if (!onscreenStateActive)
                    {
                        return "DevicePano16x16";
                    }

                    return "DevicePano16x16Active";
                }

                if (this.IsPTZ)
                {
                    if (offline)
                    {
                        return "DevicePtzOffline15x18";
                    }

                    if (!onscreenStateActive)
                    {
                        return "DevicePtz15x18";
                    }

                    return "DevicePtz15x18Active";
                }

                // Only sources that are not audio, metadata, immersive or PTZ reach the fixed
                // icons.
                if (offline)
                {
                    return "DeviceFixedOffline20x12";
                }

                if (!onscreenStateActive)
                {
                    return "DeviceFixed20x10";
                }

                return "DeviceFixed20x10Active";

            }
        }

        public bool IsSourceAvailable
        {
            get { return this._isSourceAvailable; }
            set { this.Set(() => this.IsSourceAvailable, ref this._isSourceAvailable, value); }
        }

        public bool IsIdInconsistent
        {
            get
            {
                // Reports false when DeviceDetails is null.
                return this.DeviceDetails?.IsIdInconsistent ?? false;
            }
        }

        public bool IsMotionDetectionConfigurable
        {
            get
            {
                return _isMotionDetectionConfigurable;
            }
            private set
            {
                // Set only by UpdateMotionConfigurationFrom.
                Set(() => IsMotionDetectionConfigurable, ref _isMotionDetectionConfigurable, value);
            }
        }

        public bool HasStreamMismatch
        {
            get { return _hasStreamMismatch; }
            private set
            {
                // Set only by UpdateStreamMismatch.
                Set(() => HasStreamMismatch, ref _hasStreamMismatch, value);
            }
        }

        public DrareDorConfigMotionModel MotionDetectConfiguration
        {
            // Keeps its last value when a later motion-configuration load fails.
            get { return _motionDetectionConfiguration; }
            private set
            {
                Set(() => MotionDetectConfiguration, ref _motionDetectionConfiguration, value);
            }
        }

        #region ICanConfig
        public IDictionary<string, DeviceLicenseModel> Licenses
        {
            // Always returns null.
            get { return null;  }
        }
        /// <summary>
        /// The ICanConfig view of the inherited Commissioned flag.
        /// </summary>
        bool ICanConfig.Commissioned => Commissioned;
        #endregion ICanConfig

        #endregion properties

        #region methods

        #region public methods

        public void UpdateDataSourceDetailsFrom(DrareDorDataSourceModel dataSourceDetails, DrareDorDeviceModel deviceDetails)
        {
            (Device as DrareDorDeviceModel).UpdateDeviceDetailsFrom(deviceDetails);
            this.UpdateDataSourceDetailsFrom(dataSourceDetails);
        }

        public void UpdateDataSourceDetailsFrom(DrareDorDataSourceModel dataSourceDetails)
        {
            if (dataSourceDetails != null)
            {
                // Copies state but not DataSourceID, SystemID, DeviceEndpoint, IsImmersive or
                // IsAlarmActive, so those keep their current values.
                this.IPAddress = dataSourceDetails.IPAddress;
                this.Name = dataSourceDetails.Name;
                this.Type = dataSourceDetails.Type;
                this.Capturing = dataSourceDetails.Capturing;
                this.Enabled = dataSourceDetails.Enabled;
                this.Live = dataSourceDetails.Live;
                this.Number = dataSourceDetails.Number;
                this.Recorded = dataSourceDetails.Recorded;
                this.Recording = dataSourceDetails.Recording;
                this.Commissioned = dataSourceDetails.Commissioned;
                this.IsOnline = dataSourceDetails.IsOnline;
                this.IsSiteStateOnline = dataSourceDetails.IsSiteStateOnline;
                this.IsPTZ = dataSourceDetails.IsPTZ;
                this.RetentionLimit = dataSourceDetails.RetentionLimit;
                this.PruningThreshold = dataSourceDetails.PruningThreshold;
            }
            // When the source model has a device, its state overrides the IsOnline value just
            // copied.
            if (dataSourceDetails?.Device != null)
            {
                IsOnline = dataSourceDetails.Device.DeviceState == DeviceState.Online;
            }
        }

        public void UpdateDataSourceDetailsFrom(ISerDataSource dataSource)
        {
            // A null argument leaves everything unchanged, including HasStreamMismatch.
            if (dataSource != null)
            {
                DataSourceID = dataSource.ID;
                SystemID = dataSource.SystemId;
                IPAddress = dataSource.IP;
                Name = dataSource.Name;
                Type = GetDataSourceType(dataSource.DataSourceType);
                Capturing = dataSource.Capturing;
                Enabled = dataSource.Enabled;
                Live = dataSource.Live;
                Number = dataSource.Number;
                Recorded = dataSource.Recorded;
                Recording = dataSource.Recording;

                RetentionLimit = dataSource.RetentionLimit;
                PruningThreshold = dataSource.PruningThreshold;

                IsPTZ = dataSource.IsPTZ;
                IsOnline = dataSource.IsOnline;
                // Reset on each refresh, so icons drop to their non-active variant until
                // OnScreenState is set again.
                OnScreenState = 0;
                IsAlarmActive = dataSource.IsAlarmActive;
                DeviceInfo = dataSource.DeviceInfo;

                // False when the source provides no device info.
                this.IsImmersive = this.DeviceInfo?.IsImmersive ?? false;


                // Runs last, after all copied fields are in place.
                this.UpdateStreamMismatch(dataSource.DataInterfaces);
            }
        }

        public async Task UpdateMotionConfigurationFrom(ISerDataSource dataSource)
        {
            try
            {
                // If dataSource is null, the null-conditional yields null and awaiting it throws.
                // The catch below handles this and leaves motion detection unconfigurable.
                var config = await dataSource?.GetConfigMotionAsync();

                // A model is built even when config is null. In that case the flag on the next
                // line marks motion detection as not configurable.
                MotionDetectConfiguration = new DrareDorConfigMotionModel(config);
                IsMotionDetectionConfigurable = (config != null);
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level. MotionDetectConfiguration keeps its previous
                // value.
                Log.DebugException(ex);
                IsMotionDetectionConfigurable = false;
            }
        }

        #endregion public methods

        /// <summary>
        /// Sets HasStreamMismatch by comparing the aspect ratios of the primary and secondary
        /// streams. The flag is false whenever either stream or any of its resolutions is missing.
        /// </summary>
        private void UpdateStreamMismatch(IList<ISerDataInterface> interfaces)
        {
            //validate if the resolutions mismatch
            var primaryDataInterface = interfaces?.FirstOrDefault(di => di.Ordinal == StreamOrdinal.Primary);
            if (primaryDataInterface?.XResolution == null || primaryDataInterface?.YResolution == null)
            {
                HasStreamMismatch = false;
                return;
            }

            // The float cast avoids integer division. 1920x1080 gives about 1.78.
            var primaryAspect = primaryDataInterface.XResolution.Value / (float)primaryDataInterface.YResolution.Value;

            var secondaryDataInterface = interfaces?.FirstOrDefault(di => di.Ordinal == StreamOrdinal.Secondary);
            if (secondaryDataInterface?.XResolution == null || secondaryDataInterface?.YResolution == null)
            {
                HasStreamMismatch = false;
                return;
            }

            var secondaryAspect = secondaryDataInterface.XResolution.Value / (float)secondaryDataInterface.YResolution.Value;

            Log.Debug($"primary: {primaryAspect.ToString("n2")} secondary: {secondaryAspect.ToString("n2")}");
            // Exact float comparison. 1920x1080 against 1280x720 matches (both 16:9), while
            // 1920x1080 against 640x480 (about 1.33) is a mismatch.
            HasStreamMismatch = primaryAspect != secondaryAspect;
        }

        /// <summary>
        /// Maps the DataSource message type; any value other than video, audio or metadata becomes
        /// Unknown.
        /// </summary>
        private static Common.Model.DataSourceType GetDataSourceType(DataSource.Types.Type dataSourceType)
        {
            switch (dataSourceType)
            {
                case DataSource.Types.Type.Video:
                    return Common.Model.DataSourceType.Video;
                case DataSource.Types.Type.Audio:
                    return Common.Model.DataSourceType.Audio;
                case DataSource.Types.Type.Metadata:
                    return Common.Model.DataSourceType.Metadata;
                default:
                    return Common.Model.DataSourceType.Unknown;
            }
        }

        /// <summary>
        /// Used by the ISerDataSource update path, with the same mapping and the same Unknown
        /// fallback.
        /// </summary>
        private static Common.Model.DataSourceType GetDataSourceType(Serenity.Interfaces.DataSourceType dataSourceType)
        {
            switch (dataSourceType)
            {
                case Serenity.Interfaces.DataSourceType.Video:
                    return Common.Model.DataSourceType.Video;
                case Serenity.Interfaces.DataSourceType.Audio:
                    return Common.Model.DataSourceType.Audio;
                case Serenity.Interfaces.DataSourceType.Metadata:
                    return Common.Model.DataSourceType.Metadata;
                default:
                    return Common.Model.DataSourceType.Unknown;
            }
        }

        public override string ToString()
        {
            // Lists and logs show the same text as DisplayNameWithNumber.
            return this.DisplayNameWithNumber;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // DisplayName is derived from Name and IPAddress, so a change to either also raises
            // DisplayName.
            if (propertyName == "Name" || propertyName == "IPAddress")
            {
                this.NotifyPropertyChanged(nameof(this.DisplayName));
            }
        }

        /// <summary>
        /// IsFilterByText
        /// </summary>
        /// <param name="filterText"></param>
        /// <returns></returns>
        public bool IsFilterByText(string filterText)
        {
            // Matches when any field contains the filter text. Evaluation stops at the first
            // match, in the order name, IP, model, number, storage names.
            return (FilterByField(SourceName, filterText) ||
                    FilterByField(IPAddress, filterText) ||
                    FilterByField(Model, filterText) ||
                    FilterByField(SourceProperty.ToString(), filterText) ||
                    FilterByField(EmbeddedDataStorageNames, filterText));
        }

        private bool FilterByField(string fieldValue, string filterText)
        {
            // The filter is trimmed and matched as a case-insensitive substring in the current
            // culture, so " lob " matches "Lobby". Fields without a value never match.
            return fieldValue.HasValue() && fieldValue.IndexOf(filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
        #endregion methods
    }
}
