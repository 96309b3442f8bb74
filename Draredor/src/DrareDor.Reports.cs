#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {

  #region Messages
  public sealed partial class ReportFilter : pb::IMessage<ReportFilter> {
    /// <summary>
    /// The parser builds a fresh ReportFilter for each parse and fills it through
    /// MergeFrom(CodedInputStream), so a parsed filter starts from the defaults: SiteId null, Type
    /// None and an empty DataFilterId.
    /// </summary>
    private static readonly pb::MessageParser<ReportFilter> _parser = new pb::MessageParser<ReportFilter>(() => new ReportFilter());
    /// <summary>
    /// DebuggerNonUserCode makes the debugger step over these members by default.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ReportFilter> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by its position in the reflection class's message list, so this
      // index must stay in step with the order of messages in that descriptor; a mismatch would
      // return another message's metadata.
      get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[99]; }
    }

    /// <summary>
    /// Explicit interface member, so callers that hold only an IMessage get the same static
    /// descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ReportFilter() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ReportFilter(ReportFilter other) : this() {
      // Strings are immutable, so sharing the reference is enough; the list is replaced with its
      // Clone, so adding to or removing from the copy's DataFilterId leaves the original's list as
      // it was.
      SiteId = other.SiteId;
      type_ = other.type_;
      dataFilterId_ = other.dataFilterId_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ReportFilter Clone() {
      return new ReportFilter(this);
    }

    /// <summary>
    /// site_id uses a string wrapper codec rather than a plain string, so it can be absent (null)
    /// as distinct from empty; tag 10 is field 1 with wire type 2 (length-delimited), since (1
    /// &lt;&lt; 3) | 2 = 10.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_siteId_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    /// <summary>
    /// Tag 26 is field 3, length-delimited: (3 &lt;&lt; 3) | 2 = 26. Each string in the list is
    /// written as its own tag-and-value pair.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_dataFilterId_codec
        = pb::FieldCodec.ForString(26);

    /// <summary>Field number for the "site_id" field.</summary>
    public const int SiteIdFieldNumber = 1;
    /// <summary>
    /// Null means site_id was not set; unlike the other string fields in this document, the setter
    /// below accepts null.
    /// </summary>
    private string siteId_;
    /// <summary>
    /// site_id is required. Provide the site ID to create the report filter under
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string SiteId {
      get { return siteId_; }
      set {
        siteId_ = value;
      }
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 2;
    /// <summary>
    /// None (0) is the default and is never written, so after parsing, a filter sent with Type None
    /// cannot be told apart from one sent without a type.
    /// </summary>
    private global::Draredor.ReportFilter.Types.DataFilterType type_ = global::Draredor.ReportFilter.Types.DataFilterType.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Draredor.ReportFilter.Types.DataFilterType Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "data_filter_id" field.</summary>
    public const int DataFilterIdFieldNumber = 3;
    /// <summary>
    /// The field is readonly and exposed only through a getter: callers change its contents, but
    /// they cannot replace the list, so it is never null.
    /// </summary>
    private readonly pbc::RepeatedField<string> dataFilterId_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<string> DataFilterId {
      get { return dataFilterId_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed Equals returns false for null.
      return Equals(other as ReportFilter);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ReportFilter other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Comparing with != keeps null and "" apart, which matches the wrapper field, where absent
      // and empty differ.
      if (SiteId != other.SiteId) return false;
      if (Type != other.Type) return false;
      // RepeatedField equality compares counts and then elements in order, so ["a","b"] and
      // ["b","a"] are not equal.
      if(!dataFilterId_.Equals(other.dataFilterId_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in a field's hash only when that field differs from its default, so
      // equal messages hash equally; a null SiteId is skipped while "" is hashed, in line with
      // Equals keeping them apart.
      int hash = 1;
      if (siteId_ != null) hash ^= SiteId.GetHashCode();
      if (Type != global::Draredor.ReportFilter.Types.DataFilterType.None) hash ^= Type.GetHashCode();
      hash ^= dataFilterId_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces JSON text of the message for diagnostics through the library's JsonFormatter.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Fields are written in field-number order and only when set. CalculateSize has to test
      // exactly the same conditions, because enclosing messages use its result as their length
      // prefix.
      if (siteId_ != null) {
        _single_siteId_codec.WriteTagAndValue(output, SiteId);
      }
      if (Type != global::Draredor.ReportFilter.Types.DataFilterType.None) {
        // Tag 16 is field 2 with wire type 0 (varint): (2 << 3) | 0 = 16.
        output.WriteRawTag(16);
        output.WriteEnum((int) Type);
      }
      // An empty list writes nothing at all.
      dataFilterId_.WriteTo(output, _repeated_dataFilterId_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (siteId_ != null) {
        size += _single_siteId_codec.CalculateSizeWithTag(SiteId);
      }
      if (Type != global::Draredor.ReportFilter.Types.DataFilterType.None) {
        // One byte for tag 16 plus the varint size of the value; every named DataFilterType is
        // below 128, so the total is 1 + 1 = 2 bytes for each of them.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      size += dataFilterId_.CalculateSize(_repeated_dataFilterId_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ReportFilter other) {
      // A null source is ignored rather than throwing.
      if (other == null) {
        return;
      }
      if (other.siteId_ != null) {
        // Takes the source's SiteId unless it is empty and this one is already set: current "a"
        // with source "" keeps "a", while current null with source "" becomes "".
        if (siteId_ == null || other.SiteId != "") {
          SiteId = other.SiteId;
        }
      }
      // None in the source never clears an existing Type, so a merge cannot reset it to the
      // default.
      if (other.Type != global::Draredor.ReportFilter.Types.DataFilterType.None) {
        Type = other.Type;
      }
      // Appends rather than replaces, without removing duplicates: ["a"] merged with ["a","b"]
      // gives ["a","a","b"].
      dataFilterId_.Add(other.dataFilterId_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; a tag may appear several
      // times and is handled on each occurrence.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Fields with unknown tags are skipped and not stored, so parsing and then serialising
            // again drops them.
            input.SkipLastField();
            break;
          case 10: {
            string value = _single_siteId_codec.Read(input);
            // The same rule as the message merge: an empty wrapper value only replaces a SiteId
            // that is still null.
            if (siteId_ == null || value != "") {
              SiteId = value;
            }
            break;
          }
          case 16: {
            // The raw number is cast without a range check, so a value outside DataFilterType is
            // kept as a number and written back unchanged.
            type_ = (global::Draredor.ReportFilter.Types.DataFilterType) input.ReadEnum();
            break;
          }
          case 26: {
            // Reads one string for each occurrence of tag 26 and appends it to any entries already
            // present.
            dataFilterId_.AddEntriesFrom(input, _repeated_dataFilterId_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the ReportFilter message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static partial class Types {
      /// <summary>
      /// The values are the numbers on the wire, so renumbering them would change how already
      /// serialized filters are read; OriginalName keeps the .proto spellings, such as
      /// Counting_Lines for CountingLines.
      /// </summary>
      public enum DataFilterType {
        [pbr::OriginalName("None")] None = 0,
        [pbr::OriginalName("DataSource")] DataSource = 1,
        [pbr::OriginalName("DataStorage")] DataStorage = 2,
        [pbr::OriginalName("Device")] Device = 3,
        [pbr::OriginalName("Situation")] Situation = 4,
        [pbr::OriginalName("User")] User = 5,
        [pbr::OriginalName("Role")] Role = 6,
        [pbr::OriginalName("Service")] Service = 7,
        [pbr::OriginalName("Counting_Lines")] CountingLines = 8,
      }

    }
    #endregion

  }

  /// <summary>
  /// All fields are required.
  /// </summary>
  public sealed partial class ReportField : pb::IMessage<ReportField> {
    private static readonly pb::MessageParser<ReportField> _parser = new pb::MessageParser<ReportField>(() => new ReportField());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ReportField> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[100]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ReportField() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ReportField(ReportField other) : this() {
      // Scalars and Name are copied directly; the child list is replaced with its Clone, so adding
      // or removing children on the copy leaves the original's list untouched.
      type_ = other.type_;
      name_ = other.name_;
      selected_ = other.selected_;
      childFields_ = other.childFields_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ReportField Clone() {
      return new ReportField(this);
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 1;
    /// <summary>
    /// FieldGroup (0) is both the default and a real kind of node; because defaults are never
    /// serialized, a group node goes out with no type tag at all.
    /// </summary>
    private global::Draredor.ReportField.Types.Type type_ = global::Draredor.ReportField.Types.Type.FieldGroup;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Draredor.ReportField.Types.Type Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 2;
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Name {
      get { return name_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so Name is never null; "" stands for
        // no name and is not serialized.
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "selected" field.</summary>
    public const int SelectedFieldNumber = 3;
    private bool selected_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Selected {
      get { return selected_; }
      set {
        selected_ = value;
      }
    }

    /// <summary>Field number for the "child_fields" field.</summary>
    public const int ChildFieldsFieldNumber = 10;
    /// <summary>
    /// Tag 82 is field 10, length-delimited: (10 &lt;&lt; 3) | 2 = 82. The codec reads
    /// ReportField.Parser, which is already set here because static initializers run in textual
    /// order and _parser is declared above.
    /// </summary>
    private static readonly pb::FieldCodec<global::Draredor.ReportField> _repeated_childFields_codec
        = pb::FieldCodec.ForMessage(82, global::Draredor.ReportField.Parser);
    /// <summary>
    /// Each child is itself a ReportField, so fields form a tree of any depth; equality, hashing,
    /// sizing, writing and reading all recurse through it.
    /// </summary>
    private readonly pbc::RepeatedField<global::Draredor.ReportField> childFields_ = new pbc::RepeatedField<global::Draredor.ReportField>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Draredor.ReportField> ChildFields {
      get { return childFields_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ReportField);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ReportField other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Type != other.Type) return false;
      if (Name != other.Name) return false;
      if (Selected != other.Selected) return false;
      // Compares the children element by element and in order, recursing into each child's Equals.
      if(!childFields_.Equals(other.childFields_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // The same hashing rule as ReportFilter: only non-default fields contribute, which keeps
      // hashing consistent with Equals.
      if (Type != global::Draredor.ReportField.Types.Type.FieldGroup) hash ^= Type.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (Selected != false) hash ^= Selected.GetHashCode();
      hash ^= childFields_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Type != global::Draredor.ReportField.Types.Type.FieldGroup) {
        // Tag 8 is field 1 as a varint: (1 << 3) | 0 = 8.
        output.WriteRawTag(8);
        output.WriteEnum((int) Type);
      }
      if (Name.Length != 0) {
        // Tag 18 is field 2, length-delimited, so the string is written with its byte length in
        // front.
        output.WriteRawTag(18);
        output.WriteString(Name);
      }
      if (Selected != false) {
        // Tag 24 is field 3 as a varint; the line is reached only when Selected is true.
        output.WriteRawTag(24);
        output.WriteBool(Selected);
      }
      // Each child is written as a nested message with its own length prefix, which the library
      // takes from the child's CalculateSize.
      childFields_.WriteTo(output, _repeated_childFields_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Type != global::Draredor.ReportField.Types.Type.FieldGroup) {
        // One tag byte plus the varint size of the value: AlarminputId (1) gives 1 + 1 = 2 bytes,
        // while RoleId (200) needs a two-byte varint and gives 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (Name.Length != 0) {
        // ComputeStringSize counts the length prefix and the UTF-8 bytes, so Name "ab" gives 1 +
        // (1 + 2) = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Selected != false) {
        // One tag byte plus one byte for the bool value.
        size += 1 + 1;
      }
      size += childFields_.CalculateSize(_repeated_childFields_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ReportField other) {
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite, so a FieldGroup type, an empty Name or a false
      // Selected in the source leaves the current value as it is.
      if (other.Type != global::Draredor.ReportField.Types.Type.FieldGroup) {
        Type = other.Type;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.Selected != false) {
        Selected = other.Selected;
      }
      // Source children are appended after the existing ones, not matched by name or type.
      childFields_.Add(other.childFields_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // The enum is cast without checking, so unknown numbers survive a round trip as plain
            // values.
            type_ = (global::Draredor.ReportField.Types.Type) input.ReadEnum();
            break;
          }
          case 18: {
            Name = input.ReadString();
            break;
          }
          case 24: {
            Selected = input.ReadBool();
            break;
          }
          case 82: {
            // Parses one child for each occurrence of tag 82 and appends it; the child's own
            // MergeFrom reads its nested children recursively.
            childFields_.AddEntriesFrom(input, _repeated_childFields_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the ReportField message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static partial class Types {
      /// <summary>
      /// Values are wire numbers grouped by subject in ranges with gaps between them (alarm inputs
      /// from 1, camera streams from 20, data sources from 40 and so on); they must stay fixed, and
      /// OriginalName keeps the lower-case .proto names.
      /// </summary>
      public enum Type {
        [pbr::OriginalName("field_group")] FieldGroup = 0,
        [pbr::OriginalName("alarminput_id")] AlarminputId = 1,
        [pbr::OriginalName("alarminput_name")] AlarminputName = 2,
        [pbr::OriginalName("camera_stream_bitrate")] CameraStreamBitrate = 20,
        [pbr::OriginalName("camera_stream_format")] CameraStreamFormat = 21,
        [pbr::OriginalName("camera_stream_framerate")] CameraStreamFramerate = 22,
        [pbr::OriginalName("camera_stream_resolution")] CameraStreamResolution = 23,
        [pbr::OriginalName("camera_stream_encoding_id")] CameraStreamEncodingId = 24,
        [pbr::OriginalName("configured_max_retention")] ConfiguredMaxRetention = 25,
        [pbr::OriginalName("datasource_id")] DatasourceId = 40,
        [pbr::OriginalName("datasource_name")] DatasourceName = 41,
        [pbr::OriginalName("datasource_number")] DatasourceNumber = 42,
        [pbr::OriginalName("datasource_recording")] DatasourceRecording = 43,
        [pbr::OriginalName("datasource_state")] DatasourceState = 44,
        [pbr::OriginalName("datasource_type")] DatasourceType = 45,
        [pbr::OriginalName("datastorage_failover")] DatastorageFailover = 60,
        [pbr::OriginalName("datastorage_id")] DatastorageId = 61,
        [pbr::OriginalName("datastorage_name")] DatastorageName = 62,
        [pbr::OriginalName("datastorage_type")] DatastorageType = 63,
        [pbr::OriginalName("datastorage_retention")] DatastorageRetention = 64,
        [pbr::OriginalName("device_id")] DeviceId = 81,
        [pbr::OriginalName("device_ip")] DeviceIp = 82,
        [pbr::OriginalName("device_model")] DeviceModel = 83,
        [pbr::OriginalName("device_name")] DeviceName = 84,
        [pbr::OriginalName("device_serial")] DeviceSerial = 85,
        [pbr::OriginalName("device_state")] DeviceState = 86,
        [pbr::OriginalName("device_vendor")] DeviceVendor = 87,
        [pbr::OriginalName("device_version")] DeviceVersion = 88,
        [pbr::OriginalName("device_commissioned")] DeviceCommissioned = 89,
        [pbr::OriginalName("device_port")] DevicePort = 90,
        [pbr::OriginalName("device_type")] DeviceType = 91,
        [pbr::OriginalName("device_hostname")] DeviceHostname = 92,
        [pbr::OriginalName("event_id")] EventId = 100,
        [pbr::OriginalName("event_ack_client_id")] EventAckClientId = 101,
        [pbr::OriginalName("event_ack_client_name")] EventAckClientName = 102,
        [pbr::OriginalName("event_ack_state")] EventAckState = 103,
        [pbr::OriginalName("event_ack_time")] EventAckTime = 104,
        [pbr::OriginalName("event_ack_user")] EventAckUser = 105,
        [pbr::OriginalName("event_severity")] EventSeverity = 106,
        [pbr::OriginalName("event_situation_type")] EventSituationType = 107,
        [pbr::OriginalName("event_source_client_id")] EventSourceClientId = 108,
        [pbr::OriginalName("event_source_device_id")] EventSourceDeviceId = 109,
        [pbr::OriginalName("event_source_device_name")] EventSourceDeviceName = 110,
        [pbr::OriginalName("event_source_user_name")] EventSourceUserName = 111,
        [pbr::OriginalName("event_time")] EventTime = 112,
        [pbr::OriginalName("gap_start")] GapStart = 120,
        [pbr::OriginalName("gap_end")] GapEnd = 121,
        [pbr::OriginalName("gap_reason")] GapReason = 122,
        [pbr::OriginalName("gap_filler_status")] GapFillerStatus = 123,
        [pbr::OriginalName("privilege_permission")] PrivilegePermission = 140,
        [pbr::OriginalName("privilege_priority")] PrivilegePriority = 141,
        [pbr::OriginalName("privilege_restricted")] PrivilegeRestricted = 142,
        [pbr::OriginalName("property_ids")] PropertyIds = 160,
        [pbr::OriginalName("property_mods")] PropertyMods = 161,
        [pbr::OriginalName("property_other")] PropertyOther = 162,
        [pbr::OriginalName("permission_surveil_video")] PermissionSurveilVideo = 170,
        [pbr::OriginalName("permission_surveil_video_ptz")] PermissionSurveilVideoPtz = 171,
        [pbr::OriginalName("permission_surveil_video_ptz_lock")] PermissionSurveilVideoPtzLock = 172,
        [pbr::OriginalName("permission_surveil_video_record")] PermissionSurveilVideoRecord = 173,
        [pbr::OriginalName("permission_invest_clips")] PermissionInvestClips = 174,
        [pbr::OriginalName("permission_invest_clips_marks")] PermissionInvestClipsMarks = 175,
        [pbr::OriginalName("permission_invest_clips_marks_locks")] PermissionInvestClipsMarksLocks = 176,
        [pbr::OriginalName("permission_super_ptzpresets")] PermissionSuperPtzpresets = 177,
        [pbr::OriginalName("permission_dev_settings")] PermissionDevSettings = 178,
        [pbr::OriginalName("permission_sys_recording")] PermissionSysRecording = 179,
        [pbr::OriginalName("role_id")] RoleId = 200,
        [pbr::OriginalName("role_name")] RoleName = 201,
        [pbr::OriginalName("situation_name")] SituationName = 220,
        [pbr::OriginalName("system_id")] SystemId = 240,
        [pbr::OriginalName("system_name")] SystemName = 241,
        [pbr::OriginalName("system_num_devices")] SystemNumDevices = 242,
        [pbr::OriginalName("system_num_video_datasources")] SystemNumVideoDatasources = 243,
        [pbr::OriginalName("system_num_audio_datasources")] SystemNumAudioDatasources = 244,
        [pbr::OriginalName("system_num_datastorages")] SystemNumDatastorages = 245,
        [pbr::OriginalName("system_num_users")] SystemNumUsers = 246,
        [pbr::OriginalName("user_id")] UserId = 260,
        [pbr::OriginalName("user_name")] UserName = 261,
        [pbr::OriginalName("user_employee_id")] UserEmployeeId = 262,
        [pbr::OriginalName("user_first_name")] UserFirstName = 263,
        [pbr::OriginalName("user_last_name")] UserLastName = 264,
        [pbr::OriginalName("user_role_names")] UserRoleNames = 265,
        [pbr::OriginalName("user_note")] UserNote = 266,
        [pbr::OriginalName("user_phone_number")] UserPhoneNumber = 267,
        [pbr::OriginalName("user_password_expiration")] UserPasswordExpiration = 269,
        [pbr::OriginalName("status_http")] StatusHttp = 271,
        [pbr::OriginalName("status_rtsp")] StatusRtsp = 272,
        [pbr::OriginalName("status_service_state")] StatusServiceState = 273,
        [pbr::OriginalName("line_counter_name")] LineCounterName = 274,
        [pbr::OriginalName("line_counter_type")] LineCounterType = 275,
        [pbr::OriginalName("datasource_ip")] DatasourceIp = 276,
        [pbr::OriginalName("line_counter_count")] LineCounterCount = 277,
        [pbr::OriginalName("line_counter_in_count")] LineCounterInCount = 278,
        [pbr::OriginalName("line_counter_out_count")] LineCounterOutCount = 279,
        [pbr::OriginalName("line_counter_start_time")] LineCounterStartTime = 280,
        [pbr::OriginalName("line_counter_end_time")] LineCounterEndTime = 281,
        [pbr::OriginalName("line_counter_count_correction")] LineCounterCountCorrection = 282,
        [pbr::OriginalName("line_counter_out_count_correction")] LineCounterOutCountCorrection = 283,
        [pbr::OriginalName("line_counter_in_count_correction")] LineCounterInCountCorrection = 284,
      }

    }
    #endregion

  }

  /// <summary>
  /// All fields are required.
  /// </summary>
  public sealed partial class AddReportTemplateRequest : pb::IMessage<AddReportTemplateRequest> {
    private static readonly pb::MessageParser<AddReportTemplateRequest> _parser = new pb::MessageParser<AddReportTemplateRequest>(() => new AddReportTemplateRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<AddReportTemplateRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[101]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AddReportTemplateRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AddReportTemplateRequest(AddReportTemplateRequest other) : this() {
      // The token is copied as is; ReportSchema and Schedule are replaced with their Clone
      // results, or left null when unset, so the copy does not share those nested objects with the
      // original.
      authToken_ = other.authToken_;
      ReportSchema = other.reportSchema_ != null ? other.ReportSchema.Clone() : null;
      Schedule = other.schedule_ != null ? other.Schedule.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AddReportTemplateRequest Clone() {
      return new AddReportTemplateRequest(this);
    }

    /// <summary>Field number for the "auth_token" field.</summary>
    public const int AuthTokenFieldNumber = 1;
    /// <summary>
    /// Defaults to "" and is never null, because the setter rejects null; an empty token counts as
    /// unset and is not serialized.
    /// </summary>
    private string authToken_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string AuthToken {
      get { return authToken_; }
      set {
        authToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "report_schema" field.</summary>
    public const int ReportSchemaFieldNumber = 2;
    /// <summary>
    /// Null means the schema was not set; nested messages, unlike scalars, keep absent and default
    /// apart.
    /// </summary>
    private global::Draredor.ReportSchema reportSchema_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Draredor.ReportSchema ReportSchema {
      get { return reportSchema_; }
      set {
        reportSchema_ = value;
      }
    }

    /// <summary>Field number for the "schedule" field.</summary>
    public const int ScheduleFieldNumber = 3;
    private global::Draredor.ScheduleInfo schedule_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Draredor.ScheduleInfo Schedule {
      get { return schedule_; }
      set {
        schedule_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as AddReportTemplateRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(AddReportTemplateRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (AuthToken != other.AuthToken) return false;
      // object.Equals returns true for two nulls and false when only one is null; otherwise it
      // calls the nested message's Equals.
      if (!object.Equals(ReportSchema, other.ReportSchema)) return false;
      if (!object.Equals(Schedule, other.Schedule)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (AuthToken.Length != 0) hash ^= AuthToken.GetHashCode();
      if (reportSchema_ != null) hash ^= ReportSchema.GetHashCode();
      if (schedule_ != null) hash ^= Schedule.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (AuthToken.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(AuthToken);
      }
      if (reportSchema_ != null) {
        // Tag 18 is field 2, length-delimited; WriteMessage writes the nested message's size
        // before its bytes.
        output.WriteRawTag(18);
        output.WriteMessage(ReportSchema);
      }
      if (schedule_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Schedule);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (AuthToken.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AuthToken);
      }
      if (reportSchema_ != null) {
        // One tag byte plus ComputeMessageSize, which counts the nested message's length prefix
        // and its CalculateSize.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ReportSchema);
      }
      if (schedule_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Schedule);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(AddReportTemplateRequest other) {
      if (other == null) {
        return;
      }
      if (other.AuthToken.Length != 0) {
        AuthToken = other.AuthToken;
      }
      // A nested message set in the source is merged into the existing one, after creating an
      // empty target if needed; it is not replaced, so fields already set here that the source
      // leaves unset survive.
      if (other.reportSchema_ != null) {
        if (reportSchema_ == null) {
          reportSchema_ = new global::Draredor.ReportSchema();
        }
        ReportSchema.MergeFrom(other.ReportSchema);
      }
      if (other.schedule_ != null) {
        if (schedule_ == null) {
          schedule_ = new global::Draredor.ScheduleInfo();
        }
        Schedule.MergeFrom(other.Schedule);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // If tag 10 appears more than once, the last value read wins.
            AuthToken = input.ReadString();
            break;
          }
          case 18: {
            // The target is created only when it is still null, so a second occurrence of tag 18
            // merges into the first schema instead of replacing it, as protobuf requires for
            // embedded messages.
            if (reportSchema_ == null) {
              reportSchema_ = new global::Draredor.ReportSchema();
            }
            input.ReadMessage(reportSchema_);
            break;
          }
          case 26: {
            if (schedule_ == null) {
              schedule_ = new global::Draredor.ScheduleInfo();
            }
            // ReadMessage reads the length prefix and limits the nested parse to that many bytes
            // before returning to this loop.
            input.ReadMessage(schedule_);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
