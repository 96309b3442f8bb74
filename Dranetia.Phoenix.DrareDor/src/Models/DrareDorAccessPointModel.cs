/*
 * Wraps a single access point in AccessPointModel so it can be shown on maps, configured and used
 * as a tagged source. The model is built either from a service object (ISerAccessPoint) or from a
 * Draredor.AccessPoint message, whose enum values are translated into Phoenix states, statuses and
 * types by the conversion methods. Only when a service object is held do Name and Type changes
 * write back to it, and only then do the lock, unlock, relation, device and save calls reach it.
 * Without a service object, those calls return completed tasks holding null or false. Most
 * source-information properties are read through the owning Device and are null or false when
 * Device is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Maps.Icons;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using DeviceState = Dranetia.Phoenix.Common.Model.DeviceState;
using PhoenixAccessPointStatus = Dranetia.Phoenix.Common.Model.AccessStatus;
using PhoenixAccessPointType = Dranetia.Phoenix.Common.Model.AccessPointType;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// A model that represents an <see cref="ISerAccessPoint"/>.
    /// </summary>
    public class DrareDorAccessPointModel : AccessPointModel, ICanConfig, IMapResource, ISourceTag, Interface.IOtherMapDevice
    {
        #region Constructors

        /// <summary>
        /// Leaves Device, ID and the wrapped service object null; DataSources is still the empty
        /// list from its initializer and the source counts as available.
        /// </summary>
        public DrareDorAccessPointModel()
        {
        }

        /// <summary>
        /// Because _serAccessPoint is assigned before Name and Type, their setters write the same
        /// values straight back to serAccessPoint whenever Set reports a change.
        /// </summary>
        public DrareDorAccessPointModel(ISerAccessPoint serAccessPoint, DrareDorDeviceModel device)
        {
            _isAccessPointAvailable = true;

            DataSources = new List<DrareDorDataSourceModel>();

            // With a null serAccessPoint only DataSources and availability are set; Device is left
            // null even if one was passed.
            if (serAccessPoint != null)
            {
                _serAccessPoint = serAccessPoint;

                Device = device;

                ID = serAccessPoint.ID;
                Name = serAccessPoint.Name;
                State = serAccessPoint.State;
                // Copying into a new list means later edits to this model's Status do not touch
                // the service object's collection; a null source list becomes an empty one.
                Status = serAccessPoint.Status != null ? new List<AccessStatus>(serAccessPoint.Status) : new List<AccessStatus>();
                Type = serAccessPoint.AccessType;
            }
        }

        /// <summary>
        /// No service object is kept here, so Name and Type changes stay local and the
        /// resource-access methods return completed tasks with null or false.
        /// </summary>
        public DrareDorAccessPointModel(Draredor.AccessPoint accessPoint, DrareDorDeviceModel device)
        {
            _isAccessPointAvailable = true;

            DataSources = new List<DrareDorDataSourceModel>();

            if (accessPoint != null)
            {
                Device = device;

                ID = accessPoint.Id;
                Name = accessPoint.Name;
                State = ToDeviceState(accessPoint.State);
                // Each message status is translated by ToAccessStatus, so a Propped entry stays
                // Propped and any value it does not list becomes Unknown.
                Status = accessPoint.Status != null ? new List<AccessStatus>(accessPoint.Status.Select(status => ToAccessStatus(status))) : new List<AccessStatus>();
                Type = ToAccessPointType(accessPoint.Type);
            }
        }

        /// <summary>
        /// Shares the other model's service object, so later Name or Type changes on the copy write
        /// through to the same object. DataSources and IsSourceAvailable are not copied, and a null
        /// other leaves every field at its default.
        /// </summary>
        public DrareDorAccessPointModel(DrareDorAccessPointModel other)
        {
            UpdateFrom(other);
        }

        #endregion

        #region Properties

        public IList<DrareDorDataSourceModel> DataSources { get; } = new List<DrareDorDataSourceModel>();

        /// <inheritdoc />
        public DrareDorDeviceModel Device
        {
            get { return _device; }
            set { Set(ref _device, value, nameof(Device)); }
        }

        /// <inheritdoc />
        public override string Name
        {
            get { return _name; }
            set
            {
                // Set must report a change and a service object must be held; otherwise only the
                // local value is kept.
                if (Set(ref _name, value, nameof(Name)) && _serAccessPoint != null)
                {
                    _serAccessPoint.Name = value;
                }
            }
        }

        public MapResourceType ResourceType => MapResourceType.AccessPoint;

        /// <summary>
        /// Both explicit interface Ids return the same ID as the base model.
        /// </summary>
        string IMapResource.Id => ID;
        string Interface.IOtherMapDevice.Id => ID;

        public IconTargetType MapIconTargetType
        {
            // Every type other than a gate or a door with a reader, Unknown included, is shown with the door icon.
            get { return (Type == PhoenixAccessPointType.Gate ? IconTargetType.Gate : Type == PhoenixAccessPointType.DoorWithReader ? IconTargetType.DoorWithReader : IconTargetType.Door); }
        }

        public override PhoenixAccessPointType Type
        {
            get => _type;
            set
            {
                // Same write-back rule as Name: only a change that Set reports, and only when a
                // service object is held.
                if (Set(ref _type, value, nameof(Type)) && _serAccessPoint != null)
                {
                    _serAccessPoint.AccessType = value;
                }
            }
        }

        public string IDForSnapshot => null;

        public string DisplayName => Name;
        public bool Deleting => false;

        /// <summary>
        /// Yields exactly one status. Device is read only when the sequence is enumerated, not when
        /// the property is read. Any device or site state other than Online, Unknown included, is
        /// reported as unavailable.
        /// </summary>
        public IEnumerable<DataSourceInfoStatusModel> InfoStatuses
        {
            get
            {
                var isDeviceAvailable = Device.DeviceState == DeviceState.Online;
                var isSiteConnected = Device.DeviceSiteState == DeviceState.Online;
                yield return new DataSourceInfoStatusModel(isDeviceAvailable, isSiteConnected, SiteId);
            }
        }
        /// <summary>
        /// These pass-through properties use null propagation, so each is null when Device is null,
        /// and Commissioned falls back to false.
        /// </summary>
        public string UserName => Device?.UserName;
        public string Model => Device?.Model;
        public string WebUrl => string.Empty;
        public string ParentDeviceID => Device?.DeviceID;
        public string SiteId => Device?.SiteId;
        public bool Commissioned => Device?.Commissioned ?? false;
        public IDictionary<string, DeviceLicenseModel> Licenses => null;
        public string SourceID => ID;
        public string SourceName => Name;
        public string SourceProperty => string.Empty;
        public string SourceNameWithProperty => Name;
        public string SourceImageIconName => string.Empty;

        /// <summary>
        /// Backed by _isAccessPointAvailable, which is true by default and is not copied by
        /// UpdateFrom.
        /// </summary>
        public bool IsSourceAvailable
        {
            get => _isAccessPointAvailable;
            set => Set(ref _isAccessPointAvailable, value, nameof(IsSourceAvailable));
        }
        #endregion

        #region Methods

        /// <summary>
        /// A null other is ignored. The service object is taken first so that the Name and Type
        /// assignments that follow are written back to it.
        /// </summary>
        public void UpdateFrom(DrareDorAccessPointModel other)
        {
            if (other != null)
            {
                _serAccessPoint = other._serAccessPoint;
                Device = other.Device;

                ID = other.ID;
                Name = other.Name;
                State = other.State;
                // Builds a fresh list so the two models never share one Status collection.
                Status = other.Status != null ? new List<AccessStatus>(other.Status) : new List<AccessStatus>();
                Type = other.Type;
            }
        }

        #region Conversions

        /// <summary>
        /// Active maps to Online and Inactive to Offline; any other value maps to Unknown.
        /// </summary>
        public DeviceState ToDeviceState(Draredor.AccessPoint.Types.State convertFromState)
        {
            var convertToState = DeviceState.Unknown;
            switch (convertFromState)
            {
                case Draredor.AccessPoint.Types.State.Active: convertToState = DeviceState.Online;	break;
                case Draredor.AccessPoint.Types.State.Inactive: convertToState = DeviceState.Offline; break;
                default: convertToState = DeviceState.Unknown;	break;
            }
            return convertToState;
        }

        /// <summary>
        /// Reverse of ToDeviceState. Unknown and unlisted states map to UnknownState, so a round trip
        /// keeps only Online and Offline exactly.
        /// </summary>
        public Draredor.AccessPoint.Types.State FromDeviceState(DeviceState convertFromState)
        {
            var convertToState = Draredor.AccessPoint.Types.State.UnknownState;
            switch (convertFromState)
            {
                case DeviceState.Online: convertToState = Draredor.AccessPoint.Types.State.Active; break;
                case DeviceState.Offline: convertToState = Draredor.AccessPoint.Types.State.Inactive; break;
                default: convertToState = Draredor.AccessPoint.Types.State.UnknownState; break;
            }
            return convertToState;
        }

        /// <summary>
        /// The names match one to one; unlisted values become Unknown.
        /// </summary>
        public PhoenixAccessPointStatus ToAccessStatus(Draredor.AccessPoint.Types.Status convertFromStatus)
        {
            var convertToStatus = PhoenixAccessPointStatus.Unknown;
            switch (convertFromStatus)
            {
                case Draredor.AccessPoint.Types.Status.Closed: convertToStatus = PhoenixAccessPointStatus.Closed; break;
                case Draredor.AccessPoint.Types.Status.Faulted: convertToStatus = PhoenixAccessPointStatus.Faulted; break;
                case Draredor.AccessPoint.Types.Status.Forced: convertToStatus = PhoenixAccessPointStatus.Forced; break;
                case Draredor.AccessPoint.Types.Status.Locked: convertToStatus = PhoenixAccessPointStatus.Locked; break;
                case Draredor.AccessPoint.Types.Status.Opened: convertToStatus = PhoenixAccessPointStatus.Opened; break;
                case Draredor.AccessPoint.Types.Status.Propped: convertToStatus = PhoenixAccessPointStatus.Propped; break;
                case Draredor.AccessPoint.Types.Status.Unlocked: convertToStatus = PhoenixAccessPointStatus.Unlocked; break;
                default: convertToStatus = PhoenixAccessPointStatus.Unknown; break;
            }

            return convertToStatus;
        }

        /// <summary>
        /// Inverse of ToAccessStatus for the seven named statuses; anything else, Unknown included,
        /// becomes UnknownStatus, so Faulted survives a round trip unchanged.
        /// </summary>
        public Draredor.AccessPoint.Types.Status FromAccessStatus(PhoenixAccessPointStatus convertFromStatus)
        {
            var convertToStatus = Draredor.AccessPoint.Types.Status.UnknownStatus;
            switch (convertFromStatus)
            {
                case PhoenixAccessPointStatus.Closed: convertToStatus = Draredor.AccessPoint.Types.Status.Closed; break;
                case PhoenixAccessPointStatus.Faulted: convertToStatus = Draredor.AccessPoint.Types.Status.Faulted; break;
                case PhoenixAccessPointStatus.Forced: convertToStatus = Draredor.AccessPoint.Types.Status.Forced; break;
                case PhoenixAccessPointStatus.Locked: convertToStatus = Draredor.AccessPoint.Types.Status.Locked; break;
                case PhoenixAccessPointStatus.Opened: convertToStatus = Draredor.AccessPoint.Types.Status.Opened; break;
                case PhoenixAccessPointStatus.Propped: convertToStatus = Draredor.AccessPoint.Types.Status.Propped; break;
                case PhoenixAccessPointStatus.Unlocked: convertToStatus = Draredor.AccessPoint.Types.Status.Unlocked; break;
                default: convertToStatus = Draredor.AccessPoint.Types.Status.UnknownStatus; break;
            }

            return convertToStatus;
        }

        /// <summary>
        /// Door, DoorWithReader and Gate map by name. Any other message type becomes Unknown, which
        /// MapIconTargetType then draws with the door icon.
        /// </summary>
        public PhoenixAccessPointType ToAccessPointType(Draredor.AccessPoint.Types.Type convertFromType)
        {
            PhoenixAccessPointType convertToType;
            switch (convertFromType)
            {
                case Draredor.AccessPoint.Types.Type.Door: convertToType = PhoenixAccessPointType.Door; break;
                case Draredor.AccessPoint.Types.Type.DoorWithReader: convertToType = PhoenixAccessPointType.DoorWithReader; break;
                case Draredor.AccessPoint.Types.Type.Gate: convertToType = PhoenixAccessPointType.Gate; break;
                default: convertToType = PhoenixAccessPointType.Unknown; break;
            }

            return convertToType;
        }

        /// <summary>
        /// Exact inverse of ToAccessPointType for the listed types.
        /// </summary>
        public Draredor.AccessPoint.Types.Type FromAccessPointType(PhoenixAccessPointType convertFromType)
        {
            Draredor.AccessPoint.Types.Type convertToType;
            switch (convertFromType)
            {
                case PhoenixAccessPointType.Door: convertToType = Draredor.AccessPoint.Types.Type.Door; break;
                case PhoenixAccessPointType.DoorWithReader: convertToType = Draredor.AccessPoint.Types.Type.DoorWithReader; break;
                case PhoenixAccessPointType.Gate: convertToType = Draredor.AccessPoint.Types.Type.Gate; break;
                default: convertToType = Draredor.AccessPoint.Types.Type.Unknown; break;
            }

            return convertToType;
        }

        #endregion Conversions

        #region Resource Access
        /// <summary>
        /// Without a service object this returns an already completed task whose result is null, so
        /// awaiting callers must handle null.
        /// </summary>
        public Task<ISerDevice> GetDevice()
        {
            return _serAccessPoint?.GetDevice() ?? Task.FromResult((ISerDevice)null);
        }

        public Task<IList<SerResourceRel>> GetResourceRels()
        {
            return _serAccessPoint?.GetResourceRels() ?? Task.FromResult((IList<SerResourceRel>)null);
        }

        /// <summary>
        /// The timeout is passed through unchanged. With no service object a completed task is
        /// returned, so awaiting it neither locks nor throws.
        /// </summary>
        public Task Lock(int timeout)
        {
            return _serAccessPoint?.Lock(timeout) ?? Task.FromResult(false);
        }

        public Task Unlock(int timeout)
        {
            return _serAccessPoint?.Unlock(timeout) ?? Task.FromResult(false);
        }

        /// <summary>
        /// Returns false without a service object. The held object must also implement
        /// IModifiableResource, because the cast throws InvalidCastException otherwise.
        /// </summary>
        public async Task<bool> SaveAsync()
        {
            if (_serAccessPoint == null)
            {
                return false;
            }

            return await ((IModifiableResource)_serAccessPoint).SaveAsync();
        }
        #endregion

        /// <summary>
        /// Case-insensitive substring match under the current culture on the trimmed filter. For
        /// example, Name "Main Door" with filter " door " trims to "door", which is found at index
        /// 5, so the result is true. An empty trimmed filter matches every named point, because
        /// IndexOf of an empty string is 0. filterText must not be null, since Trim is called on
        /// it.
        /// </summary>
        public bool IsFilterByText(string filterText)
        {
            return Name.HasValue() &&
                   Name.IndexOf(filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        #endregion

        #region ICanConfig Implementation

        /// <summary>
        /// The configuration interface sees the same ID as the base model.
        /// </summary>
        string ICanConfig.ID => ID;

        #region Private Members

        /// <summary>
        /// Null for models built from a Draredor message or with the parameterless constructor; it
        /// decides whether setters write back and whether resource calls reach a service.
        /// </summary>
        private ISerAccessPoint _serAccessPoint;
        private DrareDorDeviceModel _device;
        private bool _isAccessPointAvailable = true;
        #endregion

        #endregion
    }
}
