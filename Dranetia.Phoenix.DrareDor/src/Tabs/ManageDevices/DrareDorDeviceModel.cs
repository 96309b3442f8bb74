/*
 * Holds the device-management view of one device. It can be built from a gRPC Draredor.Device
 * record, from an ISerDevice in a site's feed, or copied from another instance. Each constructor
 * copies the scalar fields and wraps the child data sources, alarm inputs, relay outputs and
 * access points with this model as their parent. It then fills two status lists: Statuses for the
 * site side and ToolboxStatuses for the toolbox side. From those lists it derives IsAuthExpired,
 * IsCreateUserRequired and IsDeviceInitialized. Changing either of the first two flags recomputes
 * AuthenticationStatus from them together with Authorized, SiteAuthorized and UserName.
 * GetAuthenticationStatus then simplifies that value when the device is viewed from a different
 * site.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Serenity.Interfaces;
using DeviceState = Dranetia.Phoenix.Common.Model.DeviceState;
using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;

using DataSourceType = Dranetia.Phoenix.Common.Model.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
  public class DrareDorDeviceModel : DeviceModel, ICanConfig, ISourceTag, ICloneable<DrareDorDeviceModel>, IAnalyticsLicenseSupport
  {
    private string _webUrl = string.Empty;


    /// <summary>
    /// The child lists are readonly ObservableCollections, so a binding made once keeps seeing
    /// every later change. For the same reason, UpdateDeviceDetailsFrom clears and refills these
    /// lists instead of replacing them.
    /// </summary>
    private readonly IList<DrareDorDataSourceModel> _dataSources = new ObservableCollection<DrareDorDataSourceModel>();
    private readonly IList<DrareDorAlarmInputModel> _alarmInputs = new ObservableCollection<DrareDorAlarmInputModel>();
    private readonly IList<DrareDorRelayOutputModel> _relayOutputs = new ObservableCollection<DrareDorRelayOutputModel>();
    private readonly IList<DrareDorAccessPointModel> _accessPoints = new ObservableCollection<DrareDorAccessPointModel>();

    /// <summary>
    /// Unlike the child lists, the status lists can be replaced through their setters.
    /// UpdateDeviceDetailsFrom does this, and a caller may even assign null, which is why the
    /// status-reading properties guard with ?. and ?? false.
    /// </summary>
    private IList<Dranetia.Serenity.Interfaces.DeviceStatus> _statuses = new ObservableCollection<Dranetia.Serenity.Interfaces.DeviceStatus>();
    private IList<Dranetia.Serenity.Interfaces.DeviceStatus> _toolboxStatuses = new ObservableCollection<Dranetia.Serenity.Interfaces.DeviceStatus>();


    private bool _deviceContainsMultipleDataSources = false;
    private bool _isDetailsVisible = false;
    private DeviceAuthenticationStatus _authenticationStatus;
    /// <summary>
    /// Starts true, so a freshly built device counts as having all data sources enabled until
    /// something sets this otherwise.
    /// </summary>
    private bool _isAllDataSourcesEnabled = true;
    private bool _isIdInconsistent;
    private bool _isIpInconsistent;
    private bool _isAuthExpired;
    private bool _isCreateUserRequired;
    private string _driverDisplayName;
    private bool _isDeviceInitialized;
    private bool _isSourceAvailable = true;
    /// <summary>
    /// Null means no initialization reason is known; the Is...Unsupported and Is...Unknown checks
    /// below treat null as false.
    /// </summary>
    private DeviceInitializationStatusReason? _initializationStatusReason;

    /// <summary>
    /// Keyed by licensable feature name. The gRPC constructor fills it with Add, so a duplicate
    /// feature key in the record throws from Dictionary.Add and ends construction.
    /// </summary>
    public IDictionary<string, DeviceLicenseModel> Licenses { get; internal set; } = new Dictionary<string, DeviceLicenseModel>();

    public DrareDorDeviceModel(Draredor.Device device)
    {
      // A null record leaves the model in whatever state Clear establishes and skips all the
      // mapping below.
      if (device == null)
      {
        Clear();
        return;
      }

      // Convert the string to datetime object.
      if (!string.IsNullOrEmpty(device.DateAdded))
      {
        DateTimeOffset addedDateTimeOffset;
        // If the text does not parse, DateAdded keeps its prior value. When it does parse,
        // DateTime keeps the clock time as written and drops the offset, with no conversion to
        // local time or UTC.
        if (DateTimeOffset.TryParse(device.DateAdded, out addedDateTimeOffset))
        {
          DateAdded = addedDateTimeOffset.DateTime;
        }
      }

      LocallyDiscovered = device.LocallyDiscovered;
      DeviceID = device.Id;
      SiteDeviceId = device.SiteDeviceId;
      SiteId = device.SiteId;
      DeviceState = GetDeviceState(device.State);
      DeviceSiteState = GetDeviceState(device.SiteState);
      DeviceType = GetDeviceType(device.Type);
      DriverData = device.DriverData;
      DriverType = device.DriverId;
      Name = device.Name;
      Port = device.Port;
      IPAddress = device.Ip;
      Hostname = device.Hostname;
      MacAddress = device.Mac;
      UserName = device.Username;
      // The comparison with true turns a missing value into false, so after this constructor
      // Authorized is never null. SiteAuthorized, by contrast, is copied as-is and may stay null,
      // which selects the second branch of UpdateAuthenticationStatus.
      Authorized = device.Authorized == true;
      SiteAuthorized = device.SiteAuthorized;
      SiteAllowsDelete = device.SiteAllowsDelete == true;
      Commissioned = device.Commissioned == true;
      Model = device.Model;
      SN = device.Serial;
      SWVersion = device.Version;
      Vendor = device.Vendor;
      WebUrl = device.WebappUrl;
      IsIdInconsistent = device.IdInconsistent == true;
      // This flag is read from the toolbox Status list, not from SiteStatus.
      IsIpInconsistent = device.Status.Any(status => status == Draredor.Device.Types.Status.IpInconsistent);
      // Only the first reason in the list is used. When the list itself is null, the ?. yields
      // null and the mapping returns null.
      InitializationStatusReason = GetDeviceInitializationStatusReason(device.InitializationStatusReason?.FirstOrDefault());
      IconName = string.Empty;
      

      // Each child model receives this device as its parent, so children must be created after the
      // scalar fields they may read have been set.
      foreach (Draredor.DataSource datasource in device.Source)
      {
        DataSources.Add(new DrareDorDataSourceModel(datasource, this));
      }

      foreach (Draredor.AlarmInput alarmInput in device.Alarm)
      {
        AlarmInputs.Add(new DrareDorAlarmInputModel(alarmInput, this));
      }

      foreach (Draredor.RelayOutput relayOutput in device.Relay)
      {
        RelayOutputs.Add(new DrareDorRelayOutputModel(relayOutput, this));
      }

      foreach (Draredor.AccessPoint accessPoint in device.AccessPoint)
      {
        AccessPoints.Add(new DrareDorAccessPointModel(accessPoint, this));
      }

      // SiteStatus feeds Statuses and Status feeds ToolboxStatuses. A value the converter rejects,
      // such as Error, throws ArgumentException; it is logged at info level and skipped, so one
      // bad status does not abort construction.
      foreach (Draredor.Device.Types.Status status in device.SiteStatus)
      {
        try
        {
          Statuses.Add(ConvertGrpcStatusToDeviceStatus(status));
        }
        catch (Exception ex)
        {
          Dranetia.Phoenix.Common.Logging.Log.InfoException(ex);
        }
      }

      foreach (Draredor.Device.Types.Status status in device.Status)
      {
        try
        {
          ToolboxStatuses.Add(ConvertGrpcStatusToDeviceStatus(status));
        }
        catch (Exception ex)
        {
          Dranetia.Phoenix.Common.Logging.Log.InfoException(ex);
        }
      }

      foreach (var license in device.Licenses)
      {
        Licenses.Add(license.LicensableFeature, new DeviceLicenseModel(license.LicensableFeature, license.Licensed, license.RemainingHours, license.ActivationDate));
      }

      // These flags must be computed after both lists are filled. The IsAuthExpired and
      // IsCreateUserRequired setters call UpdateAuthenticationStatus, which reads the Authorized,
      // SiteAuthorized and UserName values set above.
      IsAuthExpired = Statuses.Any(status => status == Serenity.Interfaces.DeviceStatus.AccessDenied) || ToolboxStatuses.Any(status => status == Serenity.Interfaces.DeviceStatus.AccessDenied);

      IsCreateUserRequired = Statuses.Any(status => status == Serenity.Interfaces.DeviceStatus.DefaultSetup) || ToolboxStatuses.Any(status => status == Serenity.Interfaces.DeviceStatus.DefaultSetup);

      // Two empty lists give true. Only an InitFailed entry in either list makes this false.
      IsDeviceInitialized = !(Statuses.Any(status => status == Serenity.Interfaces.DeviceStatus.InitFailed) || ToolboxStatuses.Any(status => status == Serenity.Interfaces.DeviceStatus.InitFailed));
    }
    
    /// <summary>
    /// Leaves every field at its initializer: empty child, status and license collections,
    /// IsAllDataSourcesEnabled and IsSourceAvailable true, and every other flag false.
    /// </summary>
    public DrareDorDeviceModel() 
    {
    }

    /// <summary>
    /// Convert 1 gRPC device status into 1 Serenity device status
    /// </summary>
    /// <exception cref="ArgumentException"></exception>
    private Dranetia.Serenity.Interfaces.DeviceStatus ConvertGrpcStatusToDeviceStatus(Draredor.Device.Types.Status grpcStatus)
    {
      switch (grpcStatus)
      {
        case Draredor.Device.Types.Status.Initializing:
          return Serenity.Interfaces.DeviceStatus.Initializing;
        case Draredor.Device.Types.Status.Unauthenticated:
          return Serenity.Interfaces.DeviceStatus.Unauthenticated;
        case Draredor.Device.Types.Status.IpInconsistent:
          return Serenity.Interfaces.DeviceStatus.NotAvailable;
        case Draredor.Device.Types.Status.AuthExpired:
          return Serenity.Interfaces.DeviceStatus.AccessDenied;
        case Draredor.Device.Types.Status.UserRequired:
          return Serenity.Interfaces.DeviceStatus.DefaultSetup;
        case Draredor.Device.Types.Status.FailedToInitialize:
          return Serenity.Interfaces.DeviceStatus.InitFailed;
        default:
          //Purposefully do NOT include Draredor.Device.Types.Status.Error to this list
          throw new ArgumentException($"Couldn't convert GRPC device status {grpcStatus}",nameof(grpcStatus));
      }
    }

    public DrareDorDeviceModel(string siteId, ISerDevice device)
    {
      // As in the gRPC constructor, a null device only clears the model.
      if (device == null)
      {
        Clear();
        return;
      }

      DateAdded = device.Discovered;
      LocallyDiscovered = false;
      // A device of the site's feed is added to that site (enabling its sources and replacing it need that).
      IsAdded = true;
      SiteId = siteId;
      // A site device has a single state, so both the toolbox and site states come from it. The
      // string overload maps "Online" (in any letter case) to Online and every other string,
      // including null, to Authorizing rather than Offline.
      DeviceState = DeviceSiteState = GetDeviceState(device.State);
      DeviceType = GetDeviceType(device.DeviceType);
      DriverData = device.DriverData;
      DriverType = device.DriverType;
      // The site feed carries one id, so DeviceID and SiteDeviceId are always equal for a model
      // built here.
      DeviceID = SiteDeviceId = device.Id;
      Name = device.Name;
      Port = device.Port;
      IPAddress = device.Ip;
      Hostname = device.Hostname;
      MacAddress = device.MacAddress;
      Commissioned = device.Commissioned;
      Model = device.Model;
      Vendor = device.Vendor;
      SN = device.Serial;
      SWVersion = device.Version;
      UserName = device.Username;
      // A missing web app URL leaves WebUrl null rather than empty.
      WebUrl = device.WebAppUrl?.ToString();

      IsIdInconsistent = IsIpInconsistent = false;
      SiteAllowsDelete = device.HasDeletePermission;
      InitializationStatusReason = device.DeviceInitializationStatusReason;

      DataSources.AddRange(from datasource in device.EmbeddedDataSources
                           select new DrareDorDataSourceModel(datasource, this, false));

      AlarmInputs.AddRange(from alarmInput in device.EmbeddedAlarmInputs
                           select new DrareDorAlarmInputModel(alarmInput, this));

      RelayOutputs.AddRange(from relayOutput in device.EmbeddedRelayOutputs
                            select new DrareDorRelayOutputModel(relayOutput, this));

      AccessPoints.AddRange(from accessPoint in device.EmbeddedAccessPoints
                            select new DrareDorAccessPointModel(accessPoint, this));

      // Phase II: populate license data structure
      Licenses.AddRange(device.GetDeviceLicenseModels());

      // The feed has only one status list, so both lists receive identical copies. The OR checks
      // below therefore effectively test a single list.
      Statuses.AddRange(device.Status);
      ToolboxStatuses.AddRange(device.Status);

      IsAuthExpired = Statuses.Any(status => status == Serenity.Interfaces.DeviceStatus.AccessDenied) || ToolboxStatuses.Any(status => status == Serenity.Interfaces.DeviceStatus.AccessDenied);

      IsCreateUserRequired = Statuses.Any(status => status == Serenity.Interfaces.DeviceStatus.DefaultSetup) || ToolboxStatuses.Any(status => status == Serenity.Interfaces.DeviceStatus.DefaultSetup);

      IsDeviceInitialized = !(Statuses.Any(status => status == Serenity.Interfaces.DeviceStatus.InitFailed) || ToolboxStatuses.Any(status => status == Serenity.Interfaces.DeviceStatus.InitFailed));

      // Example: if the statuses hold only Initializing, all four conditions pass, so Authorized
      // and SiteAuthorized are both true. Adding Unauthenticated makes both false. These are
      // assigned after the flag setters, so any UpdateAuthenticationStatus those setters triggered
      // saw the Authorized value from before this line.
      SiteAuthorized = Authorized = !IsAuthExpired && !IsCreateUserRequired && IsDeviceInitialized && !Statuses.Any(status => status == Serenity.Interfaces.DeviceStatus.Unauthenticated);
      IconName= string.Empty;
    }
    public DrareDorDeviceModel(DrareDorDeviceModel source)
    {
      // Builds a copy through UpdateDeviceDetailsFrom. The explicit Clone uses this constructor,
      // so a clone follows exactly that method's sharing rules.
      if (source != null)
      {
        UpdateDeviceDetailsFrom(source);
      }
      else
      {
        Clear();
      }
    }

    public string WebUrl
    {
      get { return _webUrl; }
      set { Set(ref _webUrl, value); }
    }

    public IList<DrareDorDataSourceModel> DataSources
    {
      get { return _dataSources; }
    }

    public IList<DrareDorAlarmInputModel> AlarmInputs
    {
      get { return _alarmInputs; }
    }

    public IList<DrareDorRelayOutputModel> RelayOutputs
    {
      get { return _relayOutputs; }
    }

    public IList<DrareDorAccessPointModel> AccessPoints
    {
      get { return _accessPoints; }
    }

    public string DataSourceDetails { get; set; }

    public string ID
    {
      get
      {
        return DeviceID;
      }
    }

   
    /// <summary>
    /// Gets the device's DataSource ID expected by RTSP protocol when taking snapshots from the device.
    /// </summary>
    public string IDForSnapshot
    {
      get
      {
        // The first data source of type OM supplies the snapshot id. With no such source the
        // result is null.
        DrareDorDataSourceModel snapshotDataSource =
           DataSources?.FirstOrDefault(dataSource => dataSource.Type == DataSourceType.OM);
        return snapshotDataSource?.DataSourceID;
      }
    }

    // Returns the device's custom name, or its ip address when it has no name.
    public string DisplayName 
    { 
      get 
      {
        return Name.HasValue() ? Name : IPAddress;
      }
    }
        
    /// <summary>
    /// Gets a value that returns the Device name with the IP address appended
    /// </summary>
    public string DisplayNameWithIP
    {
      get
      {
        // When Name is empty, DisplayName already equals IPAddress, so the address is not
        // repeated. A named device shows as its name followed by the address in parentheses; a
        // blank address shows the name alone.
        if (!DisplayName.Equals(this.IPAddress) && !string.IsNullOrWhiteSpace(this.IPAddress))
        {
          return DisplayName + " (" + this.IPAddress + ")";
        }
        return DisplayName;
      }
    }  

    public IEnumerable<DataSourceInfoStatusModel> InfoStatuses
    {
      get
      {
        // Always yields exactly one entry, pairing the toolbox-side state (DeviceState) with the
        // site-side state (DeviceSiteState) for this device's SiteId.
        bool toolboxDeviceStateOnline = this.DeviceState == DeviceState.Online;
        bool serverDeviceStateOnline = this.DeviceSiteState == DeviceState.Online;

        yield return new DataSourceInfoStatusModel(toolboxDeviceStateOnline, serverDeviceStateOnline, this.SiteId);
      }
    }

    /// <summary>
    /// Gets or sets a value that indicates the status of the device.
    /// </summary>
    public IList<Dranetia.Serenity.Interfaces.DeviceStatus> Statuses
    {
      get { return _statuses; }
      set { Set(ref _statuses, value); }
    }

    /// <summary>
    /// Gets or sets a value that indicates the status of the device, but computed by only toolbox server API.
    /// </summary>
    public IList<Dranetia.Serenity.Interfaces.DeviceStatus> ToolboxStatuses
    {
      get { return _toolboxStatuses; }
      set { Set(ref _toolboxStatuses, value); }
    }

    /// <summary>
    /// Gets or Sets the device's DataStorage ID.
    /// </summary>
    public string DataStorageId { get; set; }

    public bool DeviceContainsMultipleDataSources
    {
      get { return _deviceContainsMultipleDataSources; }
      set
      {
        // Compares before assigning, so a change notification is raised only when the value
        // actually changes.
        if (_deviceContainsMultipleDataSources != value)
        {
          _deviceContainsMultipleDataSources = value;
          NotifyPropertyChanged(nameof(DeviceContainsMultipleDataSources));
        }
      }
    }    

    // A device has no parent device, so there is no parent ID.
    public string ParentDeviceID
    {
      get
      {
        return null; // Intentionally returning null - see comment above.
      }
    }

    public bool IsDetailsVisible
    {
      get
      {
        return _isDetailsVisible;
      }
      set
      {
        Set(ref _isDetailsVisible, value);
      }
    }

    public bool AutoCommission { get; set; }

    public DeviceAuthenticationStatus AuthenticationStatus
    {
      get
      {
        return _authenticationStatus;
      }
      set
      {
        Set(ref _authenticationStatus, value);
      }
    }

    public bool IsAllDataSourcesEnabled
    {
      get
      {
        return _isAllDataSourcesEnabled;
      }
      set
      {
        Set(ref _isAllDataSourcesEnabled, value);
      }
    }

    #region ISourceTag

    /// <summary>
    /// The ISourceTag members present the device as a tag source. Its id is DeviceID and its name
    /// is DisplayName; it carries no property text or icon, so the name with property equals the
    /// plain name.
    /// </summary>
    public string SourceID
    {
      get
      {
        return DeviceID;
      }
    }

    public string SourceName
    {
      get { return DisplayName; }
    }

    public string SourceProperty
    {
      get
      {
        return string.Empty;
      }
    }

    public string SourceNameWithProperty
    {
      get
      {
        return DisplayName;
      }
    }

    public string SourceImageIconName
    {
      get
      {
        return string.Empty;
      }
    }

    public bool IsSourceAvailable
    {
      get { return _isSourceAvailable; }
      set { Set(ref _isSourceAvailable, value); }
    }

    #endregion

    public bool IsIdInconsistent
    {
      get
      {
        return _isIdInconsistent;
      }
      set
      {
        Set(ref _isIdInconsistent, value);
      }
    }

    public bool IsIpInconsistent
    {
      get
      {
        return _isIpInconsistent;
      }
      set
      {
        Set(ref _isIpInconsistent, value);
      }
    }

    public bool IsAuthExpired
    {
      get
      {
        return _isAuthExpired;
      }
      set
      {
        // Recomputes AuthenticationStatus only when Set returns true. Assigning the value the flag
        // already holds leaves the status untouched.
        if (Set(ref _isAuthExpired, value))
        {
          UpdateAuthenticationStatus();
        }
      }
    }

    public bool IsCreateUserRequired
    {
      get
      {
        return _isCreateUserRequired;
      }
      set
      {
        if (Set(ref _isCreateUserRequired, value))
        {
          UpdateAuthenticationStatus();
        }
      }
    }

    public bool CanBeRecorded
    {
      // Only Encoder and Camera qualify. Other video types, such as IpCamera, return false.
      get { return (DeviceType == DeviceType.Encoder) || (DeviceType == DeviceType.Camera); }
    }

    /// <summary>
    /// Gets or sets a value indicating if the device can be deleted, the user deleting devices
    /// needs to hold this right.
    /// </summary>
    public bool SiteAllowsDelete { get; private set; }

    /// <summary>
    /// Gets a value indicating if the device is being deleted or not.
    /// </summary>
    public bool Deleting { get; internal set; } = false;

    public string DriverDisplayName
    {
      get { return _driverDisplayName; }
      set { Set(ref _driverDisplayName, value); }
    }

    public bool IsInitializing
    {
      get
      {
        // Device Statuses
        var deviceSiteStatusInitializing = Statuses?.Contains(Dranetia.Serenity.Interfaces.DeviceStatus.Initializing) ?? false;
        var deviceStatusInitializing = ToolboxStatuses?.Contains(Dranetia.Serenity.Interfaces.DeviceStatus.Initializing) ?? false;
        return deviceSiteStatusInitializing || deviceStatusInitializing;
      }
    }

    public bool IsFailedToInitialize
    {
      get
      {
        // Unlike IsDeviceInitialized, which is stored, this value is recomputed from the current
        // lists on every read.
        var deviceSiteStatusFailedToInitialize = Statuses?.Contains(Dranetia.Serenity.Interfaces.DeviceStatus.InitFailed) ?? false;
        var deviceStatusFailedToInitialize = ToolboxStatuses?.Contains(Dranetia.Serenity.Interfaces.DeviceStatus.InitFailed) ?? false;
        return deviceSiteStatusFailedToInitialize || deviceStatusFailedToInitialize;
      }
    }

    public bool IsDeviceUnsupported
    {
      get
      {
        // Only the site-side Statuses list is checked here; an InitFailed entry in ToolboxStatuses
        // alone does not count. The reason must also be exactly DeviceUnsupported.
        var deviceUnsupported = Statuses?.Contains(Dranetia.Serenity.Interfaces.DeviceStatus.InitFailed) ?? false;
        if (deviceUnsupported && InitializationStatusReason != null)
        {
          return InitializationStatusReason.Equals(DeviceInitializationStatusReason.DeviceUnsupported);
        }
        return false;
      }
    }
    
    
    public bool IsDeviceTruelyUnknown
    {
      get
      {
        // Follows the same rule as IsDeviceUnsupported, but requires the reason Unknown. A null
        // reason gives false even when initialization failed.
        var deviceTruelyUnknown = Statuses?.Contains(Dranetia.Serenity.Interfaces.DeviceStatus.InitFailed) ?? false;
        if (deviceTruelyUnknown && InitializationStatusReason != null)
        {
          return InitializationStatusReason.Equals(DeviceInitializationStatusReason.Unknown);
        }
        return false;
      }
    }

    public bool NeedsCredentialsToInitialize
    {
      get
      {
        // The gRPC mapping can only produce Unknown, DeviceUnsupported, Connection or null, so a
        // Credentials reason can come only from the site feed or from a copy.
        var needCredentialsToInitialize = InitializationStatusReason == DeviceInitializationStatusReason.Credentials;
        if (needCredentialsToInitialize)
        {
          return true;
        }

        // Secondary check for external device statuses
        var deviceAccessDenied = Statuses?.Contains(Dranetia.Serenity.Interfaces.DeviceStatus.Unauthenticated) ?? false;
        var deviceFailedToInit = Statuses?.Contains(Dranetia.Serenity.Interfaces.DeviceStatus.InitFailed) ?? false;
        return deviceAccessDenied && deviceFailedToInit;

      }
  }

    public bool IsDeviceInitialized
    {
      get { return _isDeviceInitialized; }
      set { Set(ref _isDeviceInitialized, value); }
    }

    public DeviceInitializationStatusReason? InitializationStatusReason
    {
      get { return _initializationStatusReason; }
      set { Set(ref _initializationStatusReason, value); }
    }

    bool IAnalyticsLicenseSupport.Commissioned => Commissioned;

    /// <summary>
    /// Supports only means the device reports the feature. The matching Has...License property
    /// below also requires that feature's entry to be marked Licensed.
    /// </summary>
    public bool SupportsDranetiaVideoAnalytics => Licenses?.ContainsKey(DNNAnalyticsExtensions.DRANETIA_VIDEO_ANALYTICS_FEATURE_KEY) ?? false;

    public bool SupportsAdvancedAnalytics => Licenses?.ContainsKey(DNNAnalyticsExtensions.ADVANCED_ANALYTICS_FEATURE_KEY) ?? false;

    public bool HasDranetiaVideoAnalyticsLicense
    {
      get
      {
        if (SupportsDranetiaVideoAnalytics)
        {
          // Safe from a missing key because SupportsDranetiaVideoAnalytics has just confirmed it.
          // A null entry reads as not licensed.
          return Licenses[DNNAnalyticsExtensions.DRANETIA_VIDEO_ANALYTICS_FEATURE_KEY]?.Licensed ?? false;
        }

        return false;
      }
    }

    public bool HasAdvancedAnalyticsLicense
    {
      get
      {
        if (SupportsAdvancedAnalytics)
        {
          return Licenses[DNNAnalyticsExtensions.ADVANCED_ANALYTICS_FEATURE_KEY]?.Licensed ?? false;
        }

        return false;
      }
    }

    public void UpdateDeviceDetailsFrom(DrareDorDeviceModel deviceDetails)
    {
      // A null argument leaves this model unchanged.
      if (deviceDetails != null)
      {
        LocallyDiscovered = deviceDetails.LocallyDiscovered;
        DateAdded = deviceDetails.DateAdded;
        DeviceState = deviceDetails.DeviceState;
        DeviceSiteState = deviceDetails.DeviceSiteState;
        DeviceType = deviceDetails.DeviceType;
        Name = deviceDetails.Name;
        IPAddress = deviceDetails.IPAddress;
        Hostname = deviceDetails.Hostname;
        MacAddress = deviceDetails.MacAddress;
        DeviceID = deviceDetails.DeviceID;
        DriverData = deviceDetails.DriverData;
        DriverType = deviceDetails.DriverType;
        SiteId = deviceDetails.SiteId;
        SiteDeviceId = deviceDetails.SiteDeviceId;
        UserName= deviceDetails.UserName;
        Authorized= deviceDetails.Authorized;
        SiteAuthorized= deviceDetails.SiteAuthorized;
        Commissioned = deviceDetails.Commissioned;
        Model = deviceDetails.Model;
        SN = deviceDetails.SN;
        SWVersion = deviceDetails.SWVersion;
        Vendor = deviceDetails.Vendor;
        WebUrl = deviceDetails.WebUrl;
        // The copied AuthenticationStatus may be overwritten at the end of this method if the
        // recomputed auth flags differ from this model's current ones.
        AuthenticationStatus = deviceDetails.AuthenticationStatus;
        IsIdInconsistent = deviceDetails.IsIdInconsistent;
        // The status lists are rebuilt as new collections, so later edits to the source's lists do
        // not reach this model.
        Statuses = new ObservableCollection<Dranetia.Serenity.Interfaces.DeviceStatus>(deviceDetails.Statuses);
        ToolboxStatuses = new ObservableCollection<Dranetia.Serenity.Interfaces.DeviceStatus>(deviceDetails.ToolboxStatuses);
        IsIpInconsistent = deviceDetails.IsIpInconsistent;
        Thumb = deviceDetails.Thumb;
        Port = deviceDetails.Port;
        Channel = deviceDetails.Channel;
        License = deviceDetails.License;
        Recorder = deviceDetails.Recorder;
        VXSystem = deviceDetails.VXSystem;
        IsAddedToServer = deviceDetails.IsAddedToServer;
        IsSourceAvailable = deviceDetails.IsSourceAvailable;
        IsAllDataSourcesEnabled = deviceDetails.IsAllDataSourcesEnabled;
        AutoCommission = deviceDetails.AutoCommission;
        IsDetailsVisible = deviceDetails.IsDetailsVisible;
        DeviceContainsMultipleDataSources = deviceDetails.DeviceContainsMultipleDataSources;
        DataStorageId = deviceDetails.DataStorageId;
        DataSourceDetails = deviceDetails.DataSourceDetails;
        SiteAllowsDelete = deviceDetails.SiteAllowsDelete;
        DriverDisplayName = deviceDetails.DriverDisplayName;
        IsDeviceInitialized = deviceDetails.IsDeviceInitialized;
        InitializationStatusReason = deviceDetails.InitializationStatusReason;

        // The child lists are readonly, so they are emptied and refilled in place, keeping any
        // existing bindings attached.
        DataSources.Clear();
        AlarmInputs.Clear();
        RelayOutputs.Clear();
        AccessPoints.Clear();
        Licenses.Clear();

        // Data sources are added as the same instances the source holds, while alarm inputs, relay
        // outputs and access points are copied through their copy constructors.
        foreach (DrareDorDataSourceModel dataSource in deviceDetails.DataSources)
        {
          DataSources.Add(dataSource);
        }

        foreach (DrareDorAlarmInputModel alarmInput in deviceDetails.AlarmInputs)
        {
          AlarmInputs.Add(new DrareDorAlarmInputModel(alarmInput));
        }

        foreach (DrareDorRelayOutputModel relayOutput in deviceDetails.RelayOutputs)
        {
          RelayOutputs.Add(new DrareDorRelayOutputModel(relayOutput));
        }

        foreach (DrareDorAccessPointModel accessPoint in deviceDetails.AccessPoints)
        {
          AccessPoints.Add(new DrareDorAccessPointModel(accessPoint));
        }

        // Each pair keeps the source's DeviceLicenseModel object. A later change to an entry, such
        // as OnLicenseApplied, is therefore seen through both models.
        foreach (var license in deviceDetails.Licenses)
        {
          this.Licenses.Add(license);
        }

        // These two flags are derived from the copied lists rather than copied.
        // IsDeviceInitialized is copied as stored, not recomputed.
        IsAuthExpired = Statuses.Any(status => status == Serenity.Interfaces.DeviceStatus.AccessDenied) || ToolboxStatuses.Any(status => status == Serenity.Interfaces.DeviceStatus.AccessDenied);

        IsCreateUserRequired = Statuses.Any(status => status == Serenity.Interfaces.DeviceStatus.DefaultSetup) || ToolboxStatuses.Any(status => status == Serenity.Interfaces.DeviceStatus.DefaultSetup);
      }      
    }

    public override void UpdateAuthenticationStatus()
    {
      // Priority runs create-user first, then expired authentication, then the
      // Authorized/SiteAuthorized combinations. When Authorized is null, AuthenticationStatus
      // keeps its previous value.
      if (IsCreateUserRequired)
      {
        AuthenticationStatus = DeviceAuthenticationStatus.CreateUserRequired;
      }
      else if(IsAuthExpired)
      {
        AuthenticationStatus = DeviceAuthenticationStatus.AuthExpired;
      }
      else if (Authorized != null)
      {
        if(SiteAuthorized != null)
        {
          // Example: Authorized true with SiteAuthorized false gives AuthorizedOnVxToolbox. Both
          // true with a user name gives Authorized; both true without one gives
          // OpenAuthentication. Both false gives Unauthenticated.
          if (Authorized == true && SiteAuthorized == false)
          {
            AuthenticationStatus = DeviceAuthenticationStatus.AuthorizedOnVxToolbox;
          }
          else if (Authorized == false && SiteAuthorized == true)
          {
            AuthenticationStatus = DeviceAuthenticationStatus.AuthorizedOnVxSystem;
          }
          else if (Authorized == true && SiteAuthorized == true && UserName.HasValue())
          {
            AuthenticationStatus = DeviceAuthenticationStatus.Authorized;
          }
          else if (Authorized == true && SiteAuthorized == true && UserName.IsNullOrEmpty())
          {
            AuthenticationStatus = DeviceAuthenticationStatus.OpenAuthentication;
          }
          else
          {
            AuthenticationStatus = DeviceAuthenticationStatus.Unauthenticated;
          }
        }
        else
        {
          // With no site-side answer, only the toolbox Authorized flag and the presence of a user
          // name decide the result.
          if (UserName.IsNullOrEmpty() && Authorized == true)
          {
            AuthenticationStatus = DeviceAuthenticationStatus.OpenAuthentication;
          }
          else if (UserName.HasValue() && Authorized == true)
          {
            AuthenticationStatus = DeviceAuthenticationStatus.Authorized;
          }
          else
          {
            AuthenticationStatus = DeviceAuthenticationStatus.Unauthenticated;
          }
        }
      }
    }

    public DeviceAuthenticationStatus GetAuthenticationStatus(string selectedSiteId)
    {
      // The static string.Equals treats two nulls as equal, so a null SiteId matches a null
      // selection and the stored status is returned.
      if(!string.Equals(SiteId, selectedSiteId))
      {
        if(IsCreateUserRequired)
        {
          return DeviceAuthenticationStatus.CreateUserRequired;
        }

        if (IsAuthExpired)
        {
          return DeviceAuthenticationStatus.AuthExpired;
        }

        // Seen from another site, the toolbox-only and site-only variants collapse.
        // AuthorizedOnVxToolbox becomes Authorized, and AuthorizedOnVxSystem becomes
        // Unauthenticated. Values not named here, such as OpenAuthentication, fall through
        // unchanged.
        if (AuthenticationStatus == DeviceAuthenticationStatus.Authorized || AuthenticationStatus == DeviceAuthenticationStatus.AuthorizedOnVxToolbox)
        {
          return DeviceAuthenticationStatus.Authorized;
        }

        if (AuthenticationStatus == DeviceAuthenticationStatus.Unauthenticated ||
          AuthenticationStatus == DeviceAuthenticationStatus.AuthorizedOnVxSystem)
        {
          return DeviceAuthenticationStatus.Unauthenticated;
        }
      }
      
      return AuthenticationStatus;
    }

    private DeviceState GetDeviceState(Draredor.Device.Types.State devicestate)
    {
      // Every gRPC state other than Online, including unknown values, maps to Offline.
      switch (devicestate)
      {
        case Draredor.Device.Types.State.Online:
          return DeviceState.Online;

        default:
          return DeviceState.Offline;
      }
    }

    private DeviceInitializationStatusReason? GetDeviceInitializationStatusReason(Draredor.Device.Types.InitializationStatusReason? deviceInitializationFailedReason)
    {
      // UnknownReason, NotSupported and ConnectFailed are the only mapped values. Any other value,
      // like a null argument, returns null.
      if (deviceInitializationFailedReason != null)
      {
        switch (deviceInitializationFailedReason)
        {
          case Draredor.Device.Types.InitializationStatusReason.UnknownReason:
            return DeviceInitializationStatusReason.Unknown;

          case Draredor.Device.Types.InitializationStatusReason.NotSupported:
            return DeviceInitializationStatusReason.DeviceUnsupported;

          case Draredor.Device.Types.InitializationStatusReason.ConnectFailed:
            return DeviceInitializationStatusReason.Connection;
        }
      }
      return null;
    }


    private DeviceState GetDeviceState(string devicestate)
    {
      if (string.Compare(devicestate, "Online", true) == 0)
      {
        return DeviceState.Online;
      }
      else
      {
        return DeviceState.Authorizing;
      }
    }

    private DeviceType GetDeviceType(Draredor.Device.Types.Type deviceType)
    {
      // The gRPC record distinguishes only these four types; anything else becomes Unknown.
      switch (deviceType)
      {
        case Draredor.Device.Types.Type.Encoder: return DeviceType.Encoder;
        case Draredor.Device.Types.Type.Decoder: return DeviceType.Decoder;
        case Draredor.Device.Types.Type.Camera: return DeviceType.Camera;
        case Draredor.Device.Types.Type.Recorder: return DeviceType.Recorder;
        case Draredor.Device.Types.Type.Unknown:
        default: return DeviceType.Unknown;
      }
    }

    /// <summary>
    /// This is the site-feed mapping, which is public and static. Most names carry over directly,
    /// except IoBox becomes IO and Adc/FailedAdc become ADC/FailedADC; unlisted values give
    /// Unknown.
    /// </summary>
    public static DeviceType GetDeviceType(Dranetia.Serenity.Interfaces.DeviceType deviceType)
    {
      switch (deviceType)
      {
        case Serenity.Interfaces.DeviceType.Vms: return DeviceType.Vms;
        case Serenity.Interfaces.DeviceType.Vx1600: return DeviceType.Vx1600;
        case Serenity.Interfaces.DeviceType.Encoder: return DeviceType.Encoder;
        case Serenity.Interfaces.DeviceType.Decoder: return DeviceType.Decoder;
        case Serenity.Interfaces.DeviceType.IoBox: return DeviceType.IO;
        case Serenity.Interfaces.DeviceType.Camera: return DeviceType.Camera;
        case Serenity.Interfaces.DeviceType.Adc: return DeviceType.ADC;
        case Serenity.Interfaces.DeviceType.FailedAdc: return DeviceType.FailedADC;
        case Serenity.Interfaces.DeviceType.Viewer: return DeviceType.Viewer;
        case Serenity.Interfaces.DeviceType.Switcher: return DeviceType.Switcher;
        case Serenity.Interfaces.DeviceType.Ptz: return DeviceType.Ptz;
        case Serenity.Interfaces.DeviceType.Data: return DeviceType.Data;
        case Serenity.Interfaces.DeviceType.Control: return DeviceType.Control;
        case Serenity.Interfaces.DeviceType.NetworkPlayer: return DeviceType.NetworkPlayer;
        case Serenity.Interfaces.DeviceType.CloudFound: return DeviceType.CloudFound;
        case Serenity.Interfaces.DeviceType.IpCamera: return DeviceType.IpCamera;
        case Serenity.Interfaces.DeviceType.IP: return DeviceType.IP;
        case Serenity.Interfaces.DeviceType.ANALOG: return DeviceType.ANALOG;
        case Serenity.Interfaces.DeviceType.SPECIAL_IP: return DeviceType.SPECIAL_IP;
        case Serenity.Interfaces.DeviceType.Unknown:
        default: return DeviceType.Unknown;
      }
    }

    public override string ToString()
    {
      return "Device: " + DisplayName;
    }

    protected override void OnPropertyChanged(string propertyName)
    {
      // DisplayName is computed from Name and IPAddress, so their changes are re-announced under
      // DisplayName for anything bound to it. DisplayNameWithIP and SourceName get no separate
      // notification.
      if (propertyName == nameof(Name) || propertyName == nameof(IPAddress))
      {
        NotifyPropertyChanged(nameof(DisplayName));
      }
    }

    public bool IsFilterByText(string filterText)
    {
      // Matches a case-insensitive substring, using the current culture, against any of seven
      // fields. A filter that is empty after trimming matches every device that has at least one
      // non-empty field, because IndexOf of an empty string returns 0.
      filterText = filterText.Trim();
      return FilterByField(this.DisplayName, filterText) || FilterByField(this.IPAddress, filterText) || FilterByField(this.SWVersion, filterText) ||
             FilterByField(this.DeviceID, filterText) || FilterByField(this.Vendor, filterText) || FilterByField(this.Model, filterText) || FilterByField(this.SN, filterText);
    }

    private bool FilterByField(string fieldValue, string filterText)
    {
      // Empty or missing field values never match, so a device with no vendor, for example, is
      // never found by vendor text.
      return (fieldValue.HasValue() && fieldValue.IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0);
    }

    /// <summary>
    /// All access to the Clone function needs to go through the generic interface.
    /// This function is the direct implementation of the generic interface.
    /// </summary>
    DrareDorDeviceModel ICloneable<DrareDorDeviceModel>.Clone()
    {
      // The clone shares its data source instances and license objects with this model, but gets
      // its own status lists and copied alarm, relay and access point models.
      return new DrareDorDeviceModel(this);
    }
    public void OnLicenseApplied(string featureKey)
    {
      // Check if Licenses dictionary (containing all license data from toolbox) object is not null, and has a subscription to the given feature
      if (Licenses?.ContainsKey(featureKey) ?? false)
      {
        // Toolbox sends back a list of all device licenses - the given ps key will determine if it is licensed
        Licenses[featureKey].Licensed = true;
      }
      else
      {
        Log.Info($"The feature \"{featureKey}\" is not supported by the device \"{this.Name}\".");
      }
    }

    /// <summary>
    /// The ICanConfig members forward directly to the base properties of the same names.
    /// </summary>
    string ICanConfig.UserName => UserName;
    string ICanConfig.Model => Model;
    string ICanConfig.SiteId => SiteId;
    bool ICanConfig.Commissioned => Commissioned;
  }
}
