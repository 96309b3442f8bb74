/*
 * Holds one device record as a Google.Protobuf message and converts it to and from the binary wire
 * format. Plain strings, enums and the one plain bool use the empty string, zero or false to mean
 * unset, while the wrapper fields (the nullable bools, Port and Hostname) use null, so an explicit
 * false, 0 or empty string can still be sent and told apart from absent. Output goes through
 * CalculateSize and WriteTo, which skip unset singular fields and write every element of each
 * repeated list. Input goes through the static Parser or MergeFrom(CodedInputStream), which
 * dispatches on each wire tag and skips tags it does not know. Clone, Equals, GetHashCode and both
 * MergeFrom overloads each walk the same set of fields, and the nested Types class supplies the
 * enums used by State, SiteState, Type, Status, SiteStatus and InitializationStatusReason.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public sealed partial class Device : pb::IMessage<Device> {
    /// <summary>
    /// The parser builds each result by creating an empty Device with this factory and then merging
    /// the input into it, so anything absent from the input keeps the defaults set by the field
    /// initialisers below.
    /// </summary>
    private static readonly pb::MessageParser<Device> _parser = new pb::MessageParser<Device>(() => new Device());

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Each plain string field starts as the empty string, and empty counts as unset: WriteTo,
    /// CalculateSize and GetHashCode skip it, and MergeFrom(Device) never copies an empty value
    /// over a filled one.
    /// </summary>
    private string id_ = "";

    /// <summary>Field number for the "ip" field.</summary>
    public const int IpFieldNumber = 2;
    private string ip_ = "";

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 3;
    private string name_ = "";

    /// <summary>Field number for the "date_added" field.</summary>
    public const int DateAddedFieldNumber = 4;
    private string dateAdded_ = "";

    /// <summary>Field number for the "mac" field.</summary>
    public const int MacFieldNumber = 5;
    private string mac_ = "";

    /// <summary>Field number for the "model" field.</summary>
    public const int ModelFieldNumber = 6;
    private string model_ = "";

    /// <summary>Field number for the "serial" field.</summary>
    public const int SerialFieldNumber = 7;
    private string serial_ = "";

    /// <summary>Field number for the "site_device_id" field.</summary>
    public const int SiteDeviceIdFieldNumber = 8;
    private string siteDeviceId_ = "";

    /// <summary>Field number for the "site_id" field.</summary>
    public const int SiteIdFieldNumber = 9;
    private string siteId_ = "";

    /// <summary>Field number for the "locally_discovered" field.</summary>
    public const int LocallyDiscoveredFieldNumber = 10;
    /// <summary>
    /// false is the unset value for this bool. WriteTo emits it with tag 80 (10*8 + wire type 0,
    /// varint) only when it is true, and MergeFrom(Device) can set it to true but never back to
    /// false.
    /// </summary>
    private bool locallyDiscovered_;

    /// <summary>Field number for the "source" field.</summary>
    public const int SourceFieldNumber = 11;
    /// <summary>
    /// Tag 90 is 11*8 + 2, where wire type 2 means length-delimited. Each DataSource element is
    /// written as its own tagged, length-prefixed message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Draredor.DataSource> _repeated_source_codec
        = pb::FieldCodec.ForMessage(90, global::Draredor.DataSource.Parser);
    /// <summary>
    /// Repeated fields are readonly and exist for the whole life of the object. Callers change them
    /// through the getter rather than replacing the list, and only the copy constructor assigns a
    /// fresh clone.
    /// </summary>
    private readonly pbc::RepeatedField<global::Draredor.DataSource> source_ = new pbc::RepeatedField<global::Draredor.DataSource>();

    /// <summary>Field number for the "state" field.</summary>
    public const int StateFieldNumber = 12;
    /// <summary>
    /// Zero (UnknownState) is the unset value. State is written with tag 96 (12*8 + 0) only when it
    /// is nonzero, so an unknown state costs no bytes on the wire.
    /// </summary>
    private global::Draredor.Device.Types.State state_ = 0;

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 13;
    private global::Draredor.Device.Types.Type type_ = 0;

    /// <summary>Field number for the "username" field.</summary>
    public const int UsernameFieldNumber = 14;
    private string username_ = "";

    /// <summary>Field number for the "vendor" field.</summary>
    public const int VendorFieldNumber = 15;
    private string vendor_ = "";

    /// <summary>Field number for the "version" field.</summary>
    public const int VersionFieldNumber = 16;
    private string version_ = "";

    /// <summary>Field number for the "webapp_url" field.</summary>
    public const int WebappUrlFieldNumber = 17;
    private string webappUrl_ = "";

    /// <summary>Field number for the "driver_id" field.</summary>
    public const int DriverIdFieldNumber = 20;
    private string driverId_ = "";

    /// <summary>Field number for the "driver_data" field.</summary>
    public const int DriverDataFieldNumber = 29;
    private string driverData_ = "";

    /// <summary>Field number for the "authorized" field.</summary>
    public const int AuthorizedFieldNumber = 18;
    /// <summary>
    /// Wrapper codec for field 18: tag 146 is 18*8 + 2 because the bool travels inside a
    /// length-delimited wrapper message. A null authorized_ means the field is absent, which lets
    /// an explicit false be sent and told apart from unset.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_authorized_codec = pb::FieldCodec.ForStructWrapper<bool>(146);
    private bool? authorized_ = null;

    /// <summary>Field number for the "commissioned" field.</summary>
    public const int CommissionedFieldNumber = 19;
    /// <summary>
    /// Same wrapper scheme as authorized_, for field 19: 19*8 + 2 = 154.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_commissioned_codec = pb::FieldCodec.ForStructWrapper<bool>(154);
    private bool? commissioned_ = null;

    /// <summary>Field number for the "site_authorized" field.</summary>
    public const int SiteAuthorizedFieldNumber = 21;
    private static readonly pb::FieldCodec<bool?> _single_siteAuthorized_codec = pb::FieldCodec.ForStructWrapper<bool>(170);
    private bool? siteAuthorized_ = null;

    /// <summary>Field number for the "id_inconsistent" field.</summary>
    public const int IdInconsistentFieldNumber = 22;
    private static readonly pb::FieldCodec<bool?> _single_idInconsistent_codec = pb::FieldCodec.ForStructWrapper<bool>(178);
    private bool? idInconsistent_ = null;

    /// <summary>Field number for the "site_state" field.</summary>
    public const int SiteStateFieldNumber = 23;
    private global::Draredor.Device.Types.State siteState_ = 0;

    /// <summary>Field number for the "port" field.</summary>
    public const int PortFieldNumber = 24;
    /// <summary>
    /// Same wrapper scheme for an int, with tag 194 = 24*8 + 2. A null port_ is left out entirely,
    /// while a port of 0 is still written, because every check is on null and not on zero.
    /// </summary>
    private static readonly pb::FieldCodec<int?> _single_port_codec = pb::FieldCodec.ForStructWrapper<int>(194);
    private int? port_ = null;

    /// <summary>Field number for the "status" field.</summary>
    public const int StatusFieldNumber = 25;
    /// <summary>
    /// Tag 202 = 25*8 + 2 selects the packed form, where all Status values are written as one
    /// length-delimited block of varints. The two lambdas convert the enum to and from int, so a
    /// number with no named member is kept as a raw cast.
    /// </summary>
    private static readonly pb::FieldCodec<global::Draredor.Device.Types.Status> _repeated_status_codec
        = pb::FieldCodec.ForEnum(202, x => (int) x, x => (global::Draredor.Device.Types.Status) x);
    private readonly pbc::RepeatedField<global::Draredor.Device.Types.Status> status_ = new pbc::RepeatedField<global::Draredor.Device.Types.Status>();

    /// <summary>Field number for the "site_status" field.</summary>
    public const int SiteStatusFieldNumber = 26;
    /// <summary>
    /// Same packed enum encoding as status_, for field 26: 26*8 + 2 = 210.
    /// </summary>
    private static readonly pb::FieldCodec<global::Draredor.Device.Types.Status> _repeated_siteStatus_codec
        = pb::FieldCodec.ForEnum(210, x => (int) x, x => (global::Draredor.Device.Types.Status) x);
    private readonly pbc::RepeatedField<global::Draredor.Device.Types.Status> siteStatus_ = new pbc::RepeatedField<global::Draredor.Device.Types.Status>();

    /// <summary>Field number for the "access_point" field.</summary>
    public const int AccessPointFieldNumber = 31;
    /// <summary>
    /// Access points are field 31, so their tag is 31*8 + 2 = 250. Since 250 is above 127, the
    /// codec writes this tag as two varint bytes.
    /// </summary>
    private static readonly pb::FieldCodec<global::Draredor.AccessPoint> _repeated_accessPoint_codec
        = pb::FieldCodec.ForMessage(250, global::Draredor.AccessPoint.Parser);
    private readonly pbc::RepeatedField<global::Draredor.AccessPoint> accessPoint_ = new pbc::RepeatedField<global::Draredor.AccessPoint>();

    /// <summary>Field number for the "alarm" field.</summary>
    public const int AlarmFieldNumber = 27;
    private static readonly pb::FieldCodec<global::Draredor.AlarmInput> _repeated_alarm_codec
        = pb::FieldCodec.ForMessage(218, global::Draredor.AlarmInput.Parser);
    private readonly pbc::RepeatedField<global::Draredor.AlarmInput> alarm_ = new pbc::RepeatedField<global::Draredor.AlarmInput>();

    /// <summary>Field number for the "relay" field.</summary>
    public const int RelayFieldNumber = 28;
    private static readonly pb::FieldCodec<global::Draredor.RelayOutput> _repeated_relay_codec
        = pb::FieldCodec.ForMessage(226, global::Draredor.RelayOutput.Parser);
    private readonly pbc::RepeatedField<global::Draredor.RelayOutput> relay_ = new pbc::RepeatedField<global::Draredor.RelayOutput>();

    /// <summary>Field number for the "hostname" field.</summary>
    public const int HostnameFieldNumber = 30;
    /// <summary>
    /// Class wrapper for a string. hostname_ starts as null rather than "", so unlike the plain
    /// string fields an empty hostname can be sent and is distinct from an absent one. Its tag is
    /// 242 = 30*8 + 2.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_hostname_codec = pb::FieldCodec.ForClassWrapper<string>(242);
    private string hostname_;

    /// <summary>Field number for the "site_allows_delete" field.</summary>
    public const int SiteAllowsDeleteFieldNumber = 32;
    private static readonly pb::FieldCodec<bool?> _single_siteAllowsDelete_codec = pb::FieldCodec.ForStructWrapper<bool>(258);
    private bool? siteAllowsDelete_ = null;

    /// <summary>Field number for the "licenses" field.</summary>
    public const int LicensesFieldNumber = 33;
    /// <summary>
    /// Licenses use field 33, so the tag is 33*8 + 2 = 266, and each element is a length-delimited
    /// DeviceLicense message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Draredor.DeviceLicense> _repeated_licenses_codec
        = pb::FieldCodec.ForMessage(266, global::Draredor.DeviceLicense.Parser);
    private readonly pbc::RepeatedField<global::Draredor.DeviceLicense> licenses_ = new pbc::RepeatedField<global::Draredor.DeviceLicense>();

    /// <summary>Field number for the "initialization_status_reason" field.</summary>
    public const int InitializationStatusReasonFieldNumber = 34;
    /// <summary>
    /// Packed enum list for field 34: 34*8 + 2 = 274. Reading also accepts the unpacked tag 272.
    /// </summary>
    private static readonly pb::FieldCodec<global::Draredor.Device.Types.InitializationStatusReason> _repeated_initializationStatusReason_codec
        = pb::FieldCodec.ForEnum(274, x => (int) x, x => (global::Draredor.Device.Types.InitializationStatusReason) x);
    private readonly pbc::RepeatedField<global::Draredor.Device.Types.InitializationStatusReason> initializationStatusReason_ = new pbc::RepeatedField<global::Draredor.Device.Types.InitializationStatusReason>();

    /// <summary>
    /// One static parser instance is shared, and each parse through it returns a new Device.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<Device> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 73 picks this message's descriptor from the list held by the reflection class. It
      // has to match the position of Device in that list, or reflection and JSON formatting would
      // describe a different message type.
      get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[73]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The interface member returns the same static descriptor, so every instance reports one
      // shared descriptor.
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every field at its initialiser default: empty strings, zero enums, false, null
    /// wrappers and empty lists.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Device() {
    }

    /// <summary>
    /// Strings and nullable structs cannot be changed in place, so plain assignment is enough for
    /// them. Each repeated list is cloned instead, so adding to or removing from the copy's lists
    /// leaves the source's lists untouched.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Device(Device other) : this() {
      id_ = other.id_;
      ip_ = other.ip_;
      name_ = other.name_;
      dateAdded_ = other.dateAdded_;
      mac_ = other.mac_;
      model_ = other.model_;
      serial_ = other.serial_;
      siteDeviceId_ = other.siteDeviceId_;
      siteId_ = other.siteId_;
      locallyDiscovered_ = other.locallyDiscovered_;
      source_ = other.source_.Clone();
      state_ = other.state_;
      type_ = other.type_;
      username_ = other.username_;
      vendor_ = other.vendor_;
      version_ = other.version_;
      webappUrl_ = other.webappUrl_;
      driverId_ = other.driverId_;
      driverData_ = other.driverData_;
      authorized_ = other.authorized_;
      commissioned_ = other.commissioned_;
      siteAuthorized_ = other.siteAuthorized_;
      idInconsistent_ = other.idInconsistent_;
      siteState_ = other.siteState_;
      port_ = other.port_;
      status_ = other.status_.Clone();
      siteStatus_ = other.siteStatus_.Clone();
      accessPoint_ = other.accessPoint_.Clone();
      alarm_ = other.alarm_.Clone();
      relay_ = other.relay_.Clone();
      hostname_ = other.hostname_;
      siteAllowsDelete_ = other.siteAllowsDelete_;
      licenses_ = other.licenses_.Clone();
      initializationStatusReason_ = other.initializationStatusReason_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Device Clone() {
      // Delegates to the copy constructor, so the result compares equal under Equals but shares no
      // repeated list with this message.
      return new Device(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Id {
      get { return id_; }
      set {
        // CheckNotNull throws on null, which keeps id_ non-null. GetHashCode, WriteTo and
        // CalculateSize read Id.Length with no null check and depend on this, as they do for every
        // other plain string property.
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Ip {
      get { return ip_; }
      set {
        ip_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string DateAdded {
      get { return dateAdded_; }
      set {
        dateAdded_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Mac {
      get { return mac_; }
      set {
        mac_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Model {
      get { return model_; }
      set {
        model_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Serial {
      get { return serial_; }
      set {
        serial_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string SiteDeviceId {
      get { return siteDeviceId_; }
      set {
        siteDeviceId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string SiteId {
      get { return siteId_; }
      set {
        siteId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool LocallyDiscovered {
      get { return locallyDiscovered_; }
      set {
        locallyDiscovered_ = value;
      }
    }

    /// <summary>
    /// There is no setter, so the list object is fixed. Callers add, remove or clear entries on the
    /// returned list itself.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Draredor.DataSource> Source {
      get { return source_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Draredor.Device.Types.State State {
      get { return state_; }
      set {
        state_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Draredor.Device.Types.Type Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Username {
      get { return username_; }
      set {
        username_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Vendor {
      get { return vendor_; }
      set {
        vendor_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Version {
      get { return version_; }
      set {
        version_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string WebappUrl {
      get { return webappUrl_; }
      set {
        webappUrl_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string DriverId {
      get { return driverId_; }
      set {
        driverId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string DriverData {
      get { return driverData_; }
      set {
        driverData_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// null is a valid value here and marks the field as absent, so unlike the string setters there
    /// is no null check.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool? Authorized {
      get { return authorized_; }
      set {
        authorized_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool? Commissioned {
      get { return commissioned_; }
      set {
        commissioned_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool? SiteAuthorized {
      get { return siteAuthorized_; }
      set {
        siteAuthorized_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool? IdInconsistent {
      get { return idInconsistent_; }
      set {
        idInconsistent_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Draredor.Device.Types.State SiteState {
      get { return siteState_; }
      set {
        siteState_ = value;
      }
    }

    /// <summary>
    /// Stores any int, including 0 and negative numbers, with no range check. Only null keeps it
    /// off the wire.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int? Port {
      get { return port_; }
      set {
        port_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Draredor.Device.Types.Status> Status {
      get { return status_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Draredor.Device.Types.Status> SiteStatus {
      get { return siteStatus_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Draredor.AccessPoint> AccessPoint {
      get { return accessPoint_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Draredor.AlarmInput> Alarm {
      get { return alarm_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Draredor.RelayOutput> Relay {
      get { return relay_; }
    }

    /// <summary>
    /// This setter has no null check, unlike the other string setters, because null is how the
    /// wrapper marks the hostname as absent.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Hostname {
      get { return hostname_; }
      set {
        hostname_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool? SiteAllowsDelete {
      get { return siteAllowsDelete_; }
      set {
        siteAllowsDelete_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Draredor.DeviceLicense> Licenses {
      get { return licenses_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Draredor.Device.Types.InitializationStatusReason> InitializationStatusReason {
      get { return initializationStatusReason_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The 'as' cast turns null or any non-Device object into null, and the typed overload then
      // returns false.
      return Equals(other as Device);
    }

    /// <summary>
    /// Compares field by field and returns false at the first difference. The reference check
    /// returns early when a message is compared with itself.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(Device other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Id != other.Id) return false;
      if (Ip != other.Ip) return false;
      if (Name != other.Name) return false;
      if (DateAdded != other.DateAdded) return false;
      if (Mac != other.Mac) return false;
      if (Model != other.Model) return false;
      if (Serial != other.Serial) return false;
      if (SiteDeviceId != other.SiteDeviceId) return false;
      if (SiteId != other.SiteId) return false;
      if (LocallyDiscovered != other.LocallyDiscovered) return false;
      // RepeatedField equality compares the count and then each element in order, so two devices
      // holding the same sources in a different order are not equal.
      if(!source_.Equals(other.source_)) return false;
      if (State != other.State) return false;
      if (Type != other.Type) return false;
      if (Username != other.Username) return false;
      if (Vendor != other.Vendor) return false;
      if (Version != other.Version) return false;
      if (WebappUrl != other.WebappUrl) return false;
      if (DriverId != other.DriverId) return false;
      if (DriverData != other.DriverData) return false;
      // This is a lifted comparison on bool?, so null and false differ. A device with Authorized
      // unset is not equal to one with Authorized set to false.
      if (Authorized != other.Authorized) return false;
      if (Commissioned != other.Commissioned) return false;
      if (SiteAuthorized != other.SiteAuthorized) return false;
      if (IdInconsistent != other.IdInconsistent) return false;
      if (SiteState != other.SiteState) return false;
      if (Port != other.Port) return false;
      if(!status_.Equals(other.status_)) return false;
      if(!siteStatus_.Equals(other.siteStatus_)) return false;
      if(!accessPoint_.Equals(other.accessPoint_)) return false;
      if(!alarm_.Equals(other.alarm_)) return false;
      if(!relay_.Equals(other.relay_)) return false;
      // Hostname compares as strings, so null and "" differ here. This matches the separate absent
      // and empty states of the wrapper.
      if (Hostname != other.Hostname) return false;
      if (SiteAllowsDelete != other.SiteAllowsDelete) return false;
      if(!licenses_.Equals(other.licenses_)) return false;
      if(!initializationStatusReason_.Equals(other.initializationStatusReason_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each singular field that holds a non-default value,
      // plus the hash of every repeated list. Equal messages therefore get equal hashes. For
      // example, a device with only Id "a" set hashes to 1 ^ "a".GetHashCode() ^ the hashes of its
      // empty lists.
      int hash = 1;
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (Ip.Length != 0) hash ^= Ip.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (DateAdded.Length != 0) hash ^= DateAdded.GetHashCode();
      if (Mac.Length != 0) hash ^= Mac.GetHashCode();
      if (Model.Length != 0) hash ^= Model.GetHashCode();
      if (Serial.Length != 0) hash ^= Serial.GetHashCode();
      if (SiteDeviceId.Length != 0) hash ^= SiteDeviceId.GetHashCode();
      if (SiteId.Length != 0) hash ^= SiteId.GetHashCode();
      if (LocallyDiscovered != false) hash ^= LocallyDiscovered.GetHashCode();
      hash ^= source_.GetHashCode();
      if (State != 0) hash ^= State.GetHashCode();
      if (Type != 0) hash ^= Type.GetHashCode();
      if (Username.Length != 0) hash ^= Username.GetHashCode();
      if (Vendor.Length != 0) hash ^= Vendor.GetHashCode();
      if (Version.Length != 0) hash ^= Version.GetHashCode();
      if (WebappUrl.Length != 0) hash ^= WebappUrl.GetHashCode();
      if (DriverId.Length != 0) hash ^= DriverId.GetHashCode();
      if (DriverData.Length != 0) hash ^= DriverData.GetHashCode();
      // When authorized_ is non-null, Authorized.GetHashCode returns the hash of the inner bool,
      // so true and false set values hash differently.
      if (authorized_ != null) hash ^= Authorized.GetHashCode();
      if (commissioned_ != null) hash ^= Commissioned.GetHashCode();
      if (siteAuthorized_ != null) hash ^= SiteAuthorized.GetHashCode();
      if (idInconsistent_ != null) hash ^= IdInconsistent.GetHashCode();
      if (SiteState != 0) hash ^= SiteState.GetHashCode();
      if (port_ != null) hash ^= Port.GetHashCode();
      hash ^= status_.GetHashCode();
      hash ^= siteStatus_.GetHashCode();
      hash ^= accessPoint_.GetHashCode();
      hash ^= alarm_.GetHashCode();
      hash ^= relay_.GetHashCode();
      // The null check keeps an absent hostname out of the hash, and an empty but present hostname
      // still contributes.
      if (hostname_ != null) hash ^= Hostname.GetHashCode();
      if (siteAllowsDelete_ != null) hash ^= SiteAllowsDelete.GetHashCode();
      hash ^= licenses_.GetHashCode();
      hash ^= initializationStatusReason_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON text for logs and debugging. This is separate from the binary
      // form that WriteTo produces.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Id.Length != 0) {
        // Tag 10 = 1*8 + 2. WriteString writes a varint length prefix followed by the UTF-8 bytes.
        output.WriteRawTag(10);
        output.WriteString(Id);
      }
      if (Ip.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Ip);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Name);
      }
      if (DateAdded.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(DateAdded);
      }
      if (Mac.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(Mac);
      }
      if (Model.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Model);
      }
      if (Serial.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(Serial);
      }
      if (SiteDeviceId.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(SiteDeviceId);
      }
      if (SiteId.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(SiteId);
      }
      if (LocallyDiscovered != false) {
        // Tag 80 = 10*8 + 0 (varint). WriteBool then writes a single byte.
        output.WriteRawTag(80);
        output.WriteBool(LocallyDiscovered);
      }
      source_.WriteTo(output, _repeated_source_codec);
      if (State != 0) {
        // Enums go out as varints with wire type 0 (96 = 12*8 + 0), after being cast to their int
        // value.
        output.WriteRawTag(96);
        output.WriteEnum((int) State);
      }
      if (Type != 0) {
        output.WriteRawTag(104);
        output.WriteEnum((int) Type);
      }
      if (Username.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(Username);
      }
      if (Vendor.Length != 0) {
        output.WriteRawTag(122);
        output.WriteString(Vendor);
      }
      if (Version.Length != 0) {
        // Field 16 gives tag 16*8 + 2 = 130. That is above 127, so it takes two varint bytes: 130
        // (low seven bits 2 plus the continuation bit) and then 1 (130 >> 7). All tags for field
        // numbers 16 and above are written as two bytes like this.
        output.WriteRawTag(130, 1);
        output.WriteString(Version);
      }
      if (WebappUrl.Length != 0) {
        output.WriteRawTag(138, 1);
        output.WriteString(WebappUrl);
      }
      if (authorized_ != null) {
        // Reached only when authorized_ is non-null, so an explicit false is still written. The
        // codec emits tag 146 and then the wrapper message.
        _single_authorized_codec.WriteTagAndValue(output, Authorized);
      }
      if (commissioned_ != null) {
        _single_commissioned_codec.WriteTagAndValue(output, Commissioned);
      }
      if (DriverId.Length != 0) {
        output.WriteRawTag(162, 1);
        output.WriteString(DriverId);
      }
      if (siteAuthorized_ != null) {
        _single_siteAuthorized_codec.WriteTagAndValue(output, SiteAuthorized);
      }
      if (idInconsistent_ != null) {
        _single_idInconsistent_codec.WriteTagAndValue(output, IdInconsistent);
      }
      if (SiteState != 0) {
        // Tag 184 = 23*8 + 0. As a varint it is 184 (low seven bits 56 plus the continuation bit)
        // followed by 1.
        output.WriteRawTag(184, 1);
        output.WriteEnum((int) SiteState);
      }
      if (port_ != null) {
        _single_port_codec.WriteTagAndValue(output, Port);
      }
      // Each non-empty Status list is written as one packed block. Zero entries (UnknownStatus)
      // inside a list are still written, because repeated entries are never filtered.
      status_.WriteTo(output, _repeated_status_codec);
      siteStatus_.WriteTo(output, _repeated_siteStatus_codec);
      alarm_.WriteTo(output, _repeated_alarm_codec);
      relay_.WriteTo(output, _repeated_relay_codec);
      if (DriverData.Length != 0) {
        // Tag 234 = 29*8 + 2, which takes two bytes: 234 then 1.
        output.WriteRawTag(234, 1);
        output.WriteString(DriverData);
      }
      if (hostname_ != null) {
        _single_hostname_codec.WriteTagAndValue(output, Hostname);
      }
      accessPoint_.WriteTo(output, _repeated_accessPoint_codec);
      if (siteAllowsDelete_ != null) {
        _single_siteAllowsDelete_codec.WriteTagAndValue(output, SiteAllowsDelete);
      }
      licenses_.WriteTo(output, _repeated_licenses_codec);
      initializationStatusReason_.WriteTo(output, _repeated_initializationStatusReason_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Counts the same bytes that WriteTo emits: one tag byte for field numbers 1 to 15, two for
      // 16 and above, plus the value size. For example, Id "abc" adds 1 + (1 length byte + 3) = 5,
      // and Version "1.0" adds 2 + 4 = 6.
      int size = 0;
      if (Id.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (Ip.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Ip);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (DateAdded.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DateAdded);
      }
      if (Mac.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Mac);
      }
      if (Model.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Model);
      }
      if (Serial.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Serial);
      }
      if (SiteDeviceId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SiteDeviceId);
      }
      if (SiteId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SiteId);
      }
      if (LocallyDiscovered != false) {
        // One byte for tag 80 plus one byte for the bool value.
        size += 1 + 1;
      }
      size += source_.CalculateSize(_repeated_source_codec);
      if (State != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) State);
      }
      if (Type != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (Username.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Username);
      }
      if (Vendor.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Vendor);
      }
      if (Version.Length != 0) {
        // Two tag bytes here, because tag 130 does not fit in one varint byte.
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Version);
      }
      if (WebappUrl.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(WebappUrl);
      }
      if (DriverId.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(DriverId);
      }
      if (DriverData.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(DriverData);
      }
      if (authorized_ != null) {
        // The wrapper codec counts its own two-byte tag (146) plus the wrapper's length prefix and
        // contents.
        size += _single_authorized_codec.CalculateSizeWithTag(Authorized);
      }
      if (commissioned_ != null) {
        size += _single_commissioned_codec.CalculateSizeWithTag(Commissioned);
      }
      if (siteAuthorized_ != null) {
        size += _single_siteAuthorized_codec.CalculateSizeWithTag(SiteAuthorized);
      }
      if (idInconsistent_ != null) {
        size += _single_idInconsistent_codec.CalculateSizeWithTag(IdInconsistent);
      }
      if (SiteState != 0) {
        // SiteState uses a two-byte tag (184, 1) plus the varint size of the enum value.
        size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) SiteState);
      }
      if (port_ != null) {
        size += _single_port_codec.CalculateSizeWithTag(Port);
      }
      size += status_.CalculateSize(_repeated_status_codec);
      size += siteStatus_.CalculateSize(_repeated_siteStatus_codec);
      size += accessPoint_.CalculateSize(_repeated_accessPoint_codec);
      size += alarm_.CalculateSize(_repeated_alarm_codec);
      size += relay_.CalculateSize(_repeated_relay_codec);
      if (hostname_ != null) {
        size += _single_hostname_codec.CalculateSizeWithTag(Hostname);
      }
      if (siteAllowsDelete_ != null) {
        size += _single_siteAllowsDelete_codec.CalculateSizeWithTag(SiteAllowsDelete);
      }
      size += licenses_.CalculateSize(_repeated_licenses_codec);
      size += initializationStatusReason_.CalculateSize(_repeated_initializationStatusReason_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Device other) {
      // A null argument leaves this message unchanged. Otherwise each set singular field in other
      // overwrites the matching field here, and unset ones leave it alone. For example, if this
      // Name is "A", an incoming "" keeps "A" while an incoming "B" gives "B".
      if (other == null) {
        return;
      }
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      if (other.Ip.Length != 0) {
        Ip = other.Ip;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.DateAdded.Length != 0) {
        DateAdded = other.DateAdded;
      }
      if (other.Mac.Length != 0) {
        Mac = other.Mac;
      }
      if (other.Model.Length != 0) {
        Model = other.Model;
      }
      if (other.Serial.Length != 0) {
        Serial = other.Serial;
      }
      if (other.SiteDeviceId.Length != 0) {
        SiteDeviceId = other.SiteDeviceId;
      }
      if (other.SiteId.Length != 0) {
        SiteId = other.SiteId;
      }
      if (other.LocallyDiscovered != false) {
        LocallyDiscovered = other.LocallyDiscovered;
      }
      // Appends every element of other.source_ after the existing entries rather than replacing
      // them, so merging the same device twice duplicates its sources. All repeated lists below
      // follow this rule.
      source_.Add(other.source_);
      if (other.State != 0) {
        State = other.State;
      }
      if (other.Type != 0) {
        Type = other.Type;
      }
      if (other.Username.Length != 0) {
        Username = other.Username;
      }
      if (other.Vendor.Length != 0) {
        Vendor = other.Vendor;
      }
      if (other.Version.Length != 0) {
        Version = other.Version;
      }
      if (other.WebappUrl.Length != 0) {
        WebappUrl = other.WebappUrl;
      }
      if (other.DriverId.Length != 0) {
        DriverId = other.DriverId;
      }
      if (other.DriverData.Length != 0) {
        DriverData = other.DriverData;
      }
      if (other.authorized_ != null) {
        // Wrapper rule: the incoming value is taken when this field is still null or the incoming
        // value is not false. So this true with other false stays true, this null with other false
        // becomes false, and this false with other true becomes true.
        if (authorized_ == null || other.Authorized != false) {
          Authorized = other.Authorized;
        }
      }
      if (other.commissioned_ != null) {
        if (commissioned_ == null || other.Commissioned != false) {
          Commissioned = other.Commissioned;
        }
      }
      if (other.siteAuthorized_ != null) {
        if (siteAuthorized_ == null || other.SiteAuthorized != false) {
          SiteAuthorized = other.SiteAuthorized;
        }
      }
      if (other.idInconsistent_ != null) {
        if (idInconsistent_ == null || other.IdInconsistent != false) {
          IdInconsistent = other.IdInconsistent;
        }
      }
      if (other.SiteState != 0) {
        SiteState = other.SiteState;
      }
      if (other.port_ != null) {
        // Same rule for Port, with 0 in the role of false. This 80 with other 0 stays 80, and this
        // null with other 0 becomes 0.
        if (port_ == null || other.Port != 0) {
          Port = other.Port;
        }
      }
      status_.Add(other.status_);
      siteStatus_.Add(other.siteStatus_);
      accessPoint_.Add(other.accessPoint_);
      alarm_.Add(other.alarm_);
      relay_.Add(other.relay_);
      if (other.hostname_ != null) {
        // Same rule for Hostname, with the empty string in the role of false. An incoming ""
        // replaces only a null hostname.
        if (hostname_ == null || other.Hostname != "") {
          Hostname = other.Hostname;
        }
      }
      if (other.siteAllowsDelete_ != null) {
        if (siteAllowsDelete_ == null || other.SiteAllowsDelete != false) {
          SiteAllowsDelete = other.SiteAllowsDelete;
        }
      }
      licenses_.Add(other.licenses_);
      initializationStatusReason_.Add(other.initializationStatusReason_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Loops until ReadTag returns 0 at the end of the input. Each case matches the full tag,
      // meaning field number and wire type. Unknown tags, and known fields arriving with an
      // unexpected wire type, fall to default and are skipped by SkipLastField without error.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // Assignment overwrites, so if a singular field appears more than once in the stream,
            // the last value wins.
            Id = input.ReadString();
            break;
          }
          case 18: {
            Ip = input.ReadString();
            break;
          }
          case 26: {
            Name = input.ReadString();
            break;
          }
          case 34: {
            DateAdded = input.ReadString();
            break;
          }
          case 42: {
            Mac = input.ReadString();
            break;
          }
          case 50: {
            Model = input.ReadString();
            break;
          }
          case 58: {
            Serial = input.ReadString();
            break;
          }
          case 66: {
            SiteDeviceId = input.ReadString();
            break;
          }
          case 74: {
            SiteId = input.ReadString();
            break;
          }
          case 80: {
            LocallyDiscovered = input.ReadBool();
            break;
          }
          case 90: {
            source_.AddEntriesFrom(input, _repeated_source_codec);
            break;
          }
          case 96: {
            // The enum is stored straight into the field. A number with no named member is kept as
            // a raw cast, not rejected.
            state_ = (global::Draredor.Device.Types.State) input.ReadEnum();
            break;
          }
          case 104: {
            type_ = (global::Draredor.Device.Types.Type) input.ReadEnum();
            break;
          }
          case 114: {
            Username = input.ReadString();
            break;
          }
          case 122: {
            Vendor = input.ReadString();
            break;
          }
          case 130: {
            Version = input.ReadString();
            break;
          }
          case 138: {
            WebappUrl = input.ReadString();
            break;
          }
          case 146: {
            bool? value = _single_authorized_codec.Read(input);
            // Applies the same rule as MergeFrom(Device). A later false in the stream, or a false
            // merged over an existing true, does not clear the true.
            if (authorized_ == null || value != false) {
              Authorized = value;
            }
            break;
          }
          case 154: {
            bool? value = _single_commissioned_codec.Read(input);
            if (commissioned_ == null || value != false) {
              Commissioned = value;
            }
            break;
          }
          case 162: {
            DriverId = input.ReadString();
            break;
          }
          case 170: {
            bool? value = _single_siteAuthorized_codec.Read(input);
            if (siteAuthorized_ == null || value != false) {
              SiteAuthorized = value;
            }
            break;
          }
          case 178: {
            bool? value = _single_idInconsistent_codec.Read(input);
            if (idInconsistent_ == null || value != false) {
              IdInconsistent = value;
            }
            break;
          }
          case 184: {
            siteState_ = (global::Draredor.Device.Types.State) input.ReadEnum();
            break;
          }
          case 194: {
            int? value = _single_port_codec.Read(input);
            if (port_ == null || value != 0) {
              Port = value;
            }
            break;
          }
          // Accepts both the packed form (202, length-delimited) and the one-value-per-tag form
          // (200 = 25*8 + 0). AddEntriesFrom reads either form and appends to the list.
          case 202:
          case 200: {
            status_.AddEntriesFrom(input, _repeated_status_codec);
            break;
          }
          case 210:
          case 208: {
            siteStatus_.AddEntriesFrom(input, _repeated_siteStatus_codec);
            break;
          }
          // Each tag-218 occurrence carries one AlarmInput, which is parsed and appended, so
          // alarms accumulate across occurrences.
          case 218: {
            alarm_.AddEntriesFrom(input, _repeated_alarm_codec);
            break;
          }
          case 226: {
            relay_.AddEntriesFrom(input, _repeated_relay_codec);
            break;
          }
          case 234: {
            DriverData = input.ReadString();
            break;
          }
          case 242: {
            string value = _single_hostname_codec.Read(input);
            // An empty hostname read from the stream replaces only a null hostname and does not
            // replace an existing non-empty one.
            if (hostname_ == null || value != "") {
              Hostname = value;
            }
            break;
          }
          case 250: {
            accessPoint_.AddEntriesFrom(input, _repeated_accessPoint_codec);
            break;
          }
          case 258: {
            bool? value = _single_siteAllowsDelete_codec.Read(input);
            if (siteAllowsDelete_ == null || value != false) {
              SiteAllowsDelete = value;
            }
            break;
          }
          case 266: {
            licenses_.AddEntriesFrom(input, _repeated_licenses_codec);
            break;
          }
          // 272 = 34*8 + 0 is the unpacked form of field 34, and 274 is the packed form. Both are
          // appended to the same list.
          case 274:
          case 272: {
            initializationStatusReason_.AddEntriesFrom(input, _repeated_initializationStatusReason_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the Device message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static partial class Types {
      /// <summary>
      /// Used by both State and SiteState. Zero (UnknownState) is the default, so that value is
      /// never written for either field.
      /// </summary>
      public enum State {
        [pbr::OriginalName("UNKNOWN_STATE")] UnknownState = 0,
        [pbr::OriginalName("ONLINE")] Online = 1,
        [pbr::OriginalName("OFFLINE")] Offline = 2,
      }

      /// <summary>
      /// Zero (Unknown) is the default value of the Type property, so a device of unknown type
      /// writes no tag-104 entry.
      /// </summary>
      public enum Type {
        [pbr::OriginalName("UNKNOWN")] Unknown = 0,
        [pbr::OriginalName("ACC")] Acc = 1,
        [pbr::OriginalName("ALL_IN_ONE")] AllInOne = 2,
        [pbr::OriginalName("CAMERA")] Camera = 3,
        [pbr::OriginalName("CORE")] Core = 4,
        [pbr::OriginalName("DECODER")] Decoder = 5,
        [pbr::OriginalName("ENCODER")] Encoder = 6,
        [pbr::OriginalName("EXTERNAL")] External = 7,
        [pbr::OriginalName("GENERIC")] Generic = 8,
        [pbr::OriginalName("MG")] Mg = 9,
        [pbr::OriginalName("MONITOR")] Monitor = 10,
        [pbr::OriginalName("RECORDER")] Recorder = 11,
        [pbr::OriginalName("UI")] Ui = 12,
        [pbr::OriginalName("ANALYTIC_SERVER")] AnalyticServer = 13,
        [pbr::OriginalName("ACCESS_CONTROLLER")] AccessController = 14,
        [pbr::OriginalName("DATABASE")] Database = 15,
      }

      /// <summary>
      /// Used in the status_ and siteStatus_ lists, so a device can carry several statuses at once.
      /// Unlike singular enums, a zero entry is written whenever it appears in a list.
      /// </summary>
      public enum Status {
        [pbr::OriginalName("UNKNOWN_STATUS")] UnknownStatus = 0,
        [pbr::OriginalName("UNAUTHENTICATED")] Unauthenticated = 1,
        [pbr::OriginalName("INITIALIZING")] Initializing = 2,
        [pbr::OriginalName("ID_INCONSISTENT")] IdInconsistent = 3,
        [pbr::OriginalName("NSM_MANAGER")] NsmManager = 4,
        [pbr::OriginalName("NSM_MEMBER")] NsmMember = 5,
        [pbr::OriginalName("IP_INCONSISTENT")] IpInconsistent = 6,
        [pbr::OriginalName("AUTH_EXPIRED")] AuthExpired = 7,
        [pbr::OriginalName("USER_REQUIRED")] UserRequired = 8,
        [pbr::OriginalName("FAILED_TO_INITIALIZE")] FailedToInitialize = 9,
      }

      /// <summary>
      /// Used as elements of the initializationStatusReason_ list. Because the list is repeated,
      /// zero (UnknownReason) entries are kept and written like any other value.
      /// </summary>
      public enum InitializationStatusReason {
        [pbr::OriginalName("UNKNOWN_REASON")] UnknownReason = 0,
        [pbr::OriginalName("CONNECT_FAILED")] ConnectFailed = 1,
        [pbr::OriginalName("NO_RESPONSE")] NoResponse = 2,
        [pbr::OriginalName("NOT_SUPPORTED")] NotSupported = 3,
        [pbr::OriginalName("SERVER_OFFLINE")] ServerOffline = 4,
        [pbr::OriginalName("SOAP_FAULT")] SoapFault = 5,
        [pbr::OriginalName("TIMED_OUT")] TimedOut = 6,
      }

    }
    #endregion

  }

}

#endregion Designer generated code
