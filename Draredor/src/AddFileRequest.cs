/*
 * Defines two protocol buffer message classes for the Google.Protobuf runtime: a request that
 * carries a token, raw bytes, a file name, a kind enum and a title, and a response that carries
 * back a single Id string. Each class reads itself from a CodedInputStream tag by tag, writes
 * itself to a CodedOutputStream, and sizes itself with CalculateSize, which must agree byte for
 * byte with WriteTo. Fields left at their default (empty string, empty bytes or the zero enum
 * value) are skipped on write, ignored by MergeFrom and left out of the hash. As a result, a
 * default field and an absent field cannot be told apart after a round trip.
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
  public sealed class AddFileRequest : pb::IMessage<AddFileRequest>
  {
    /// <summary>
    /// Shared parser whose factory makes an empty message for MergeFrom(CodedInputStream) to fill,
    /// so every parse starts from defaults.
    /// </summary>
    private static readonly pb::MessageParser<AddFileRequest> _parser = new pb::MessageParser<AddFileRequest>(() => new AddFileRequest());
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<AddFileRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Position 110 in the reflection descriptor's message list; the index must stay in step with
      // the order of message types the descriptor holds, or reflection and JSON output describe
      // the wrong message.
      get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[110]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public AddFileRequest() {
    }

    /// <summary>
    /// Copies field by field; ByteString and string are immutable, so sharing the references still
    /// gives an independent copy.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    public AddFileRequest(AddFileRequest other) : this() {
      authToken_ = other.authToken_;
      data_ = other.data_;
      filename_ = other.filename_;
      type_ = other.type_;
      title_ = other.title_;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public AddFileRequest Clone() {
      return new AddFileRequest(this);
    }

    /// <summary>Field number for the "AuthToken" field.</summary>
    public const int AuthTokenFieldNumber = 1;
    /// <summary>
    /// Never null: the setter rejects null through CheckNotNull, and the empty string is the
    /// default that WriteTo leaves out.
    /// </summary>
    private string authToken_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string AuthToken {
      get { return authToken_; }
      set {
        authToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Data" field.</summary>
    public const int DataFieldNumber = 3;
    private pb::ByteString data_ = pb::ByteString.Empty;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public pb::ByteString Data {
      get { return data_; }
      set {
        data_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Filename" field.</summary>
    public const int FilenameFieldNumber = 4;
    private string filename_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Filename {
      get { return filename_; }
      set {
        filename_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Type" field.</summary>
    public const int TypeFieldNumber = 5;
    /// <summary>
    /// Normal is the zero value, so it is the default and is never written to the wire.
    /// </summary>
    private global::Draredor.AddFileRequest.Types.Type type_ = global::Draredor.AddFileRequest.Types.Type.Normal;
    [global::System.Diagnostics.DebuggerNonUserCode]
    public global::Draredor.AddFileRequest.Types.Type Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "Title" field.</summary>
    public const int TitleFieldNumber = 6;
    private string title_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Title {
      get { return title_; }
      set {
        title_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as AddFileRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(AddFileRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (AuthToken != other.AuthToken) return false;
      if (Data != other.Data) return false;
      if (Filename != other.Filename) return false;
      if (Type != other.Type) return false;
      if (Title != other.Title) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, so an all-default message hashes to 1,
      // and equal messages hash alike because defaults contribute nothing.
      int hash = 1;
      if (AuthToken.Length != 0) hash ^= AuthToken.GetHashCode();
      if (Data.Length != 0) hash ^= Data.GetHashCode();
      if (Filename.Length != 0) hash ^= Filename.GetHashCode();
      if (Type != global::Draredor.AddFileRequest.Types.Type.Normal) hash ^= Type.GetHashCode();
      if (Title.Length != 0) hash ^= Title.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      // Produces the JSON diagnostic form that the DebuggerDisplay attribute on the class shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each tag is the field number shifted left three bits plus the wire type: AuthToken is
      // field 1, length-delimited type 2, so (1 << 3) | 2 = 10; Data as field 3 gives 26, Filename
      // 34, Title 50, and the Type enum as field 5 with varint type 0 gives 40.
      if (AuthToken.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(AuthToken);
      }
      if (Data.Length != 0) {
        output.WriteRawTag(26);
        output.WriteBytes(Data);
      }
      if (Filename.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Filename);
      }
      if (Type != global::Draredor.AddFileRequest.Types.Type.Normal) {
        output.WriteRawTag(40);
        output.WriteEnum((int) Type);
      }
      if (Title.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Title);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (AuthToken.Length != 0) {
        // The leading 1 is the tag byte, since field numbers up to 15 encode their tag in a single
        // byte; ComputeStringSize adds the length prefix plus the UTF-8 byte count.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AuthToken);
      }
      if (Data.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Data);
      }
      if (Filename.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Filename);
      }
      if (Type != global::Draredor.AddFileRequest.Types.Type.Normal) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (Title.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Title);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(AddFileRequest other) {
      // A null source is a no-op, and only non-default source fields overwrite, so merging can
      // never reset a value back to empty or Normal.
      if (other == null) {
        return;
      }
      if (other.AuthToken.Length != 0) {
        AuthToken = other.AuthToken;
      }
      if (other.Data.Length != 0) {
        Data = other.Data;
      }
      if (other.Filename.Length != 0) {
        Filename = other.Filename;
      }
      if (other.Type != global::Draredor.AddFileRequest.Types.Type.Normal) {
        Type = other.Type;
      }
      if (other.Title.Length != 0) {
        Title = other.Title;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or the current length limit, which ends the
      // loop; a field seen twice keeps its last value.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Unrecognised tags are skipped and not kept, so writing the message back out drops
          // them.
          default:
            input.SkipLastField();
            break;
          case 10: {
            AuthToken = input.ReadString();
            break;
          }
          case 26: {
            Data = input.ReadBytes();
            break;
          }
          case 34: {
            Filename = input.ReadString();
            break;
          }
          case 40: {
            // Cast and stored directly, so numbers outside Normal, Update and Report are kept as
            // they are rather than rejected.
            type_ = (global::Draredor.AddFileRequest.Types.Type) input.ReadEnum();
            break;
          }
          case 50: {
            Title = input.ReadString();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the AddFileRequest message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static class Types {
      public enum Type {
        [pbr::OriginalName("Normal")] Normal = 0,
        [pbr::OriginalName("Update")] Update = 1,
        [pbr::OriginalName("Report")] Report = 2,
      }

    }
    #endregion

  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class AddFileResponse : pb::IMessage<AddFileResponse>
  {
    private static readonly pb::MessageParser<AddFileResponse> _parser = new pb::MessageParser<AddFileResponse>(() => new AddFileResponse());
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<AddFileResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 111, the entry right after the request's; the same ordering rule applies.
      get { return global::Draredor.DrareDorReflection.Descriptor.MessageTypes[111]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public AddFileResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public AddFileResponse(AddFileResponse other) : this() {
      id_ = other.id_;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public AddFileResponse Clone() {
      return new AddFileResponse(this);
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 2;
    private string id_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Id {
      get { return id_; }
      set {
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as AddFileResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(AddFileResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Id != other.Id) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      int hash = 1;
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Id.Length != 0) {
        // Id is field 2, length-delimited: (2 << 3) | 2 = 18, the same tag matched in MergeFrom
        // below.
        output.WriteRawTag(18);
        output.WriteString(Id);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      int size = 0;
      if (Id.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(AddFileResponse other) {
      if (other == null) {
        return;
      }
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Tag 18 is the only recognised field; anything else is skipped and discarded.
      switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 18: {
            Id = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
