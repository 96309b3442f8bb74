/*
 * Holds one site record as a protobuf message: alias, id, host, credentials, port, state, type,
 * vendor, version, username, a certificate-warning flag and an optional authorized flag. The first
 * eleven fields follow proto3 rules. A default value there (empty string, zero, false, or the zero
 * enum member) is neither written nor merged, so it counts as unset. Authorized is a nullable bool
 * carried in a wrapper message, so absent differs from false. WriteTo and CalculateSize walk the
 * fields in the same order with the same presence tests, so the computed size matches the bytes
 * written. MergeFrom(CodedInputStream) reads the fields back by tag, and MergeFrom(Site) overlays
 * the non-default fields of another instance.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {

#region Messages
/// <summary>
///Information about a site
/// </summary>
public sealed class Site : pb::IMessage<Site>
{
  /// <summary>
  /// Shared parser whose factory hands each parse a fresh Site, which MergeFrom(CodedInputStream)
  /// then fills.
  /// </summary>
  private static readonly pb::MessageParser<Site> _parser = new pb::MessageParser<Site>(() => new Site());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<Site> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Looks the message up by position in the file descriptor's message list, so this index must
    // stay in step with the order of messages there.
    get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[23]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public Site() {
  }

  /// <summary>
  /// Copies every field one by one. All of them are strings, enums, value types or a nullable bool,
  /// so the copy shares no mutable state with the source.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public Site(Site other) : this() {
    alias_ = other.alias_;
    id_ = other.id_;
    host_ = other.host_;
    password_ = other.password_;
    port_ = other.port_;
    state_ = other.state_;
    type_ = other.type_;
    vendor_ = other.vendor_;
    version_ = other.version_;
    username_ = other.username_;
    invalidCertWarning_ = other.invalidCertWarning_;
    // Goes through the property instead of the field. The setter does no checks, so the effect is
    // the same.
    Authorized = other.Authorized;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public Site Clone() {
    return new Site(this);
  }

  /// <summary>Field number for the "alias" field.</summary>
  public const int AliasFieldNumber = 1;
  /// <summary>
  /// Strings start empty, not null, and their setters reject null through CheckNotNull. The Length
  /// checks in WriteTo, CalculateSize and MergeFrom therefore never meet a null.
  /// </summary>
  private string alias_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Alias {
    get { return alias_; }
    set {
      alias_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "id" field.</summary>
  public const int IdFieldNumber = 2;
  private string id_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Id {
    get { return id_; }
    set {
      id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "host" field.</summary>
  public const int HostFieldNumber = 3;
  private string host_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Host {
    get { return host_; }
    set {
      host_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "password" field.</summary>
  public const int PasswordFieldNumber = 4;
  private string password_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Password {
    get { return password_; }
    set {
      password_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "port" field.</summary>
  public const int PortFieldNumber = 5;
  /// <summary>
  /// Zero means unset: it is neither written nor merged, so on the wire a port of 0 looks the same
  /// as no port.
  /// </summary>
  private int port_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int Port {
    get { return port_; }
    set {
      port_ = value;
    }
  }

  /// <summary>Field number for the "state" field.</summary>
  public const int StateFieldNumber = 6;
  /// <summary>
  /// Enum fields start at their zero member, which plays the same unset role as an empty string.
  /// </summary>
  private global::Draredor.Site.Types.State state_ = global::Draredor.Site.Types.State.UnknownState;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::Draredor.Site.Types.State State {
    get { return state_; }
    set {
      state_ = value;
    }
  }

  /// <summary>Field number for the "type" field.</summary>
  public const int TypeFieldNumber = 7;
  private global::Draredor.Site.Types.Type type_ = global::Draredor.Site.Types.Type.Unknown;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::Draredor.Site.Types.Type Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "vendor" field.</summary>
  public const int VendorFieldNumber = 8;
  private string vendor_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Vendor {
    get { return vendor_; }
    set {
      vendor_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "version" field.</summary>
  public const int VersionFieldNumber = 9;
  private string version_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Version {
    get { return version_; }
    set {
      version_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "username" field.</summary>
  public const int UsernameFieldNumber = 10;
  private string username_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Username {
    get { return username_; }
    set {
      username_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "invalid_cert_warning" field.</summary>
  public const int InvalidCertWarningFieldNumber = 11;
  private bool invalidCertWarning_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool InvalidCertWarning {
    get { return invalidCertWarning_; }
    set {
      invalidCertWarning_ = value;
    }
  }

  /// <summary>Field number for the "authorized" field.</summary>
  public const int AuthorizedFieldNumber = 15;
  /// <summary>
  /// Codec for a bool wrapper at field 15. 122 is the tag (15 &lt;&lt; 3) | 2, a length-delimited
  /// nested message, which lets null mean absent while both false and true are sent.
  /// </summary>
  private static readonly pb::FieldCodec<bool?> _single_authorized_codec = pb::FieldCodec.ForStructWrapper<bool>(122);
  private bool? authorized_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool? Authorized {
    get { return authorized_; }
    set {
      authorized_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as Site);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(Site other) {
    // Null is never equal. The same reference is equal at once, without comparing any fields.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Fields compare by value. Strings use ordinal ==, and Authorized compares nullable values, so
    // null differs from false.
    if (Alias != other.Alias) return false;
    if (Id != other.Id) return false;
    if (Host != other.Host) return false;
    if (Password != other.Password) return false;
    if (Port != other.Port) return false;
    if (State != other.State) return false;
    if (Type != other.Type) return false;
    if (Vendor != other.Vendor) return false;
    if (Version != other.Version) return false;
    if (Username != other.Username) return false;
    if (InvalidCertWarning != other.InvalidCertWarning) return false;
    if (Authorized != other.Authorized) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Starts from 1 and XORs in the hash of each field that differs from its default, so messages
    // that Equals treats as equal get the same hash.
    int hash = 1;
    if (Alias.Length != 0) hash ^= Alias.GetHashCode();
    if (Id.Length != 0) hash ^= Id.GetHashCode();
    if (Host.Length != 0) hash ^= Host.GetHashCode();
    if (Password.Length != 0) hash ^= Password.GetHashCode();
    if (Port != 0) hash ^= Port.GetHashCode();
    if (State != global::Draredor.Site.Types.State.UnknownState) hash ^= State.GetHashCode();
    if (Type != global::Draredor.Site.Types.Type.Unknown) hash ^= Type.GetHashCode();
    if (Vendor.Length != 0) hash ^= Vendor.GetHashCode();
    if (Version.Length != 0) hash ^= Version.GetHashCode();
    if (Username.Length != 0) hash ^= Username.GetHashCode();
    if (InvalidCertWarning != false) hash ^= InvalidCertWarning.GetHashCode();
    if (authorized_ != null) hash ^= Authorized.GetHashCode();
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    // Renders the message as JSON through the library's diagnostic formatter.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // Each raw tag is (field number << 3) | wire type. Alias is field 1 and length-delimited,
    // giving 10. Port is field 5 and a varint, giving 40.
    if (Alias.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(Alias);
    }
    if (Id.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(Id);
    }
    if (Host.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(Host);
    }
    if (Password.Length != 0) {
      output.WriteRawTag(34);
      output.WriteString(Password);
    }
    if (Port != 0) {
      output.WriteRawTag(40);
      output.WriteInt32(Port);
    }
    if (State != global::Draredor.Site.Types.State.UnknownState) {
      output.WriteRawTag(48);
      output.WriteEnum((int) State);
    }
    if (Type != global::Draredor.Site.Types.Type.Unknown) {
      output.WriteRawTag(56);
      output.WriteEnum((int) Type);
    }
    if (Vendor.Length != 0) {
      output.WriteRawTag(66);
      output.WriteString(Vendor);
    }
    if (Version.Length != 0) {
      output.WriteRawTag(74);
      output.WriteString(Version);
    }
    if (Username.Length != 0) {
      output.WriteRawTag(82);
      output.WriteString(Username);
    }
    if (InvalidCertWarning != false) {
      output.WriteRawTag(88);
      output.WriteBool(InvalidCertWarning);
    }
    // The codec writes its own tag 122 and the wrapped value. A false value is still sent, because
    // presence is tracked by null.
    if (authorized_ != null) {
      _single_authorized_codec.WriteTagAndValue(output, Authorized);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // Mirrors WriteTo. Every field number here is below 16, so each present field costs one tag
    // byte plus its encoded value, and a string also adds its length prefix and UTF-8 bytes.
    int size = 0;
    if (Alias.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Alias);
    }
    if (Id.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
    }
    if (Host.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Host);
    }
    if (Password.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Password);
    }
    if (Port != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Port);
    }
    if (State != global::Draredor.Site.Types.State.UnknownState) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) State);
    }
    if (Type != global::Draredor.Site.Types.Type.Unknown) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
    }
    if (Vendor.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Vendor);
    }
    if (Version.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Version);
    }
    if (Username.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Username);
    }
    if (InvalidCertWarning != false) {
      // One tag byte plus one byte for the bool varint.
      size += 1 + 1;
    }
    if (authorized_ != null) {
      // The codec's size already includes the tag and the wrapper's length prefix.
      size += _single_authorized_codec.CalculateSizeWithTag(Authorized);
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(Site other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only non-default source fields overwrite this one. For example, merging a source whose Port
    // is 0 keeps the current port.
    if (other.Alias.Length != 0) {
      Alias = other.Alias;
    }
    if (other.Id.Length != 0) {
      Id = other.Id;
    }
    if (other.Host.Length != 0) {
      Host = other.Host;
    }
    if (other.Password.Length != 0) {
      Password = other.Password;
    }
    if (other.Port != 0) {
      Port = other.Port;
    }
    if (other.State != global::Draredor.Site.Types.State.UnknownState) {
      State = other.State;
    }
    if (other.Type != global::Draredor.Site.Types.Type.Unknown) {
      Type = other.Type;
    }
    if (other.Vendor.Length != 0) {
      Vendor = other.Vendor;
    }
    if (other.Version.Length != 0) {
      Version = other.Version;
    }
    if (other.Username.Length != 0) {
      Username = other.Username;
    }
    if (other.InvalidCertWarning != false) {
      InvalidCertWarning = other.InvalidCertWarning;
    }
    if (other.authorized_ != null) {
      // A source value of true is always copied. False is copied only when Authorized is still
      // null here, so a present true is not replaced by false.
      if (authorized_ == null || other.Authorized != false) {
        Authorized = other.Authorized;
      }
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Reads tags until ReadTag returns 0 at the end of the input. A field that appears twice
    // overwrites its earlier value.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Unknown tags are skipped, so input carrying extra fields still parses.
          input.SkipLastField();
          break;
        case 10: {
          Alias = input.ReadString();
          break;
        }
        case 18: {
          Id = input.ReadString();
          break;
        }
        case 26: {
          Host = input.ReadString();
          break;
        }
        case 34: {
          Password = input.ReadString();
          break;
        }
        case 40: {
          Port = input.ReadInt32();
          break;
        }
        case 48: {
          // The enum value is cast without a range check, so a number outside the declared members
          // is kept as it is.
          state_ = (global::Draredor.Site.Types.State) input.ReadEnum();
          break;
        }
        case 56: {
          type_ = (global::Draredor.Site.Types.Type) input.ReadEnum();
          break;
        }
        case 66: {
          Vendor = input.ReadString();
          break;
        }
        case 74: {
          Version = input.ReadString();
          break;
        }
        case 82: {
          Username = input.ReadString();
          break;
        }
        case 88: {
          InvalidCertWarning = input.ReadBool();
          break;
        }
        // Reads the wrapper and applies the same rule as MergeFrom(Site): a false value only fills
        // an absent Authorized.
        case 122: {
          bool? value = _single_authorized_codec.Read(input);
          if (authorized_ == null || value != false) {
            Authorized = value;
          }
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the Site message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static class Types {
    /// <summary>
    /// The zero members are the defaults that mark State and Type as unset on the wire.
    /// </summary>
    public enum State {
      [pbr::OriginalName("UNKNOWN_STATE")] UnknownState = 0,
      [pbr::OriginalName("ONLINE")] Online = 1,
      [pbr::OriginalName("OFFLINE")] Offline = 2,
    }

    public enum Type {
      [pbr::OriginalName("UNKNOWN")] Unknown = 0,
      [pbr::OriginalName("VX")] Vx = 1,
      [pbr::OriginalName("ENDURA")] Endura = 2,
    }
  }
  #endregion

}

#endregion

}

#endregion Designer generated code
