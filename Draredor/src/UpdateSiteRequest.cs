/*
 * Carries a request to change a site's settings as a protobuf message. AuthToken and Id are plain
 * proto3 strings, where an empty string counts as unset and is never written. Alias, Password,
 * Username, Port, InvalidCertWarning and ServerVersion are wrapper fields: null means absent,
 * while an empty string, zero or false is still sent. WriteTo and CalculateSize apply the same
 * presence tests in the same order. MergeFrom(CodedInputStream) parses the fields by tag, and
 * MergeFrom(UpdateSiteRequest) overlays another request using the same default-value rule.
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
///Request to update settings of a site
/// </summary>
public sealed class UpdateSiteRequest : pb::IMessage<UpdateSiteRequest>
{
  /// <summary>
  /// Shared parser whose factory gives each parse a fresh request for MergeFrom(CodedInputStream)
  /// to fill.
  /// </summary>
  private static readonly pb::MessageParser<UpdateSiteRequest> _parser = new pb::MessageParser<UpdateSiteRequest>(() => new UpdateSiteRequest());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<UpdateSiteRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Looks the message up by position in the file descriptor's message list, so this index must
    // match the order of messages there.
    get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[24]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public UpdateSiteRequest() {
  }

  /// <summary>
  /// Copies each field directly or through its property. None of these setters transform the value,
  /// and every value is a string or a nullable value type, so nothing mutable is shared.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public UpdateSiteRequest(UpdateSiteRequest other) : this() {
    authToken_ = other.authToken_;
    id_ = other.id_;
    Alias = other.Alias;
    Password = other.Password;
    Username = other.Username;
    Port = other.Port;
    InvalidCertWarning = other.InvalidCertWarning;
    ServerVersion = other.ServerVersion;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public UpdateSiteRequest Clone() {
    return new UpdateSiteRequest(this);
  }

  /// <summary>Field number for the "auth_token" field.</summary>
  public const int AuthTokenFieldNumber = 1;
  /// <summary>
  /// Starts empty and rejects null, unlike the wrapper fields below, which accept null.
  /// </summary>
  private string authToken_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string AuthToken {
    get { return authToken_; }
    set {
      authToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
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

  /// <summary>Field number for the "alias" field.</summary>
  public const int AliasFieldNumber = 3;
  /// <summary>
  /// 26 is (3 &lt;&lt; 3) | 2: the string travels inside a wrapper message, so a null Alias is
  /// skipped but an empty one is written.
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_alias_codec = pb::FieldCodec.ForClassWrapper<string>(26);
  /// <summary>
  /// Null means absent, and the setter accepts null without any check.
  /// </summary>
  private string alias_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Alias {
    get { return alias_; }
    set {
      alias_ = value;
    }
  }

  /// <summary>Field number for the "password" field.</summary>
  public const int PasswordFieldNumber = 4;
  private static readonly pb::FieldCodec<string> _single_password_codec = pb::FieldCodec.ForClassWrapper<string>(34);
  private string password_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Password {
    get { return password_; }
    set {
      password_ = value;
    }
  }

  /// <summary>Field number for the "username" field.</summary>
  public const int UsernameFieldNumber = 5;
  private static readonly pb::FieldCodec<string> _single_username_codec = pb::FieldCodec.ForClassWrapper<string>(42);
  private string username_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Username {
    get { return username_; }
    set {
      username_ = value;
    }
  }

  /// <summary>Field number for the "port" field.</summary>
  public const int PortFieldNumber = 6;
  /// <summary>
  /// 50 is (6 &lt;&lt; 3) | 2. The int is carried inside a wrapper, so unlike Site.Port, a Port of
  /// 0 can still be sent.
  /// </summary>
  private static readonly pb::FieldCodec<int?> _single_port_codec = pb::FieldCodec.ForStructWrapper<int>(50);
  private int? port_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int? Port {
    get { return port_; }
    set {
      port_ = value;
    }
  }

  /// <summary>Field number for the "invalid_cert_warning" field.</summary>
  public const int InvalidCertWarningFieldNumber = 7;
  private static readonly pb::FieldCodec<bool?> _single_invalidCertWarning_codec = pb::FieldCodec.ForStructWrapper<bool>(58);
  private bool? invalidCertWarning_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool? InvalidCertWarning {
    get { return invalidCertWarning_; }
    set {
      invalidCertWarning_ = value;
    }
  }

  /// <summary>Field number for the "server_version" field.</summary>
  public const int ServerVersionFieldNumber = 9;
  /// <summary>
  /// 74 is (9 &lt;&lt; 3) | 2, another string wrapper.
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_serverVersion_codec = pb::FieldCodec.ForClassWrapper<string>(74);
  private string serverVersion_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string ServerVersion {
    get { return serverVersion_; }
    set {
      serverVersion_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as UpdateSiteRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(UpdateSiteRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Wrapper properties compare as nullable values and strings, so null and an empty string, or
    // null and 0, are unequal.
    if (AuthToken != other.AuthToken) return false;
    if (Id != other.Id) return false;
    if (Alias != other.Alias) return false;
    if (Password != other.Password) return false;
    if (Username != other.Username) return false;
    if (Port != other.Port) return false;
    if (InvalidCertWarning != other.InvalidCertWarning) return false;
    if (ServerVersion != other.ServerVersion) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (AuthToken.Length != 0) hash ^= AuthToken.GetHashCode();
    if (Id.Length != 0) hash ^= Id.GetHashCode();
    // A wrapper field joins the hash whenever it is not null, even when it holds an empty string,
    // zero or false.
    if (alias_ != null) hash ^= Alias.GetHashCode();
    if (password_ != null) hash ^= Password.GetHashCode();
    if (username_ != null) hash ^= Username.GetHashCode();
    if (port_ != null) hash ^= Port.GetHashCode();
    if (invalidCertWarning_ != null) hash ^= InvalidCertWarning.GetHashCode();
    if (serverVersion_ != null) hash ^= ServerVersion.GetHashCode();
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
    if (Id.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(Id);
    }
    // The codec writes the tag and the wrapped value itself, so only the null test is needed here.
    if (alias_ != null) {
      _single_alias_codec.WriteTagAndValue(output, Alias);
    }
    if (password_ != null) {
      _single_password_codec.WriteTagAndValue(output, Password);
    }
    if (username_ != null) {
      _single_username_codec.WriteTagAndValue(output, Username);
    }
    if (port_ != null) {
      _single_port_codec.WriteTagAndValue(output, Port);
    }
    if (invalidCertWarning_ != null) {
      _single_invalidCertWarning_codec.WriteTagAndValue(output, InvalidCertWarning);
    }
    if (serverVersion_ != null) {
      _single_serverVersion_codec.WriteTagAndValue(output, ServerVersion);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // AuthToken and Id each cost one tag byte plus a length-prefixed string. The codec sizes
    // already include the tag and the wrapper's length prefix.
    int size = 0;
    if (AuthToken.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(AuthToken);
    }
    if (Id.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
    }
    if (alias_ != null) {
      size += _single_alias_codec.CalculateSizeWithTag(Alias);
    }
    if (password_ != null) {
      size += _single_password_codec.CalculateSizeWithTag(Password);
    }
    if (username_ != null) {
      size += _single_username_codec.CalculateSizeWithTag(Username);
    }
    if (port_ != null) {
      size += _single_port_codec.CalculateSizeWithTag(Port);
    }
    if (invalidCertWarning_ != null) {
      size += _single_invalidCertWarning_codec.CalculateSizeWithTag(InvalidCertWarning);
    }
    if (serverVersion_ != null) {
      size += _single_serverVersion_codec.CalculateSizeWithTag(ServerVersion);
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(UpdateSiteRequest other) {
    if (other == null) {
      return;
    }
    // Empty source strings never overwrite AuthToken or Id.
    if (other.AuthToken.Length != 0) {
      AuthToken = other.AuthToken;
    }
    if (other.Id.Length != 0) {
      Id = other.Id;
    }
    if (other.alias_ != null) {
      // A source wrapper value is copied when this field is still null or when the value is not
      // the default. A source Alias of "" therefore fills an absent alias but does not clear one
      // that is already set.
      if (alias_ == null || other.Alias != "") {
        Alias = other.Alias;
      }
    }
    if (other.password_ != null) {
      if (password_ == null || other.Password != "") {
        Password = other.Password;
      }
    }
    if (other.username_ != null) {
      if (username_ == null || other.Username != "") {
        Username = other.Username;
      }
    }
    if (other.port_ != null) {
      // Example: if this Port is 8080 and the source Port is 0, the result stays 8080. If this
      // Port is null, the result becomes 0.
      if (port_ == null || other.Port != 0) {
        Port = other.Port;
      }
    }
    if (other.invalidCertWarning_ != null) {
      if (invalidCertWarning_ == null || other.InvalidCertWarning != false) {
        InvalidCertWarning = other.InvalidCertWarning;
      }
    }
    if (other.serverVersion_ != null) {
      if (serverVersion_ == null || other.ServerVersion != "") {
        ServerVersion = other.ServerVersion;
      }
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Reads until ReadTag returns 0 at the end of the input.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Unknown tags are skipped, so input carrying extra fields still parses.
          input.SkipLastField();
          break;
        case 10: {
          AuthToken = input.ReadString();
          break;
        }
        case 18: {
          Id = input.ReadString();
          break;
        }
        case 26: {
          // Applies the same rule as MergeFrom(UpdateSiteRequest): an empty value read here only
          // fills an absent Alias.
          string value = _single_alias_codec.Read(input);
          if (alias_ == null || value != "") {
            Alias = value;
          }
          break;
        }
        case 34: {
          string value = _single_password_codec.Read(input);
          if (password_ == null || value != "") {
            Password = value;
          }
          break;
        }
        case 42: {
          string value = _single_username_codec.Read(input);
          if (username_ == null || value != "") {
            Username = value;
          }
          break;
        }
        case 50: {
          int? value = _single_port_codec.Read(input);
          // A 0 read from the wire sets Port only while it is still null, so a port already set is
          // kept.
          if (port_ == null || value != 0) {
            Port = value;
          }
          break;
        }
        case 58: {
          bool? value = _single_invalidCertWarning_codec.Read(input);
          if (invalidCertWarning_ == null || value != false) {
            InvalidCertWarning = value;
          }
          break;
        }
        case 74: {
          string value = _single_serverVersion_codec.Read(input);
          if (serverVersion_ == null || value != "") {
            ServerVersion = value;
          }
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
