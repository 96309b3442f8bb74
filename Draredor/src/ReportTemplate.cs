/*
 * Defines a message that pairs an Id with an optional report schema and an optional schedule, and
 * the schedule message itself, for the Google.Protobuf runtime. ReportTemplate holds its two
 * sub-messages by reference, with null meaning absent; parsing and merging create them on demand
 * and merge into them instead of replacing them. ScheduleInfo mixes plain scalars, a repeated int
 * list that is read in both packed and unpacked form, and three nullable strings encoded as string
 * wrapper messages, where null means absent and an empty string is a real value. As with other
 * messages of this kind, CalculateSize must match WriteTo exactly, and scalars at their default
 * are not written.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {

  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ReportTemplate : pb::IMessage<ReportTemplate>
  {
    private static readonly pb::MessageParser<ReportTemplate> _parser = new pb::MessageParser<ReportTemplate>(() => new ReportTemplate());
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<ReportTemplate> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 108 in the descriptor's message list, with ScheduleInfo at 109; both must match the
      // descriptor's ordering.
      get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[108]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ReportTemplate() {
    }

    /// <summary>
    /// Deep copy: sub-messages are cloned, so changing the copy's schema or schedule leaves the
    /// source untouched, and a null sub-message stays null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    public ReportTemplate(ReportTemplate other) : this() {
      id_ = other.id_;
      ReportSchema = other.reportSchema_ != null ? other.ReportSchema.Clone() : null;
      Schedule = other.schedule_ != null ? other.Schedule.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ReportTemplate Clone() {
      return new ReportTemplate(this);
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 1;
    private string id_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Id {
      get { return id_; }
      set {
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ReportSchema" field.</summary>
    public const int ReportSchemaFieldNumber = 2;
    /// <summary>
    /// Null means the field is absent; unlike the string fields, this setter accepts null.
    /// </summary>
    private global::Draredor.ReportSchema reportSchema_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public global::Draredor.ReportSchema ReportSchema {
      get { return reportSchema_; }
      set {
        reportSchema_ = value;
      }
    }

    /// <summary>Field number for the "Schedule" field.</summary>
    public const int ScheduleFieldNumber = 3;
    private global::Draredor.ScheduleInfo schedule_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public global::Draredor.ScheduleInfo Schedule {
      get { return schedule_; }
      set {
        schedule_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as ReportTemplate);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(ReportTemplate other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Id != other.Id) return false;
      // object.Equals copes with null on either side and otherwise calls the sub-message's value
      // Equals, so an absent sub-message is not equal to a present empty one.
      if (!object.Equals(ReportSchema, other.ReportSchema)) return false;
      if (!object.Equals(Schedule, other.Schedule)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      // Absent sub-messages add nothing to the hash; present ones XOR in their own value-based
      // hash.
      if (reportSchema_ != null) hash ^= ReportSchema.GetHashCode();
      if (schedule_ != null) hash ^= Schedule.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Id.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Id);
      }
      if (reportSchema_ != null) {
        // Sub-messages use wire type 2: ReportSchema is field 2, giving 18, and Schedule is field
        // 3, giving 26; WriteMessage puts a length prefix before the body, which
        // ComputeMessageSize counts in CalculateSize.
        output.WriteRawTag(18);
        output.WriteMessage(ReportSchema);
      }
      if (schedule_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Schedule);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (Id.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (reportSchema_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ReportSchema);
      }
      if (schedule_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Schedule);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(ReportTemplate other) {
      if (other == null) {
        return;
      }
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      // Sub-messages merge recursively instead of being replaced: an empty one is created if
      // needed, then the source's set fields are merged in, so fields set only on this side
      // survive.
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

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            Id = input.ReadString();
            break;
          }
          case 18: {
            // Repeated occurrences of the field in the input merge into the same instance,
            // matching the object MergeFrom above.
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
            input.ReadMessage(schedule_);
            break;
          }
        }
      }
    }

  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ScheduleInfo : pb::IMessage<ScheduleInfo>
  {
    private static readonly pb::MessageParser<ScheduleInfo> _parser = new pb::MessageParser<ScheduleInfo>(() => new ScheduleInfo());
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<ScheduleInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[109]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ScheduleInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ScheduleInfo(ScheduleInfo other) : this() {
      recurType_ = other.recurType_;
      // Clone gives the copy its own list; the remaining fields are values or immutable strings
      // and are copied directly.
      recur_ = other.recur_.Clone();
      scheduleTime_ = other.scheduleTime_;
      ExportPath = other.ExportPath;
      NetworkUsername = other.NetworkUsername;
      NetworkPassword = other.NetworkPassword;
      validateCreds_ = other.validateCreds_;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public ScheduleInfo Clone() {
      return new ScheduleInfo(this);
    }

    /// <summary>Field number for the "RecurType" field.</summary>
    public const int RecurTypeFieldNumber = 1;
    /// <summary>
    /// Weekly is the zero value, so it is the default and is never written.
    /// </summary>
    private global::Draredor.ScheduleInfo.Types.RecurType recurType_ = global::Draredor.ScheduleInfo.Types.RecurType.Weekly;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public global::Draredor.ScheduleInfo.Types.RecurType RecurType {
      get { return recurType_; }
      set {
        recurType_ = value;
      }
    }

    /// <summary>Field number for the "Recur" field.</summary>
    public const int RecurFieldNumber = 2;
    /// <summary>
    /// Built with tag 18, (2 &lt;&lt; 3) | 2, so the list is written packed as one length-delimited
    /// block of varints.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_recur_codec
        = pb::FieldCodec.ForInt32(18);
    /// <summary>
    /// Read-only and never null; callers change the contents of the list rather than replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<int> recur_ = new pbc::RepeatedField<int>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    public pbc::RepeatedField<int> Recur {
      get { return recur_; }
    }

    /// <summary>Field number for the "ScheduleTime" field.</summary>
    public const int ScheduleTimeFieldNumber = 3;
    private int scheduleTime_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int ScheduleTime {
      get { return scheduleTime_; }
      set {
        scheduleTime_ = value;
      }
    }

    /// <summary>Field number for the "ExportPath" field.</summary>
    public const int ExportPathFieldNumber = 4;
    /// <summary>
    /// Wrapper codec for field 4 with tag (4 &lt;&lt; 3) | 2 = 34; the value travels as a nested
    /// message, so null can mean absent while an empty string is still written.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_exportPath_codec = pb::FieldCodec.ForClassWrapper<string>(34);
    private string exportPath_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string ExportPath {
      get { return exportPath_; }
      set {
        exportPath_ = value;
      }
    }

    /// <summary>Field number for the "NetworkUsername" field.</summary>
    public const int NetworkUsernameFieldNumber = 5;
    /// <summary>
    /// Field 5 with tag 42, encoded the same way; null leaves it out entirely.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_networkUsername_codec = pb::FieldCodec.ForClassWrapper<string>(42);
    private string networkUsername_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string NetworkUsername {
      get { return networkUsername_; }
      set {
        networkUsername_ = value;
      }
    }

    /// <summary>Field number for the "NetworkPassword" field.</summary>
    public const int NetworkPasswordFieldNumber = 6;
    /// <summary>
    /// Field 6 with tag 50, encoded like the other wrapped strings.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_networkPassword_codec = pb::FieldCodec.ForClassWrapper<string>(50);
    private string networkPassword_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string NetworkPassword {
      get { return networkPassword_; }
      set {
        networkPassword_ = value;
      }
    }

    /// <summary>Field number for the "ValidateCreds" field.</summary>
    public const int ValidateCredsFieldNumber = 7;
    private bool validateCreds_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool ValidateCreds {
      get { return validateCreds_; }
      set {
        validateCreds_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as ScheduleInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(ScheduleInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (RecurType != other.RecurType) return false;
      // RepeatedField equality compares element by element in order, so the same numbers in a
      // different order are unequal.
      if(!recur_.Equals(other.recur_)) return false;
      if (ScheduleTime != other.ScheduleTime) return false;
      // String == treats null and empty as different, matching the wrapper rule that only null
      // means absent.
      if (ExportPath != other.ExportPath) return false;
      if (NetworkUsername != other.NetworkUsername) return false;
      if (NetworkPassword != other.NetworkPassword) return false;
      if (ValidateCreds != other.ValidateCreds) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      if (RecurType != global::Draredor.ScheduleInfo.Types.RecurType.Weekly) hash ^= RecurType.GetHashCode();
      // The list always contributes to the hash, even when empty, unlike the scalars, which are
      // skipped at their defaults.
      hash ^= recur_.GetHashCode();
      if (ScheduleTime != 0) hash ^= ScheduleTime.GetHashCode();
      if (exportPath_ != null) hash ^= ExportPath.GetHashCode();
      if (networkUsername_ != null) hash ^= NetworkUsername.GetHashCode();
      if (networkPassword_ != null) hash ^= NetworkPassword.GetHashCode();
      if (ValidateCreds != false) hash ^= ValidateCreds.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      if (RecurType != global::Draredor.ScheduleInfo.Types.RecurType.Weekly) {
        output.WriteRawTag(8);
        output.WriteEnum((int) RecurType);
      }
      // Writes nothing for an empty list, otherwise one packed block tagged 18.
      recur_.WriteTo(output, _repeated_recur_codec);
      // ScheduleTime is field 3 as a varint: (3 << 3) | 0 = 24; zero is the default and is not
      // written, so a zero time and a missing time read back the same.
      if (ScheduleTime != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(ScheduleTime);
      }
      // Presence is decided by null, not by emptiness: an empty path is still written as an empty
      // wrapper.
      if (exportPath_ != null) {
        _single_exportPath_codec.WriteTagAndValue(output, ExportPath);
      }
      if (networkUsername_ != null) {
        _single_networkUsername_codec.WriteTagAndValue(output, NetworkUsername);
      }
      if (networkPassword_ != null) {
        _single_networkPassword_codec.WriteTagAndValue(output, NetworkPassword);
      }
      if (ValidateCreds != false) {
        output.WriteRawTag(56);
        output.WriteBool(ValidateCreds);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (RecurType != global::Draredor.ScheduleInfo.Types.RecurType.Weekly) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) RecurType);
      }
      size += recur_.CalculateSize(_repeated_recur_codec);
      if (ScheduleTime != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ScheduleTime);
      }
      if (exportPath_ != null) {
        size += _single_exportPath_codec.CalculateSizeWithTag(ExportPath);
      }
      if (networkUsername_ != null) {
        size += _single_networkUsername_codec.CalculateSizeWithTag(NetworkUsername);
      }
      if (networkPassword_ != null) {
        size += _single_networkPassword_codec.CalculateSizeWithTag(NetworkPassword);
      }
      if (ValidateCreds != false) {
        // One byte for tag 56, (7 << 3) | 0, plus one byte for the bool varint.
        size += 1 + 1;
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(ScheduleInfo other) {
      if (other == null) {
        return;
      }
      if (other.RecurType != global::Draredor.ScheduleInfo.Types.RecurType.Weekly) {
        RecurType = other.RecurType;
      }
      // Lists append rather than replace: [1, 3] merged with a source holding [5] gives [1, 3, 5].
      recur_.Add(other.recur_);
      if (other.ScheduleTime != 0) {
        ScheduleTime = other.ScheduleTime;
      }
      if (other.exportPath_ != null) {
        // A present source value wins unless it is empty and this side already holds one: with
        // this side "a" and the source "", the path stays "a"; with this side null and the source
        // "", it becomes "".
        if (exportPath_ == null || other.ExportPath != "") {
          ExportPath = other.ExportPath;
        }
      }
      if (other.networkUsername_ != null) {
        if (networkUsername_ == null || other.NetworkUsername != "") {
          NetworkUsername = other.NetworkUsername;
        }
      }
      if (other.networkPassword_ != null) {
        if (networkPassword_ == null || other.NetworkPassword != "") {
          NetworkPassword = other.NetworkPassword;
        }
      }
      // Only true carries over, so a merge cannot turn ValidateCreds back to false.
      if (other.ValidateCreds != false) {
        ValidateCreds = other.ValidateCreds;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            RecurType = (global::Draredor.ScheduleInfo.Types.RecurType) input.ReadEnum();
            break;
          }
          // Field 2 is accepted packed (tag 18) and as single varints (tag 16, (2 << 3) | 0);
          // AddEntriesFrom handles both forms and appends to the list.
          case 18:
          case 16: {
            recur_.AddEntriesFrom(input, _repeated_recur_codec);
            break;
          }
          case 24: {
            ScheduleTime = input.ReadInt32();
            break;
          }
          case 34: {
            // Same rule as the object MergeFrom: an empty string read later does not replace a
            // value set by an earlier occurrence of the field.
            string value = _single_exportPath_codec.Read(input);
            if (exportPath_ == null || value != "") {
              ExportPath = value;
            }
            break;
          }
          case 42: {
            string value = _single_networkUsername_codec.Read(input);
            if (networkUsername_ == null || value != "") {
              NetworkUsername = value;
            }
            break;
          }
          case 50: {
            string value = _single_networkPassword_codec.Read(input);
            if (networkPassword_ == null || value != "") {
              NetworkPassword = value;
            }
            break;
          }
          case 56: {
            // A bool field seen twice keeps its last value, so a later false does overwrite an
            // earlier true here, unlike the object MergeFrom.
            ValidateCreds = input.ReadBool();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the ScheduleInfo message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static class Types {
      /// <summary>
      /// Weekly is 0 and so is the default that WriteTo omits; other numbers read from the wire are
      /// kept as they are by the cast in MergeFrom.
      /// </summary>
      public enum RecurType {
        [pbr::OriginalName("WEEKLY")] Weekly = 0,
        [pbr::OriginalName("MONTHLY")] Monthly = 1,
        [pbr::OriginalName("YEARLY")] Yearly = 2,
      }

    }
    #endregion

  }

  #endregion

}

#endregion Designer generated code
