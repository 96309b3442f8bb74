/*
 * Holds one configuration schema entry as a protocol buffers message: a type, an access mode, a
 * list of allowed strings, integer bounds, three flags, and two one-of groups, default value and
 * for-parent value, each holding at most one of a bool, an int32 or a string. Each group stores
 * its value in an object field beside a case enum; the setters switch the case, the getters fall
 * back to zero values, and the Clear methods reset both. WriteTo and CalculateSize walk the fields
 * in the same order and skip zero-valued scalars, and MergeFrom(CodedInputStream) reads them back
 * tag by tag. Equals and GetHashCode take the one-of case into account as well as the value.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {
public sealed partial class ConfigSchema : pb::IMessage<ConfigSchema>
{
  /// <summary>
  /// One shared parser whose factory makes an empty instance, which parsing then fills through
  /// MergeFrom(CodedInputStream).
  /// </summary>
  private static readonly pb::MessageParser<ConfigSchema> _parser = new pb::MessageParser<ConfigSchema>(() => new ConfigSchema());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<global::Draredor.ConfigSchema> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Found by position in the enclosing file's reflection descriptor, so it depends on the
    // message order recorded there.
    get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[10]; }
  }

  /// <summary>
  /// Explicit interface member that lets code holding an IMessage reach the same static descriptor
  /// through an instance.
  /// </summary>
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ConfigSchema() {
    // Calls the partial hook; if no other part of the class implements it, the call has no effect.
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ConfigSchema(ConfigSchema other) : this() {
    // Copies each field so the new message does not share state with the source: the string list
    // is cloned, while strings themselves are immutable and are shared as they are.
    type_ = other.type_;
    accessType_ = other.accessType_;
    availableValue_ = other.availableValue_.Clone();
    maxValue_ = other.maxValue_;
    minValue_ = other.minValue_;
    confirm_ = other.confirm_;
    require_ = other.require_;
    multipleDeviceSelectionSupported_ = other.multipleDeviceSelectionSupported_;
    // Copies go through the one-of setters, which also set the case; when the source case is None,
    // no branch matches and the copy keeps None.
    switch (other.DefaultValueCase) {
      case DefaultValueOneofCase.DefaultValueBool:
        DefaultValueBool = other.DefaultValueBool;
        break;
      case DefaultValueOneofCase.DefaultValueInt32:
        DefaultValueInt32 = other.DefaultValueInt32;
        break;
      case DefaultValueOneofCase.DefaultValueString:
        DefaultValueString = other.DefaultValueString;
        break;
    }
    switch (other.ForParentValueCase) {
      case ForParentValueOneofCase.ForParentValueBool:
        ForParentValueBool = other.ForParentValueBool;
        break;
      case ForParentValueOneofCase.ForParentValueInt32:
        ForParentValueInt32 = other.ForParentValueInt32;
        break;
      case ForParentValueOneofCase.ForParentValueString:
        ForParentValueString = other.ForParentValueString;
        break;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ConfigSchema Clone() {
    return new ConfigSchema(this);
  }

  /// <summary>Field number for the "type" field.</summary>
  public const int TypeFieldNumber = 1;
  /// <summary>
  /// Normal is the zero value, and WriteTo leaves the field off the wire while it holds Normal.
  /// </summary>
  private global::Draredor.ConfigSchema.Types.Type type_ = global::Draredor.ConfigSchema.Types.Type.Normal;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::Draredor.ConfigSchema.Types.Type Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "access_type" field.</summary>
  public const int AccessTypeFieldNumber = 2;
  /// <summary>
  /// ReadOnly is the zero value, so this field is only serialized once set to WriteOnly or
  /// ReadWrite.
  /// </summary>
  private global::Draredor.ConfigSchema.Types.AccessType accessType_ = global::Draredor.ConfigSchema.Types.AccessType.ReadOnly;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::Draredor.ConfigSchema.Types.AccessType AccessType {
    get { return accessType_; }
    set {
      accessType_ = value;
    }
  }

  /// <summary>Field number for the "available_value" field.</summary>
  public const int AvailableValueFieldNumber = 3;
  /// <summary>
  /// Tag 26 is field 3 with the length-delimited wire type (3 &lt;&lt; 3 | 2), so each string is
  /// written as its own tagged entry.
  /// </summary>
  private static readonly pb::FieldCodec<string> _repeated_availableValue_codec
      = pb::FieldCodec.ForString(26);
  /// <summary>
  /// Readonly and created up front, so it is never null; callers change its contents through
  /// AvailableValue rather than replacing the list.
  /// </summary>
  private readonly pbc::RepeatedField<string> availableValue_ = new pbc::RepeatedField<string>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<string> AvailableValue {
    get { return availableValue_; }
  }

  /// <summary>Field number for the "max_value" field.</summary>
  public const int MaxValueFieldNumber = 4;
  /// <summary>
  /// Zero is both the default and the value left off the wire, so a sent 0 and a missing field read
  /// back the same.
  /// </summary>
  private int maxValue_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int MaxValue {
    get { return maxValue_; }
    set {
      maxValue_ = value;
    }
  }

  /// <summary>Field number for the "min_value" field.</summary>
  public const int MinValueFieldNumber = 5;
  private int minValue_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int MinValue {
    get { return minValue_; }
    set {
      minValue_ = value;
    }
  }

  /// <summary>Field number for the "default_value_bool" field.</summary>
  public const int DefaultValueBoolFieldNumber = 7;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool DefaultValueBool {
    // Gives false instead of throwing when another member of the group is active, so false here
    // does not show whether the bool was set; check DefaultValueCase for that.
    get { return defaultValueCase_ == DefaultValueOneofCase.DefaultValueBool ? (bool) defaultValue_ : false; }
    set {
      // All three default-value members share defaultValue_, so setting one replaces whichever
      // member was stored before.
      defaultValue_ = value;
      defaultValueCase_ = DefaultValueOneofCase.DefaultValueBool;
    }
  }

  /// <summary>Field number for the "default_value_int32" field.</summary>
  public const int DefaultValueInt32FieldNumber = 8;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int DefaultValueInt32 {
    get { return defaultValueCase_ == DefaultValueOneofCase.DefaultValueInt32 ? (int) defaultValue_ : 0; }
    set {
      defaultValue_ = value;
      defaultValueCase_ = DefaultValueOneofCase.DefaultValueInt32;
    }
  }

  /// <summary>Field number for the "default_value_string" field.</summary>
  public const int DefaultValueStringFieldNumber = 9;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string DefaultValueString {
    // Reads as an empty string when this member is not the active case.
    get { return defaultValueCase_ == DefaultValueOneofCase.DefaultValueString ? (string) defaultValue_ : ""; }
    set {
      // A null argument throws instead of being stored; ClearDefaultValue is the way to unset the
      // group.
      defaultValue_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      defaultValueCase_ = DefaultValueOneofCase.DefaultValueString;
    }
  }

  /// <summary>Field number for the "for_parent_value_bool" field.</summary>
  public const int ForParentValueBoolFieldNumber = 10;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool ForParentValueBool {
    // Same pattern as the default-value group: false unless this member is the active case.
    get { return forParentValueCase_ == ForParentValueOneofCase.ForParentValueBool ? (bool) forParentValue_ : false; }
    set {
      forParentValue_ = value;
      forParentValueCase_ = ForParentValueOneofCase.ForParentValueBool;
    }
  }

  /// <summary>Field number for the "for_parent_value_int32" field.</summary>
  public const int ForParentValueInt32FieldNumber = 11;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int ForParentValueInt32 {
    get { return forParentValueCase_ == ForParentValueOneofCase.ForParentValueInt32 ? (int) forParentValue_ : 0; }
    set {
      forParentValue_ = value;
      forParentValueCase_ = ForParentValueOneofCase.ForParentValueInt32;
    }
  }

  /// <summary>Field number for the "for_parent_value_string" field.</summary>
  public const int ForParentValueStringFieldNumber = 12;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string ForParentValueString {
    get { return forParentValueCase_ == ForParentValueOneofCase.ForParentValueString ? (string) forParentValue_ : ""; }
    set {
      // Null is rejected here too; ClearForParentValue unsets the group.
      forParentValue_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      forParentValueCase_ = ForParentValueOneofCase.ForParentValueString;
    }
  }

  /// <summary>Field number for the "confirm" field.</summary>
  public const int ConfirmFieldNumber = 13;
  private bool confirm_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Confirm {
    get { return confirm_; }
    set {
      confirm_ = value;
    }
  }

  /// <summary>Field number for the "require" field.</summary>
  public const int RequireFieldNumber = 14;
  private bool require_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Require {
    get { return require_; }
    set {
      require_ = value;
    }
  }

  /// <summary>Field number for the "multiple_device_selection_supported" field.</summary>
  public const int MultipleDeviceSelectionSupportedFieldNumber = 15;
  private bool multipleDeviceSelectionSupported_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool MultipleDeviceSelectionSupported {
    get { return multipleDeviceSelectionSupported_; }
    set {
      multipleDeviceSelectionSupported_ = value;
    }
  }

  /// <summary>
  /// Boxed storage shared by the three default-value members; its runtime type matches
  /// defaultValueCase_ as long as it is written only through the setters and ClearDefaultValue.
  /// </summary>
  private object defaultValue_;
  /// <summary>Enum of possible cases for the "default_value" oneof.</summary>
  public enum DefaultValueOneofCase {
    None = 0,
    /// <summary>
    /// Case values equal the members' field numbers, 7 to 9, and None is 0.
    /// </summary>
    DefaultValueBool = 7,
    DefaultValueInt32 = 8,
    DefaultValueString = 9,
  }
  private DefaultValueOneofCase defaultValueCase_ = DefaultValueOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public DefaultValueOneofCase DefaultValueCase {
    get { return defaultValueCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void ClearDefaultValue() {
    // Resets the case and drops the stored object, so the getters go back to false, 0 and an empty
    // string.
    defaultValueCase_ = DefaultValueOneofCase.None;
    defaultValue_ = null;
  }

  /// <summary>
  /// Boxed storage shared by the three for-parent members, kept in step with forParentValueCase_ by
  /// their setters.
  /// </summary>
  private object forParentValue_;
  /// <summary>Enum of possible cases for the "for_parent_value" oneof.</summary>
  public enum ForParentValueOneofCase {
    None = 0,
    /// <summary>
    /// Case values equal the members' field numbers, 10 to 12.
    /// </summary>
    ForParentValueBool = 10,
    ForParentValueInt32 = 11,
    ForParentValueString = 12,
  }
  private ForParentValueOneofCase forParentValueCase_ = ForParentValueOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ForParentValueOneofCase ForParentValueCase {
    get { return forParentValueCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void ClearForParentValue() {
    // Resets the for-parent group to None and releases the stored value.
    forParentValueCase_ = ForParentValueOneofCase.None;
    forParentValue_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    // The as cast turns an argument of any other type into null, which the typed overload answers
    // with false.
    return Equals(other as ConfigSchema);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(ConfigSchema other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Type != other.Type) return false;
    if (AccessType != other.AccessType) return false;
    // RepeatedField equality compares the strings in order, so the same values in a different
    // order make the messages unequal.
    if(!availableValue_.Equals(other.availableValue_)) return false;
    if (MaxValue != other.MaxValue) return false;
    if (MinValue != other.MinValue) return false;
    // One-of members are compared through their getters, which give zero values for inactive
    // cases; the case checks at the end tell an explicitly set false, 0 or empty string apart from
    // an unset group.
    if (DefaultValueBool != other.DefaultValueBool) return false;
    if (DefaultValueInt32 != other.DefaultValueInt32) return false;
    if (DefaultValueString != other.DefaultValueString) return false;
    if (ForParentValueBool != other.ForParentValueBool) return false;
    if (ForParentValueInt32 != other.ForParentValueInt32) return false;
    if (ForParentValueString != other.ForParentValueString) return false;
    if (Confirm != other.Confirm) return false;
    if (Require != other.Require) return false;
    if (MultipleDeviceSelectionSupported != other.MultipleDeviceSelectionSupported) return false;
    if (DefaultValueCase != other.DefaultValueCase) return false;
    if (ForParentValueCase != other.ForParentValueCase) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Starts at 1 and XORs in only the non-default scalars, the same ones WriteTo emits, so equal
    // messages hash alike.
    int hash = 1;
    if (Type != global::Draredor.ConfigSchema.Types.Type.Normal) hash ^= Type.GetHashCode();
    if (AccessType != global::Draredor.ConfigSchema.Types.AccessType.ReadOnly) hash ^= AccessType.GetHashCode();
    hash ^= availableValue_.GetHashCode();
    if (MaxValue != 0) hash ^= MaxValue.GetHashCode();
    if (MinValue != 0) hash ^= MinValue.GetHashCode();
    if (defaultValueCase_ == DefaultValueOneofCase.DefaultValueBool) hash ^= DefaultValueBool.GetHashCode();
    if (defaultValueCase_ == DefaultValueOneofCase.DefaultValueInt32) hash ^= DefaultValueInt32.GetHashCode();
    if (defaultValueCase_ == DefaultValueOneofCase.DefaultValueString) hash ^= DefaultValueString.GetHashCode();
    if (forParentValueCase_ == ForParentValueOneofCase.ForParentValueBool) hash ^= ForParentValueBool.GetHashCode();
    if (forParentValueCase_ == ForParentValueOneofCase.ForParentValueInt32) hash ^= ForParentValueInt32.GetHashCode();
    if (forParentValueCase_ == ForParentValueOneofCase.ForParentValueString) hash ^= ForParentValueString.GetHashCode();
    if (Confirm != false) hash ^= Confirm.GetHashCode();
    if (Require != false) hash ^= Require.GetHashCode();
    if (MultipleDeviceSelectionSupported != false) hash ^= MultipleDeviceSelectionSupported.GetHashCode();
    // Mixing in the case numbers makes a set-but-zero member hash differently from an unset group:
    // DefaultValueInt32 = 0 adds 0 from its value but 8 from its case.
    hash ^= (int) defaultValueCase_;
    hash ^= (int) forParentValueCase_;
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    // Gives the JSON diagnostic form of the message, meant for logs and debugging.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // Each tag is the field number shifted left three bits plus the wire type, so 8 is field 1 as
    // a varint; the field is written only when it differs from its zero default.
    if (Type != global::Draredor.ConfigSchema.Types.Type.Normal) {
      output.WriteRawTag(8);
      output.WriteEnum((int) Type);
    }
    if (AccessType != global::Draredor.ConfigSchema.Types.AccessType.ReadOnly) {
      output.WriteRawTag(16);
      output.WriteEnum((int) AccessType);
    }
    // Writes one tag-26 entry per string; an empty list writes nothing.
    availableValue_.WriteTo(output, _repeated_availableValue_codec);
    if (MaxValue != 0) {
      output.WriteRawTag(32);
      output.WriteInt32(MaxValue);
    }
    if (MinValue != 0) {
      output.WriteRawTag(40);
      output.WriteInt32(MinValue);
    }
    // Only the active one-of member is written, so at most one of tags 56, 64 and 74 appears; an
    // explicitly set false or 0 is still written, because the test is on the case and not the
    // value.
    if (defaultValueCase_ == DefaultValueOneofCase.DefaultValueBool) {
      output.WriteRawTag(56);
      output.WriteBool(DefaultValueBool);
    }
    if (defaultValueCase_ == DefaultValueOneofCase.DefaultValueInt32) {
      output.WriteRawTag(64);
      output.WriteInt32(DefaultValueInt32);
    }
    if (defaultValueCase_ == DefaultValueOneofCase.DefaultValueString) {
      // 74 is 9 << 3 | 2, the length-delimited form used for strings.
      output.WriteRawTag(74);
      output.WriteString(DefaultValueString);
    }
    if (forParentValueCase_ == ForParentValueOneofCase.ForParentValueBool) {
      output.WriteRawTag(80);
      output.WriteBool(ForParentValueBool);
    }
    if (forParentValueCase_ == ForParentValueOneofCase.ForParentValueInt32) {
      output.WriteRawTag(88);
      output.WriteInt32(ForParentValueInt32);
    }
    if (forParentValueCase_ == ForParentValueOneofCase.ForParentValueString) {
      output.WriteRawTag(98);
      output.WriteString(ForParentValueString);
    }
    if (Confirm != false) {
      // 104 is 13 << 3; every field number here is at most 15, so each tag fits in a single byte.
      output.WriteRawTag(104);
      output.WriteBool(Confirm);
    }
    if (Require != false) {
      output.WriteRawTag(112);
      output.WriteBool(Require);
    }
    if (MultipleDeviceSelectionSupported != false) {
      output.WriteRawTag(120);
      output.WriteBool(MultipleDeviceSelectionSupported);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // Has to match WriteTo field for field; the leading 1 in each term is the one-byte tag.
    int size = 0;
    if (Type != global::Draredor.ConfigSchema.Types.Type.Normal) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
    }
    if (AccessType != global::Draredor.ConfigSchema.Types.AccessType.ReadOnly) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AccessType);
    }
    size += availableValue_.CalculateSize(_repeated_availableValue_codec);
    if (MaxValue != 0) {
      // Example: MaxValue 300 needs a two-byte varint, so it adds 3 bytes in all; a negative int32
      // is encoded as a ten-byte varint, adding 11.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaxValue);
    }
    if (MinValue != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(MinValue);
    }
    if (defaultValueCase_ == DefaultValueOneofCase.DefaultValueBool) {
      // A bool is a one-byte varint, so tag plus value comes to 2 bytes.
      size += 1 + 1;
    }
    if (defaultValueCase_ == DefaultValueOneofCase.DefaultValueInt32) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(DefaultValueInt32);
    }
    if (defaultValueCase_ == DefaultValueOneofCase.DefaultValueString) {
      // ComputeStringSize counts the length prefix plus the UTF-8 bytes of the string.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(DefaultValueString);
    }
    if (forParentValueCase_ == ForParentValueOneofCase.ForParentValueBool) {
      size += 1 + 1;
    }
    if (forParentValueCase_ == ForParentValueOneofCase.ForParentValueInt32) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ForParentValueInt32);
    }
    if (forParentValueCase_ == ForParentValueOneofCase.ForParentValueString) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(ForParentValueString);
    }
    if (Confirm != false) {
      size += 1 + 1;
    }
    if (Require != false) {
      size += 1 + 1;
    }
    if (MultipleDeviceSelectionSupported != false) {
      size += 1 + 1;
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(ConfigSchema other) {
    // Merging null changes nothing.
    if (other == null) {
      return;
    }
    // Scalars are copied only when the source holds a non-default value, so a merge cannot set a
    // field here back to Normal, ReadOnly, 0 or false.
    if (other.Type != global::Draredor.ConfigSchema.Types.Type.Normal) {
      Type = other.Type;
    }
    if (other.AccessType != global::Draredor.ConfigSchema.Types.AccessType.ReadOnly) {
      AccessType = other.AccessType;
    }
    // The other message's strings are appended after the existing ones, duplicates included,
    // rather than replacing them.
    availableValue_.Add(other.availableValue_);
    if (other.MaxValue != 0) {
      MaxValue = other.MaxValue;
    }
    if (other.MinValue != 0) {
      MinValue = other.MinValue;
    }
    if (other.Confirm != false) {
      Confirm = other.Confirm;
    }
    if (other.Require != false) {
      Require = other.Require;
    }
    if (other.MultipleDeviceSelectionSupported != false) {
      MultipleDeviceSelectionSupported = other.MultipleDeviceSelectionSupported;
    }
    // A set group in the source overwrites this message's group even if a different member was
    // active here; an unset source group leaves it as it is.
    switch (other.DefaultValueCase) {
      case DefaultValueOneofCase.DefaultValueBool:
        DefaultValueBool = other.DefaultValueBool;
        break;
      case DefaultValueOneofCase.DefaultValueInt32:
        DefaultValueInt32 = other.DefaultValueInt32;
        break;
      case DefaultValueOneofCase.DefaultValueString:
        DefaultValueString = other.DefaultValueString;
        break;
    }
    switch (other.ForParentValueCase) {
      case ForParentValueOneofCase.ForParentValueBool:
        ForParentValueBool = other.ForParentValueBool;
        break;
      case ForParentValueOneofCase.ForParentValueInt32:
        ForParentValueInt32 = other.ForParentValueInt32;
        break;
      case ForParentValueOneofCase.ForParentValueString:
        ForParentValueString = other.ForParentValueString;
        break;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of input, which ends the loop; fields may come in any order,
    // and a later occurrence of a scalar overwrites an earlier one.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Unrecognized tags are skipped and not kept, so writing the message back out leaves
          // them behind.
          input.SkipLastField();
          break;
        case 8: {
          // The number is cast without a range check, so a value outside the declared members,
          // such as 3, is stored and written back unchanged.
          type_ = (global::Draredor.ConfigSchema.Types.Type) input.ReadEnum();
          break;
        }
        case 16: {
          accessType_ = (global::Draredor.ConfigSchema.Types.AccessType) input.ReadEnum();
          break;
        }
        case 26: {
          // Each tag-26 occurrence appends one more string to the list.
          availableValue_.AddEntriesFrom(input, _repeated_availableValue_codec);
          break;
        }
        case 32: {
          MaxValue = input.ReadInt32();
          break;
        }
        case 40: {
          MinValue = input.ReadInt32();
          break;
        }
        case 56: {
          // Reading through the setter switches the group's case, so when several members of one
          // group appear, the last one read wins.
          DefaultValueBool = input.ReadBool();
          break;
        }
        case 64: {
          DefaultValueInt32 = input.ReadInt32();
          break;
        }
        case 74: {
          DefaultValueString = input.ReadString();
          break;
        }
        case 80: {
          ForParentValueBool = input.ReadBool();
          break;
        }
        case 88: {
          ForParentValueInt32 = input.ReadInt32();
          break;
        }
        case 98: {
          ForParentValueString = input.ReadString();
          break;
        }
        case 104: {
          Confirm = input.ReadBool();
          break;
        }
        case 112: {
          Require = input.ReadBool();
          break;
        }
        case 120: {
          MultipleDeviceSelectionSupported = input.ReadBool();
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the ConfigSchema message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static partial class Types {
    /// <summary>
    /// The numbers are the wire values; ReadOnly, at 0, is the default that is never serialized.
    /// </summary>
    public enum AccessType {
      [pbr::OriginalName("READ_ONLY")] ReadOnly = 0,
      [pbr::OriginalName("WRITE_ONLY")] WriteOnly = 1,
      [pbr::OriginalName("READ_WRITE")] ReadWrite = 2,
    }

    /// <summary>
    /// The numbers have gaps (0, 1, 5, 8, 10), so they cannot be used as indexes or as a continuous
    /// range.
    /// </summary>
    public enum Type {
      [pbr::OriginalName("NORMAL")] Normal = 0,
      [pbr::OriginalName("COMMAND")] Command = 1,
      [pbr::OriginalName("FILE_ID")] FileId = 5,
      [pbr::OriginalName("PASSWORD")] Password = 8,
      [pbr::OriginalName("TIME")] Time = 10,
    }

  }
  #endregion

}
}

#endregion Designer generated code
