/*
 * Defines the protobuf message classes for the site requests and responses in the Draredor
 * namespace, and suppresses warnings for missing XML docs, use of obsolete members and
 * CLS-compliance attributes. The request messages carry string fields: an auth token as field 1
 * and, for monitor and remove requests, an id as field 2. The response messages carry no fields.
 * Each class is encoded by CalculateSize followed by WriteTo, and decoded through its static
 * Parser into MergeFrom(CodedInputStream). Its schema comes from DrareDorReflection by list index.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {

#region Messages
/// <summary>
/// Holds a single string field, number 1. The empty string is its default and is treated as absent
/// by the hashing, encoding and merge code.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class GetSitesRequest : pb::IMessage<GetSitesRequest> {
  /// <summary>
  /// One shared parser per type, whose factory lambda builds a fresh empty instance for each parse
  /// so parsed messages never share state.
  /// </summary>
  private static readonly pb::MessageParser<GetSitesRequest> _parser = new pb::MessageParser<GetSitesRequest>(() => new GetSitesRequest());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<GetSitesRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Position 18 in the reflection descriptor's message list; it must match where this message
    // sits in that list, or reflection and JSON formatting would describe it with another
    // message's schema.
    get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[18]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    // Explicit interface implementation that forwards to the static descriptor, so generic
    // IMessage code sees the same schema.
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetSitesRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetSitesRequest(GetSitesRequest other) : this() {
    // Copies the string reference; strings are immutable, so the clone and the source can change
    // independently afterwards.
    authToken_ = other.authToken_;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetSitesRequest Clone() {
    return new GetSitesRequest(this);
  }

  /// <summary>Field number for the "authToken" field.</summary>
  public const int AuthTokenFieldNumber = 1;
  /// <summary>
  /// Starts as the empty string and the setter rejects null, so every member can read Length
  /// without a null check.
  /// </summary>
  private string authToken_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string AuthToken {
    get { return authToken_; }
    set {
      // CheckNotNull throws ArgumentNullException for null and otherwise returns the value
      // unchanged.
      authToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    // The as-cast yields null for any other type, including other message classes with identical
    // fields, and the typed overload then returns false.
    return Equals(other as GetSitesRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(GetSitesRequest other) {
    // Null never equals an instance; the same reference short-circuits to true before any field is
    // compared.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The string != operator compares ordinally, so tokens differing only in case or normalization
    // are unequal.
    if (AuthToken != other.AuthToken) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // Starts at 1 and mixes in a field hash only when non-empty, so two default instances both
    // hash to 1, consistent with Equals treating them as equal.
    if (AuthToken.Length != 0) hash ^= AuthToken.GetHashCode();
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    // Renders the message as JSON text for logging and debugging, not as a binary encoding.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    if (AuthToken.Length != 0) {
      // Tag 10 is (field 1 << 3) | wire type 2, length-delimited. An empty token writes nothing,
      // so a default message encodes to zero bytes.
      output.WriteRawTag(10);
      output.WriteString(AuthToken);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (AuthToken.Length != 0) {
      // One tag byte plus the length-prefixed UTF-8 bytes. For example, "abc" gives 1 + (1 + 3) =
      // 5. This must skip the same empty fields as WriteTo so the computed size matches the bytes
      // written.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(AuthToken);
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(GetSitesRequest other) {
    // Merging from null leaves this instance unchanged.
    if (other == null) {
      return;
    }
    // Only a non-empty value overwrites, so merging can never clear a set token back to empty.
    if (other.AuthToken.Length != 0) {
      AuthToken = other.AuthToken;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of input, which ends the loop; the stream is consumed to its
    // end.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any tag other than the known ones is skipped and not kept, so re-encoding this message
          // drops fields it does not declare.
          input.SkipLastField();
          break;
        case 10: {
          // If tag 10 appears more than once, each read overwrites the last, so the final
          // occurrence wins.
          AuthToken = input.ReadString();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Carries the same token as field 1 plus a string id as field 2. Both default to empty and are
/// handled independently in every method.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class MonitorSiteRequest : pb::IMessage<MonitorSiteRequest> {
  private static readonly pb::MessageParser<MonitorSiteRequest> _parser = new pb::MessageParser<MonitorSiteRequest>(() => new MonitorSiteRequest());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<MonitorSiteRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Position 19 in the reflection descriptor's message list, which must stay aligned with this
    // type.
    get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[19]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public MonitorSiteRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public MonitorSiteRequest(MonitorSiteRequest other) : this() {
    authToken_ = other.authToken_;
    // Both fields are copied by reference, which is safe because strings are immutable.
    id_ = other.id_;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public MonitorSiteRequest Clone() {
    return new MonitorSiteRequest(this);
  }

  /// <summary>Field number for the "authToken" field.</summary>
  public const int AuthTokenFieldNumber = 1;
  private string authToken_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string AuthToken {
    get { return authToken_; }
    set {
      authToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "id" field.</summary>
  public const int IdFieldNumber = 2;
  private string id_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string Id {
    get { return id_; }
    set {
      // Same null rule as the token: null throws, so Id is never null.
      id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as MonitorSiteRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(MonitorSiteRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (AuthToken != other.AuthToken) return false;
    // Both fields must match ordinally; the token is checked first, and a mismatch there returns
    // without comparing ids.
    if (Id != other.Id) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (AuthToken.Length != 0) hash ^= AuthToken.GetHashCode();
    // XOR is order-free, so token "a" with id "b" hashes the same as token "b" with id "a". Equals
    // still tells them apart.
    if (Id.Length != 0) hash ^= Id.GetHashCode();
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    if (AuthToken.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(AuthToken);
    }
    if (Id.Length != 0) {
      // Tag 18 is (field 2 << 3) | wire type 2. Fields are written in ascending field-number
      // order, each only when non-empty.
      output.WriteRawTag(18);
      output.WriteString(Id);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (AuthToken.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(AuthToken);
    }
    if (Id.Length != 0) {
      // For example, token "ab" and id "xyz" give (1 + 1 + 2) + (1 + 1 + 3) = 9 bytes.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(MonitorSiteRequest other) {
    if (other == null) {
      return;
    }
    if (other.AuthToken.Length != 0) {
      AuthToken = other.AuthToken;
    }
    // Each field merges on its own, so another message with only an id replaces the id and keeps
    // this token.
    if (other.Id.Length != 0) {
      Id = other.Id;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          input.SkipLastField();
          break;
        case 10: {
          AuthToken = input.ReadString();
          break;
        }
        // The id is decoded independently of the token, in whatever order the two tags arrive.
        case 18: {
          Id = input.ReadString();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Has no fields: every instance is equal to every other, hashes to 1 and encodes to zero bytes.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class MonitorSiteResponse : pb::IMessage<MonitorSiteResponse> {
  private static readonly pb::MessageParser<MonitorSiteResponse> _parser = new pb::MessageParser<MonitorSiteResponse>(() => new MonitorSiteResponse());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<MonitorSiteResponse> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Position 20 in the reflection descriptor's message list.
    get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[20]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public MonitorSiteResponse() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public MonitorSiteResponse(MonitorSiteResponse other) : this() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public MonitorSiteResponse Clone() {
    return new MonitorSiteResponse(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as MonitorSiteResponse);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(MonitorSiteResponse other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // With no fields to compare, any non-null instance of this type counts as equal.
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Writes nothing, matching the zero returned by CalculateSize.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(MonitorSiteResponse other) {
    if (other == null) {
      return;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Every tag is skipped, so parsing any well-formed input yields an empty instance.
          input.SkipLastField();
          break;
      }
    }
  }

}

/// <summary>
/// Same field layout and encoding as MonitorSiteRequest but a separate type with its own
/// descriptor. An instance is never equal to a MonitorSiteRequest, even with the same values.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class RemoveSiteRequest : pb::IMessage<RemoveSiteRequest> {
  private static readonly pb::MessageParser<RemoveSiteRequest> _parser = new pb::MessageParser<RemoveSiteRequest>(() => new RemoveSiteRequest());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<RemoveSiteRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Position 21 in the reflection descriptor's message list.
    get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[21]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public RemoveSiteRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public RemoveSiteRequest(RemoveSiteRequest other) : this() {
    authToken_ = other.authToken_;
    // Both fields are copied so the clone compares equal to its source.
    id_ = other.id_;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public RemoveSiteRequest Clone() {
    return new RemoveSiteRequest(this);
  }

  /// <summary>Field number for the "authToken" field.</summary>
  public const int AuthTokenFieldNumber = 1;
  private string authToken_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string AuthToken {
    get { return authToken_; }
    set {
      authToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "id" field.</summary>
  public const int IdFieldNumber = 2;
  private string id_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string Id {
    get { return id_; }
    set {
      id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as RemoveSiteRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(RemoveSiteRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (AuthToken != other.AuthToken) return false;
    // Both fields must match ordinally for equality.
    if (Id != other.Id) return false;
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (AuthToken.Length != 0) hash ^= AuthToken.GetHashCode();
    if (Id.Length != 0) hash ^= Id.GetHashCode();
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    if (AuthToken.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(AuthToken);
    }
    if (Id.Length != 0) {
      // Tag 18 for the id, written after the token. A message with only an id set encodes just
      // this field.
      output.WriteRawTag(18);
      output.WriteString(Id);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (AuthToken.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(AuthToken);
    }
    if (Id.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(RemoveSiteRequest other) {
    if (other == null) {
      return;
    }
    if (other.AuthToken.Length != 0) {
      AuthToken = other.AuthToken;
    }
    if (other.Id.Length != 0) {
      // A non-empty id from the other message replaces this one; an empty one is ignored.
      Id = other.Id;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          input.SkipLastField();
          break;
        case 10: {
          AuthToken = input.ReadString();
          break;
        }
        case 18: {
          // A repeated id tag overwrites the earlier value.
          Id = input.ReadString();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Has no fields, like MonitorSiteResponse, but is a distinct type with its own descriptor.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class RemoveSiteResponse : pb::IMessage<RemoveSiteResponse> {
  private static readonly pb::MessageParser<RemoveSiteResponse> _parser = new pb::MessageParser<RemoveSiteResponse>(() => new RemoveSiteResponse());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<RemoveSiteResponse> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Position 22 in the reflection descriptor's message list.
    get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[22]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public RemoveSiteResponse() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public RemoveSiteResponse(RemoveSiteResponse other) : this() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public RemoveSiteResponse Clone() {
    return new RemoveSiteResponse(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as RemoveSiteResponse);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(RemoveSiteResponse other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Any two non-null instances are equal, since there is no field to differ.
    return true;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // Constant hash 1, consistent with all instances being equal.
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(RemoveSiteResponse other) {
    if (other == null) {
      return;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Unknown tags are skipped and discarded, so decoding always leaves an empty instance.
          input.SkipLastField();
          break;
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
