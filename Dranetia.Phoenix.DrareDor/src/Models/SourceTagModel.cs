/*
 * Wraps alarm inputs and relay outputs, read from either Draredor messages or Serenity interfaces,
 * into UI models that also serve as source tags and device I/O entries, and for alarm inputs as
 * map resources. Constructors copy the scalar fields and convert state and type enums through
 * private switch helpers. Most device-facing values (user name, model, site, connection status)
 * are read live from the parent Device rather than stored. Copy constructors and Clone go through
 * the Update...From methods, which carry the scalar fields but never assign the source's Device or
 * data sources.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.Maps;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Serenity.Enums;
using AlarmState = Dranetia.Phoenix.Common.Model.AlarmState;
using AlarmInputType = Dranetia.Phoenix.Common.Model.AlarmInputType;
using RelayState = Dranetia.Phoenix.Common.Model.RelayState;

using DeviceState = Dranetia.Phoenix.Common.Model.DeviceState;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DrareDorAlarmInputModel : AlarmInputModel, ISourceTag, ICloneable, IDeviceIo, ICanConfig, IMapResource, IOtherMapDevice
    {
        /// <summary>
        /// Source-tag identity reuses Id and Name; property, combined name and icon name are empty
        /// for alarm inputs, while the relay model returns Name as its combined name.
        /// </summary>
        public string SourceID { get { return Id; } }
        public string SourceName { get { return Name; } }
        public string SourceProperty { get { return string.Empty; } }
        public string SourceNameWithProperty { get { return string.Empty; } }
        public string SourceImageIconName { get { return string.Empty; } }
        /// <summary>
        /// Plain auto-property without change notification, defaulting to false; the relay model's
        /// counterpart defaults to true and goes through Set.
        /// </summary>
        public bool IsSourceAvailable { get; set; }

        /// <summary>
        /// A case-insensitive, culture-aware substring match of the trimmed filter against Name:
        /// Name Door 1 with filter " door " trims to "door", which is found at index 0, so the
        /// result is true. A blank filter matches every named input, an empty Name gives false, and
        /// filterText must not be null because it is trimmed.
        /// </summary>
        public bool IsFilterByText(string filterText)
        {
            if (Name.HasValue() && Name.IndexOf(filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The clone gets only what UpdateAlarmInputDetailsFrom copies, so Device and DataSources
        /// are not carried over and the device-backed properties need a Device assigned first.
        /// </summary>
        public object Clone()
        {
            return new DrareDorAlarmInputModel(this);
        }

        #region IDeviceIo Implementation
        public DeviceIoType IoType { get { return DeviceIoType.ALARM_INPUT; } }
        /// <summary>
        /// Hides the base ID with a getter that returns Id.
        /// </summary>
        public new string ID { get { return Id; } }
        public bool Deleting { get { return false; } }
        public string IDForSnapshot { get { return null; } }

        public string DisplayName { get { return Name; } }

        /// <summary>
        /// An iterator, so Device is read only when the sequence is enumerated; it yields exactly
        /// one status built from the device's own and its site's connection states, and Device must
        /// be set by then.
        /// </summary>
        public IEnumerable<DataSourceInfoStatusModel> InfoStatuses
        {
            get
            {
                var connected = Device.DeviceState == DeviceState.Connected;
                var deviceSiteConnected = Device.DeviceSiteState == DeviceState.Connected;
                yield return new DataSourceInfoStatusModel(connected, deviceSiteConnected, SiteId);
            }
        }

        /// <summary>
        /// This and the pass-throughs below dereference Device without a null check, so Device must
        /// be set before they are read.
        /// </summary>
        public string UserName { get { return Device.UserName; } }

        public string Model { get { return Device.Model; } }

        public string WebUrl { get { return string.Empty; } }

        public string ParentDeviceID { get => Device.DeviceID; }
        public string SiteId { get => Device.SiteId; }
        public bool Commissioned { get => Device.Commissioned; }

        /// <summary>
        /// Licenses are reported as null, not as an empty dictionary.
        /// </summary>
        public IDictionary<string, DeviceLicenseModel> Licenses => null;
        #endregion

        #region IMapResource Implementation
        public MapResourceType ResourceType { get => MapResourceType.AlarmInput; }

        /// <summary>
        /// Maps the alarm type to a map resource type. The enums do not match between the Vx platform and Phoenix, 
        /// </summary>
        public Phoenix.Maps.Icons.IconTargetType MapIconTargetType { get => AlarmType != AlarmInputType.Unsupervised ? Maps.Icons.IconTargetType.DiscreteAlarmInput : Maps.Icons.IconTargetType.UnsupervisedAlarmInput; }
        #endregion

        /// <summary>
        /// Starts as an empty list; none of the constructors here add to it.
        /// </summary>
        public IList<DrareDorDataSourceModel> DataSources { get; } = new List<DrareDorDataSourceModel>();

        public DrareDorAlarmInputModel() : base()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public DrareDorAlarmInputModel(DrareDorAlarmInputModel source)
        {
            // dereference 
            if (source != null)
            {
                // Only the scalar fields are copied; the source's Device is not carried over.
                UpdateAlarmInputDetailsFrom(source);
            }
        }

        /// <summary>
        /// Create alarm input details model from alarm input object
        /// </summary>
        public DrareDorAlarmInputModel(Draredor.AlarmInput alarm, DrareDorDeviceModel device)
        {
            // dereference
            if (alarm != null)
            {
                // Draredor state and type go through GetAlarmState and GetAlarmType; a null alarm
                // leaves every field, Device included, at its default.
                Description = alarm.Description;
                Id = alarm.Id;
                Name = alarm.Name;
                State = GetAlarmState(alarm.State);
                AlarmType = GetAlarmType(alarm.Type);
                Device = device;
            }
        }

        public DrareDorAlarmInputModel(Dranetia.Serenity.Interfaces.ISerAlarmInput alarm, DrareDorDeviceModel device)
        {
            if (alarm != null)
            {
                Description = alarm.Description;
                Id = alarm.Id;
                Name = alarm.Name;
                // Serenity already uses the model's state and type enums, so no conversion is
                // needed, unlike the Draredor overload.
                State = alarm.State;
                AlarmType = alarm.AlarmType;
                Device = device;
            }
        }

        /// <summary>
        /// Update from source model
        /// </summary>
        public void UpdateAlarmInputDetailsFrom(DrareDorAlarmInputModel sourceModel)
        {
            // dereference ourselves
            if ((sourceModel == null) || (sourceModel == this))
            {
                return;
            }

            // Copies only the descriptive and state fields; Device, IsSourceAvailable and
            // DataSources keep this instance's values. A null source or a self-update returns
            // before anything is written.
            Description = sourceModel.Description;
            Id = sourceModel.Id;
            Name = sourceModel.Name;
            State = sourceModel.State;
            AlarmType = sourceModel.AlarmType;
        }

        #region private helper methods
        /// <summary>
        /// Inactive gives Normal and Active gives Alarm.
        /// </summary>
        private AlarmState GetAlarmState(Draredor.AlarmInput.Types.State state)
        {
            switch (state)
            {
                case Draredor.AlarmInput.Types.State.Inactive: return AlarmState.Normal;
                case Draredor.AlarmInput.Types.State.Active: return AlarmState.Alarm;
                // Any Draredor state other than Inactive (normal) or Active (alarm), including values added later,
                // becomes Unknown.
                default: return AlarmState.Unknown;
            }
        }

        /// <summary>
        /// Only Alarm and Fire have counterparts. Any other value becomes NotSet, which
        /// MapIconTargetType treats like every non-Unsupervised type, so a Draredor-built input
        /// always shows the discrete alarm-input icon.
        /// </summary>
        private AlarmInputType GetAlarmType(Draredor.AlarmInput.Types.Type type)
        {
            switch (type)
            {
                case Draredor.AlarmInput.Types.Type.Alarm: return AlarmInputType.Alarm;
                case Draredor.AlarmInput.Types.Type.Fire: return AlarmInputType.Fire;
                // Values not mapped above fall back to NotSet.
                default: return AlarmInputType.NotSet;
            }
        }
        #endregion

        #region IDeviceIo Members

        /// <summary>
        /// Explicit implementations map the interface's Id and Device onto the base members; the
        /// setter stores the given DeviceModel in the base Device.
        /// </summary>
        string IDeviceIo.Id
        {
            get { return Id; }
        }

        DeviceModel IDeviceIo.Device
        {
            get => Device;
            set => Device = value;
        }

        #endregion IDeviceIo Members

        #region IMapResource Members

        /// <summary>
        /// The map resource uses the same Id and Name as the rest of the model.
        /// </summary>
        string IMapResource.Id => Id;

        string IMapResource.Name => Name;

        #endregion IMapResource Members
    }

    /// <summary>
    /// Contains the data points used for showing relay outputs
    /// </summary>
    public class DrareDorRelayOutputModel : RelayOutputModel, ISourceTag, ICloneable, IDeviceIo, ICanConfig
    {
        #region ISourceTag Members

        public string SourceID { get { return Id; } }
        public string SourceName { get { return Name; } }
        public string SourceProperty { get { return string.Empty; } }
        public string SourceNameWithProperty { get { return Name; } }
        public string SourceImageIconName { get { return string.Empty; } }
        /// <summary>
        /// The backing field starts true, so a relay output counts as available until set
        /// otherwise; changes go through Set.
        /// </summary>
        private bool _isRelayAvailable = true;
        public bool IsSourceAvailable
        {
            get => _isRelayAvailable;
            set => Set(ref _isRelayAvailable, value);
        }


        #endregion ISourceTag Members

        #region IDeviceIo Implementation
        public new string ID { get { return Id; } }
        public bool Deleting { get { return false; } }
        public string IDForSnapshot { get { return null; } }

        public string DisplayName
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// The same deferred single status as the alarm model: Device is read at enumeration and
        /// must be set by then.
        /// </summary>
        public IEnumerable<DataSourceInfoStatusModel> InfoStatuses
        {
            get
            {
                var connected = Device.DeviceState == DeviceState.Connected; ;
                var deviceSiteConnected = Device.DeviceSiteState == DeviceState.Connected;
                yield return new DataSourceInfoStatusModel(connected, deviceSiteConnected, SiteId);
            }
        }

        public string UserName { get { return Device.UserName; } }

        public string Model { get { return Device.Model; } }

        public string WebUrl { get { return string.Empty; } }

        public string ParentDeviceID { get => Device.DeviceID; }
        public string SiteId { get => Device.SiteId; }
        public bool Commissioned { get => Device.Commissioned; }

        public IDictionary<string, DeviceLicenseModel> Licenses => null;

        public IList<DrareDorDataSourceModel> DataSources { get; } = new List<DrareDorDataSourceModel>();
        #endregion

        /// <summary>
        /// Helper property to access the device type property from an <see cref="IDeviceIo" /> object
        /// </summary>
        public DeviceType HostDeviceType
        {
            // Falls back to Unknown when there is no Device, unlike the other pass-throughs, which
            // need Device set.
            get => Device?.DeviceType ?? DeviceType.Unknown;
        }

        /// <summary>
        /// Serenity relay state goes through the Serenity overload of GetRelayState; a null relay
        /// output leaves the fields and Device unset, and DataSources stays the initialised empty
        /// list.
        /// </summary>
        public DrareDorRelayOutputModel(Dranetia.Serenity.Interfaces.ISerRelayOutput relayOutput, DrareDorDeviceModel device)
        {
            if (relayOutput != null)
            {
                Name = relayOutput.Name;
                Description = relayOutput.Description;
                Enabled = relayOutput.Enabled;
                Id = relayOutput.Id;
                Device = device;
                State = GetRelayState(relayOutput.State);
            }
        }

        /// <summary>
        /// Create relay output details model from relay output
        /// </summary>
        public DrareDorRelayOutputModel(Draredor.RelayOutput relayOutput, DrareDorDeviceModel device)
        {
            // Reassigns the get-only list, which the language allows inside a constructor; the
            // result is the same empty list the initialiser gives.
            DataSources = new List<DrareDorDataSourceModel>();
            // dereference
            if (relayOutput != null)
            {
                Name = relayOutput.Name;
                Description = relayOutput.Description;
                // Draredor leaves Enabled optional. A missing value is read as disabled.
                Enabled = relayOutput.Enabled.GetValueOrDefault();
                Id = relayOutput.Id;
                Device = device;
                State = GetRelayState(relayOutput.State);
            }
        }

        /// <summary>
        /// Low and High map by name; any other Serenity value becomes Unknown.
        /// </summary>
        private static RelayState GetRelayState(Dranetia.Serenity.Enums.RelayState relayState)
        {
            switch (relayState)
            {
                case Dranetia.Serenity.Enums.RelayState.Low: return RelayState.Low;
                case Dranetia.Serenity.Enums.RelayState.High: return RelayState.High;
                default: return RelayState.Unknown;
            }
        }

        /// <summary>
        /// Active maps to High; any value other than Inactive or Active becomes Unknown.
        /// </summary>
        private static RelayState GetRelayState(Draredor.RelayOutput.Types.State relayState)
        {
            switch (relayState)
            {
                // The Draredor Inactive state counts as Low.
                case Draredor.RelayOutput.Types.State.Inactive: return RelayState.Low;
                case Draredor.RelayOutput.Types.State.Active: return RelayState.High;
                default: return RelayState.Unknown;
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public DrareDorRelayOutputModel(DrareDorRelayOutputModel source)
        {
            // dereference 
            if (source != null)
            {
                // The source's Device is never assigned to the copy; the in-place device update
                // inside acts only on a Device this new instance already has.
                UpdateRelayOutputDetailsFrom(source);
            }
        }

        public DrareDorRelayOutputModel()
        {
        }

        /// <summary>
        /// Update this relay output details model from the supplied model
        /// </summary>
        public void UpdateRelayOutputDetailsFrom(DrareDorRelayOutputModel relayOutputDetails)
        {
            // A null argument does nothing; unlike the two-argument overload, there is no
            // self-check here.
            if (relayOutputDetails != null)
            {
                // Between Name and Description, this updates the details of the current Device in
                // place, without assigning the other model's Device. Nothing happens when either
                // side is not a DrareDorDeviceModel.
                Name = relayOutputDetails.Name;
                (Device as DrareDorDeviceModel)?.UpdateDeviceDetailsFrom(relayOutputDetails.Device as DrareDorDeviceModel);
                // From here on the fields are plain copies; Id is overwritten too, so the model
                // takes on the source's identity.
                Description = relayOutputDetails.Description;
                Enabled = relayOutputDetails.Enabled;
                Id = relayOutputDetails.Id;
                State = relayOutputDetails.State;
            }
        }

        /// <summary>
        /// Update ourselves from the supplied model.
        /// </summary>
        public void UpdateRelayOutputDetailsFrom(DrareDorRelayOutputModel relayOutputDetails, DrareDorDeviceModel deviceDetails)
        {
            // Deference ourselves
            if ((relayOutputDetails == null) || (relayOutputDetails == this))
            {
                return;
            }

            // After rejecting a null source or this same instance, delegates to the one-argument
            // overload, whose device update works from the source model's own Device.
            UpdateRelayOutputDetailsFrom(relayOutputDetails);
        }


        /// <summary>
        /// The same trimmed, case-insensitive substring match as the alarm model; a blank filter
        /// matches every named relay.
        /// </summary>
        public bool IsFilterByText(string filterText)
        {
            if (Name.HasValue() && Name.IndexOf(filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                return true;
            }

            return false;
        }

        public object Clone()
        {
            // The clone gets the fields copied by UpdateRelayOutputDetailsFrom, but not the
            // source's Device or DataSources.
            return new DrareDorRelayOutputModel(this);
        }

        #region IDeviceIo Implementation
        /// <summary>
        /// Reports this type as RELAY_OUTPUT to IDeviceIo consumers; unlike the alarm model, it
        /// does not implement IMapResource.
        /// </summary>
        public DeviceIoType IoType { get { return DeviceIoType.RELAY_OUTPUT; } }
        #endregion

        #region IDeviceIo Members

        string IDeviceIo.Id
        {
            get { return Id; }
        }

        /// <summary>
        /// Stores any DeviceModel in the base Device, which the pass-through properties above then
        /// read.
        /// </summary>
        DeviceModel IDeviceIo.Device
        {
            get => Device;
            set => Device = value;
        }

        #endregion IDeviceIo Members
    }
}
