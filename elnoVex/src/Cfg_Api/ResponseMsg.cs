/*
 * Holds one Cfg_Api response as an immutable protocol buffer message, and reads, writes and merges
 * it in the proto2 wire format of the Google.ProtocolBuffers library. A caller either parses input
 * through the static ParseFrom methods or fills the nested Builder and builds it; both routes end
 * with the Builder handing out its ResponseMsg and marking it read-only. The Builder shares that
 * instance until the next edit, when PrepareBuilder copies it first, so no builder alters a
 * message it has already handed out. Each field keeps a has-flag beside its value, and
 * serialization, size, merging and IsInitialized all go by those flags rather than by the values.
 * msgId, cmd and status must be present for the message to count as initialized.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Cfg_Api {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class ResponseMsg : pb::GeneratedMessage<ResponseMsg, ResponseMsg.Builder> {
    /// <summary>
    /// Shared empty message with no has-flag set. Getters of unset message fields fall back to the
    /// DefaultInstance of their own type, the Builder's Clear returns to this object, and
    /// Builder.MergeFrom recognizes it by reference and skips it.
    /// </summary>
    private static readonly ResponseMsg defaultInstance = new ResponseMsg().MakeReadOnly();
    /// <summary>
    /// Field names in ordinal sort order, which the Array.BinarySearch in Builder.MergeFrom
    /// requires. WriteTo indexes this array by sorted position, not by field number, so msgId is
    /// index 5 and cmd is index 0. A new field needs its name inserted at its sorted position and
    /// its tag at the same index of _responseMsgFieldTags.
    /// </summary>
    private static readonly string[] _responseMsgFieldNames = new string[] { "cmd", "dims", "errorInfo", "handle", "longIntValue", "msgId", "name", "singleValue", "status", "timestamp", "tsgroupstatus", "tsstatus", "value", "videoCellChange", "videoElementData", "videoInfo", "videoStats" };
    /// <summary>
    /// Wire tags parallel to _responseMsgFieldNames. Each tag is the field number shifted left
    /// three bits plus the wire type: msgId is 1&lt;&lt;3|0 = 8, dims is 5&lt;&lt;3|2 = 42,
    /// singleValue is 9&lt;&lt;3|5 = 77 (fixed32 float), and errorInfo is 16&lt;&lt;3|2 = 130. The
    /// parse switch uses the same values.
    /// </summary>
    private static readonly uint[] _responseMsgFieldTags = new uint[] { 16, 42, 130, 32, 80, 8, 50, 77, 24, 138, 90, 58, 66, 106, 98, 122, 114 };

    /// <summary>
    /// Private, so instances come only from DefaultInstance, the Builder or parsing.
    /// </summary>
    private ResponseMsg() { }
    
    /// <summary>
    /// The same object every time, so reference comparison against it is meaningful.
    /// </summary>
    public static ResponseMsg DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override ResponseMsg DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override ResponseMsg ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// The descriptor and the accessor table live in CfgApi's static state. The static constructor
    /// at the end of this class makes sure CfgApi is initialized before either is read.
    /// </summary>
    public static pbd::MessageDescriptor Descriptor {
      get { return global::Cfg_Api.CfgApi.internal__static_Cfg_Api_ResponseMsg__Descriptor; }
    }
    
    /// <summary>
    /// The base class uses this table to reach fields by descriptor instead of through the typed
    /// properties.
    /// </summary>
    protected override pb::FieldAccess.FieldAccessorTable<ResponseMsg, ResponseMsg.Builder> InternalFieldAccessors {
      get { return global::Cfg_Api.CfgApi.internal__static_Cfg_Api_ResponseMsg__FieldAccessorTable; }
    }
    
    /// <summary>
    /// Every field below follows one pattern: a number constant that matches the wire tag, a
    /// has-flag, a backing value holding the proto default, and read-only accessors. The has-flag,
    /// not the value, decides whether the field was set, so an explicit 0 is still written.
    /// </summary>
    public const int MsgIdFieldNumber = 1;
    private bool hasMsgId;
    private uint msgId_ = 0;
    public bool HasMsgId {
      get { return hasMsgId; }
    }
    [global::System.CLSCompliant(false)]
    public uint MsgId {
      get { return msgId_; }
    }
    
    public const int CmdFieldNumber = 2;
    private bool hasCmd;
    /// <summary>
    /// LOCK is what Cmd returns when cmd is unset. Only HasCmd tells that case apart from an
    /// explicit LOCK.
    /// </summary>
    private global::Cfg_Api.CmdType cmd_ = global::Cfg_Api.CmdType.LOCK;
    public bool HasCmd {
      get { return hasCmd; }
    }
    public global::Cfg_Api.CmdType Cmd {
      get { return cmd_; }
    }
    
    public const int StatusFieldNumber = 3;
    private bool hasStatus;
    private int status_ = 0;
    public bool HasStatus {
      get { return hasStatus; }
    }
    public int Status {
      get { return status_; }
    }
    
    public const int HandleFieldNumber = 4;
    private bool hasHandle;
    private uint handle_ = 0;
    public bool HasHandle {
      get { return hasHandle; }
    }
    [global::System.CLSCompliant(false)]
    public uint Handle {
      get { return handle_; }
    }
    
    public const int DimsFieldNumber = 5;
    private bool hasDims;
    /// <summary>
    /// Message-typed fields stay null until they are set. The getter substitutes
    /// Size.DefaultInstance so callers never see null, and HasDims tells whether a value is really
    /// present.
    /// </summary>
    private global::Cfg_Api.Size dims_;
    public bool HasDims {
      get { return hasDims; }
    }
    public global::Cfg_Api.Size Dims {
      get { return dims_ ?? global::Cfg_Api.Size.DefaultInstance; }
    }
    
    public const int NameFieldNumber = 6;
    private bool hasName;
    /// <summary>
    /// Strings default to empty rather than null, and the Builder's setter refuses null, so Name
    /// never returns null.
    /// </summary>
    private string name_ = "";
    public bool HasName {
      get { return hasName; }
    }
    public string Name {
      get { return name_; }
    }
    
    public const int TsstatusFieldNumber = 7;
    private bool hasTsstatus;
    private global::Cfg_Api.TSStatus tsstatus_;
    public bool HasTsstatus {
      get { return hasTsstatus; }
    }
    public global::Cfg_Api.TSStatus Tsstatus {
      get { return tsstatus_ ?? global::Cfg_Api.TSStatus.DefaultInstance; }
    }
    
    public const int ValueFieldNumber = 8;
    private bool hasValue;
    private string value_ = "";
    public bool HasValue {
      get { return hasValue; }
    }
    public string Value {
      get { return value_; }
    }
    
    /// <summary>
    /// A float is sent as fixed32, which is why its tag carries wire type 5.
    /// </summary>
    public const int SingleValueFieldNumber = 9;
    private bool hasSingleValue;
    private float singleValue_ = 0F;
    public bool HasSingleValue {
      get { return hasSingleValue; }
    }
    public float SingleValue {
      get { return singleValue_; }
    }
    
    /// <summary>
    /// A long is written as a plain varint, so a negative value takes the full ten bytes.
    /// </summary>
    public const int LongIntValueFieldNumber = 10;
    private bool hasLongIntValue;
    private long longIntValue_ = 0L;
    public bool HasLongIntValue {
      get { return hasLongIntValue; }
    }
    public long LongIntValue {
      get { return longIntValue_; }
    }
    
    public const int TsgroupstatusFieldNumber = 11;
    private bool hasTsgroupstatus;
    private global::Cfg_Api.TSGroupStatus tsgroupstatus_;
    public bool HasTsgroupstatus {
      get { return hasTsgroupstatus; }
    }
    public global::Cfg_Api.TSGroupStatus Tsgroupstatus {
      get { return tsgroupstatus_ ?? global::Cfg_Api.TSGroupStatus.DefaultInstance; }
    }
    
    public const int VideoElementDataFieldNumber = 12;
    private bool hasVideoElementData;
    private global::Cfg_Api.VideoElementControl videoElementData_;
    public bool HasVideoElementData {
      get { return hasVideoElementData; }
    }
    public global::Cfg_Api.VideoElementControl VideoElementData {
      get { return videoElementData_ ?? global::Cfg_Api.VideoElementControl.DefaultInstance; }
    }
    
    public const int VideoCellChangeFieldNumber = 13;
    private bool hasVideoCellChange;
    private global::Cfg_Api.VideoCellChange videoCellChange_;
    public bool HasVideoCellChange {
      get { return hasVideoCellChange; }
    }
    public global::Cfg_Api.VideoCellChange VideoCellChange {
      get { return videoCellChange_ ?? global::Cfg_Api.VideoCellChange.DefaultInstance; }
    }
    
    public const int VideoStatsFieldNumber = 14;
    private bool hasVideoStats;
    private global::Cfg_Api.VideoStats videoStats_;
    public bool HasVideoStats {
      get { return hasVideoStats; }
    }
    public global::Cfg_Api.VideoStats VideoStats {
      get { return videoStats_ ?? global::Cfg_Api.VideoStats.DefaultInstance; }
    }
    
    public const int VideoInfoFieldNumber = 15;
    private bool hasVideoInfo;
    private global::Cfg_Api.VideoInfo videoInfo_;
    public bool HasVideoInfo {
      get { return hasVideoInfo; }
    }
    public global::Cfg_Api.VideoInfo VideoInfo {
      get { return videoInfo_ ?? global::Cfg_Api.VideoInfo.DefaultInstance; }
    }
    
    public const int ErrorInfoFieldNumber = 16;
    private bool hasErrorInfo;
    private global::Cfg_Api.ErrorInfo errorInfo_;
    public bool HasErrorInfo {
      get { return hasErrorInfo; }
    }
    public global::Cfg_Api.ErrorInfo ErrorInfo {
      get { return errorInfo_ ?? global::Cfg_Api.ErrorInfo.DefaultInstance; }
    }
    
    public const int TimestampFieldNumber = 17;
    private bool hasTimestamp;
    private global::Cfg_Api.Timestamp timestamp_;
    public bool HasTimestamp {
      get { return hasTimestamp; }
    }
    public global::Cfg_Api.Timestamp Timestamp {
      get { return timestamp_ ?? global::Cfg_Api.Timestamp.DefaultInstance; }
    }
    
    /// <summary>
    /// Checks the three required scalars. Then, for each of Dims, Tsstatus, VideoElementData,
    /// VideoCellChange, VideoInfo, ErrorInfo and Timestamp that is present, it checks that
    /// sub-message's own IsInitialized; an absent sub-message passes. BuildParsed relies on this
    /// result to reject incomplete input.
    /// </summary>
    public override bool IsInitialized {
      get {
        // For example, a message with msgId 7 and cmd set but no status returns false here,
        // whatever its other fields hold.
        if (!hasMsgId) return false;
        if (!hasCmd) return false;
        if (!hasStatus) return false;
        if (HasDims) {
          if (!Dims.IsInitialized) return false;
        }
        if (HasTsstatus) {
          if (!Tsstatus.IsInitialized) return false;
        }
        if (HasVideoElementData) {
          if (!VideoElementData.IsInitialized) return false;
        }
        if (HasVideoCellChange) {
          if (!VideoCellChange.IsInitialized) return false;
        }
        if (HasVideoInfo) {
          if (!VideoInfo.IsInitialized) return false;
        }
        if (HasErrorInfo) {
          if (!ErrorInfo.IsInitialized) return false;
        }
        if (HasTimestamp) {
          if (!Timestamp.IsInitialized) return false;
        }
        return true;
      }
    }
    
    /// <summary>
    /// Writes each present field in ascending field number, then the unknown fields kept from
    /// parsing, so a parse-and-write round trip keeps fields this class does not know. The name
    /// argument is there for output streams that write field names; the binary encoding goes by the
    /// number.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _responseMsgFieldNames;
      // The field_names indexes refer to the sorted array: 5 is msgId, 0 is cmd, 8 is status.
      if (hasMsgId) {
        output.WriteUInt32(1, field_names[5], MsgId);
      }
      if (hasCmd) {
        // The enum is passed both as its int, for the wire, and as the typed value.
        output.WriteEnum(2, field_names[0], (int) Cmd, Cmd);
      }
      if (hasStatus) {
        output.WriteInt32(3, field_names[8], Status);
      }
      if (hasHandle) {
        output.WriteUInt32(4, field_names[3], Handle);
      }
      if (hasDims) {
        output.WriteMessage(5, field_names[1], Dims);
      }
      if (hasName) {
        output.WriteString(6, field_names[6], Name);
      }
      if (hasTsstatus) {
        output.WriteMessage(7, field_names[11], Tsstatus);
      }
      if (hasValue) {
        output.WriteString(8, field_names[12], Value);
      }
      if (hasSingleValue) {
        output.WriteFloat(9, field_names[7], SingleValue);
      }
      if (hasLongIntValue) {
        output.WriteInt64(10, field_names[4], LongIntValue);
      }
      if (hasTsgroupstatus) {
        output.WriteMessage(11, field_names[10], Tsgroupstatus);
      }
      if (hasVideoElementData) {
        output.WriteMessage(12, field_names[14], VideoElementData);
      }
      if (hasVideoCellChange) {
        output.WriteMessage(13, field_names[13], VideoCellChange);
      }
      if (hasVideoStats) {
        output.WriteMessage(14, field_names[16], VideoStats);
      }
      if (hasVideoInfo) {
        output.WriteMessage(15, field_names[15], VideoInfo);
      }
      if (hasErrorInfo) {
        output.WriteMessage(16, field_names[2], ErrorInfo);
      }
      if (hasTimestamp) {
        output.WriteMessage(17, field_names[9], Timestamp);
      }
      UnknownFields.WriteTo(output);
    }
    
    /// <summary>
    /// -1 means the size is not yet computed, since a real size is never negative. Caching is sound
    /// because the fields of a message are not changed after the Builder marks it read-only.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        // A cached value returns at once. Only the first call walks the fields.
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        // For example, with msgId 5, cmd holding an enum value below 128, and status -1, the sum
        // is 2 for msgId (one tag byte and one value byte), 2 for cmd, and 11 for status, because
        // a negative int32 is written as a ten-byte varint.
        size = 0;
        if (hasMsgId) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, MsgId);
        }
        if (hasCmd) {
          size += pb::CodedOutputStream.ComputeEnumSize(2, (int) Cmd);
        }
        if (hasStatus) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, Status);
        }
        if (hasHandle) {
          size += pb::CodedOutputStream.ComputeUInt32Size(4, Handle);
        }
        if (hasDims) {
          // ComputeMessageSize adds the tag, the length prefix and the sub-message's own size.
          size += pb::CodedOutputStream.ComputeMessageSize(5, Dims);
        }
        if (hasName) {
          size += pb::CodedOutputStream.ComputeStringSize(6, Name);
        }
        if (hasTsstatus) {
          size += pb::CodedOutputStream.ComputeMessageSize(7, Tsstatus);
        }
        if (hasValue) {
          size += pb::CodedOutputStream.ComputeStringSize(8, Value);
        }
        if (hasSingleValue) {
          size += pb::CodedOutputStream.ComputeFloatSize(9, SingleValue);
        }
        if (hasLongIntValue) {
          size += pb::CodedOutputStream.ComputeInt64Size(10, LongIntValue);
        }
        if (hasTsgroupstatus) {
          size += pb::CodedOutputStream.ComputeMessageSize(11, Tsgroupstatus);
        }
        if (hasVideoElementData) {
          size += pb::CodedOutputStream.ComputeMessageSize(12, VideoElementData);
        }
        if (hasVideoCellChange) {
          size += pb::CodedOutputStream.ComputeMessageSize(13, VideoCellChange);
        }
        if (hasVideoStats) {
          size += pb::CodedOutputStream.ComputeMessageSize(14, VideoStats);
        }
        if (hasVideoInfo) {
          size += pb::CodedOutputStream.ComputeMessageSize(15, VideoInfo);
        }
        if (hasErrorInfo) {
          size += pb::CodedOutputStream.ComputeMessageSize(16, ErrorInfo);
        }
        if (hasTimestamp) {
          // Tags for field numbers 16 and up no longer fit in one byte, and the Compute methods
          // count the second tag byte.
          size += pb::CodedOutputStream.ComputeMessageSize(17, Timestamp);
        }
        // Unknown fields kept from parsing are counted too, matching what WriteTo emits.
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Every ParseFrom overload creates a fresh Builder, merges the input into it and calls
    /// BuildParsed. BuildParsed throws an InvalidProtocolBufferException when IsInitialized is
    /// false, for example when status is missing from the input.
    /// </summary>
    public static ResponseMsg ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited form first reads a varint length and then parses only that many bytes, so
    /// several messages can be read one after another from the same stream.
    /// </summary>
    public static ResponseMsg ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ResponseMsg ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ResponseMsg ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Nothing needs freezing here. Read-only status is tracked by the Builder's resultIsReadOnly
    /// flag, and this method just returns the instance.
    /// </summary>
    private ResponseMsg MakeReadOnly() {
      return this;
    }
    
    /// <summary>
    /// ToBuilder and CreateBuilder(prototype) start from the given message without copying it; the
    /// copy happens on the first edit.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ResponseMsg prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<ResponseMsg, Builder> {
      /// <summary>
      /// True while result may be shared with a caller or be DefaultInstance. Any write must go
      /// through PrepareBuilder first.
      /// </summary>
      private bool resultIsReadOnly;
      /// <summary>
      /// The message being filled. After BuildPartial it is the same object the caller received.
      /// </summary>
      private ResponseMsg result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      /// <summary>
      /// Starts from the shared default, so a builder that is never edited allocates no message.
      /// </summary>
      public Builder() {
        result = ResponseMsg.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(ResponseMsg cloneFrom) {
        // The prototype is shared, not copied; the read-only flag makes sure it is copied before
        // any write.
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step used by every setter, clearer and merge. When result is shared, it is
      /// replaced by a new instance and the old contents are merged into it. The flag is cleared
      /// before MergeFrom because MergeFrom calls PrepareBuilder again, and with the flag still set
      /// that call would recurse. If original is DefaultInstance, the merge returns at once and
      /// leaves an empty instance.
      /// </summary>
      private ResponseMsg PrepareBuilder() {
        if (resultIsReadOnly) {
          ResponseMsg original = result;
          result = new ResponseMsg();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      /// <summary>
      /// Reads result directly, so the check never triggers a copy.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Base-class operations that edit the message get a private copy through PrepareBuilder.
      /// </summary>
      protected override ResponseMsg MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Returning to the shared default is enough; no field is reset one by one, and the next edit
      /// makes a fresh copy.
      /// </summary>
      public override Builder Clear() {
        result = ResponseMsg.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared by both builders, since each copies before it writes. A
      /// writable result is copied into the new builder so the two never edit the same instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::Cfg_Api.ResponseMsg.Descriptor; }
      }
      
      public override ResponseMsg DefaultInstanceForType {
        get { return global::Cfg_Api.ResponseMsg.DefaultInstance; }
      }
      
      /// <summary>
      /// Does not check required fields. Marking result read-only means a later edit on this
      /// builder copies first and leaves the returned message unchanged. Calling BuildPartial twice
      /// without an edit in between returns the same object.
      /// </summary>
      public override ResponseMsg BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Messages of any other type go to the base class's general merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessage other) {
        if (other is ResponseMsg) {
          return MergeFrom((ResponseMsg) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Present scalar and string fields of other overwrite ours. Present sub-messages are merged
      /// field by field through the Merge methods. Fields absent in other leave ours alone.
      /// </summary>
      public override Builder MergeFrom(ResponseMsg other) {
        // Merging DefaultInstance changes nothing. The reference test catches it before
        // PrepareBuilder would make a needless copy.
        if (other == global::Cfg_Api.ResponseMsg.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasMsgId) {
          MsgId = other.MsgId;
        }
        if (other.HasCmd) {
          Cmd = other.Cmd;
        }
        if (other.HasStatus) {
          Status = other.Status;
        }
        if (other.HasHandle) {
          Handle = other.Handle;
        }
        // Unlike the scalars, a present Dims is combined with ours rather than replacing it.
        if (other.HasDims) {
          MergeDims(other.Dims);
        }
        if (other.HasName) {
          Name = other.Name;
        }
        if (other.HasTsstatus) {
          MergeTsstatus(other.Tsstatus);
        }
        if (other.HasValue) {
          Value = other.Value;
        }
        if (other.HasSingleValue) {
          SingleValue = other.SingleValue;
        }
        if (other.HasLongIntValue) {
          LongIntValue = other.LongIntValue;
        }
        if (other.HasTsgroupstatus) {
          MergeTsgroupstatus(other.Tsgroupstatus);
        }
        if (other.HasVideoElementData) {
          MergeVideoElementData(other.VideoElementData);
        }
        if (other.HasVideoCellChange) {
          MergeVideoCellChange(other.VideoCellChange);
        }
        if (other.HasVideoStats) {
          MergeVideoStats(other.VideoStats);
        }
        if (other.HasVideoInfo) {
          MergeVideoInfo(other.VideoInfo);
        }
        if (other.HasErrorInfo) {
          MergeErrorInfo(other.ErrorInfo);
        }
        if (other.HasTimestamp) {
          MergeTimestamp(other.Timestamp);
        }
        // The unknown fields of both messages are combined, not replaced.
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }
      
      /// <summary>
      /// Uses an empty registry; the sub-message reads below receive the same registry.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the stream ends or an end-group tag appears, filling result in place. A
      /// scalar seen twice keeps its last value, while a sub-message seen twice is merged with the
      /// earlier one, as the protobuf format requires. Unknown fields go into a builder that is
      /// created only when the first one appears. It is seeded with the existing unknown fields so
      /// that earlier ones survive.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Tag 0 with a field name comes from input streams that identify fields by name. The
          // name is looked up in the sorted name array and replaced by the matching wire tag, so
          // the switch below handles both kinds of input alike. For example, "status" is found at
          // index 8 and becomes tag 24.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_responseMsgFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _responseMsgFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              // A name that is not in the list is kept as an unknown field, and the loop moves on
              // without reaching the switch.
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // Tag 0 without a name is never valid in the wire format.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it was read as a group inside an outer
              // message. Pending unknown fields are saved before returning, because the code after
              // the loop is skipped.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              // Any other tag, including a known field number with an unexpected wire type, is
              // stored as an unknown field, so WriteTo writes it back out.
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // ReadUInt32 reports whether a value was read, and that report becomes the has-flag.
              result.hasMsgId = input.ReadUInt32(ref result.msgId_);
              break;
            }
            case 16: {
              object unknown;
              // An enum number that CmdType does not define leaves cmd and HasCmd as they were. If
              // the returned unknown is an int, it is kept as varint field 2 among the unknown
              // fields, so it survives a round trip.
              if(input.ReadEnum(ref result.cmd_, out unknown)) {
                result.hasCmd = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                unknownFields.MergeVarintField(2, (ulong)(int)unknown);
              }
              break;
            }
            case 24: {
              result.hasStatus = input.ReadInt32(ref result.status_);
              break;
            }
            case 32: {
              result.hasHandle = input.ReadUInt32(ref result.handle_);
              break;
            }
            case 42: {
              // Embedded messages are read into a fresh sub-builder, which is seeded with the
              // existing value when one is present. BuildPartial finishes it so that a sub-message
              // missing its required fields does not throw here; IsInitialized checks it later.
              global::Cfg_Api.Size.Builder subBuilder = global::Cfg_Api.Size.CreateBuilder();
              if (result.hasDims) {
                subBuilder.MergeFrom(Dims);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              // Assigning through the Dims property goes through SetDims, which sets hasDims.
              Dims = subBuilder.BuildPartial();
              break;
            }
            case 50: {
              result.hasName = input.ReadString(ref result.name_);
              break;
            }
            case 58: {
              global::Cfg_Api.TSStatus.Builder subBuilder = global::Cfg_Api.TSStatus.CreateBuilder();
              if (result.hasTsstatus) {
                subBuilder.MergeFrom(Tsstatus);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Tsstatus = subBuilder.BuildPartial();
              break;
            }
            case 66: {
              result.hasValue = input.ReadString(ref result.value_);
              break;
            }
            case 77: {
              // A float arrives as fixed32, the only case in this switch with wire type 5.
              result.hasSingleValue = input.ReadFloat(ref result.singleValue_);
              break;
            }
            case 80: {
              result.hasLongIntValue = input.ReadInt64(ref result.longIntValue_);
              break;
            }
            case 90: {
              global::Cfg_Api.TSGroupStatus.Builder subBuilder = global::Cfg_Api.TSGroupStatus.CreateBuilder();
              if (result.hasTsgroupstatus) {
                subBuilder.MergeFrom(Tsgroupstatus);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Tsgroupstatus = subBuilder.BuildPartial();
              break;
            }
            case 98: {
              global::Cfg_Api.VideoElementControl.Builder subBuilder = global::Cfg_Api.VideoElementControl.CreateBuilder();
              if (result.hasVideoElementData) {
                subBuilder.MergeFrom(VideoElementData);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoElementData = subBuilder.BuildPartial();
              break;
            }
            case 106: {
              global::Cfg_Api.VideoCellChange.Builder subBuilder = global::Cfg_Api.VideoCellChange.CreateBuilder();
              if (result.hasVideoCellChange) {
                subBuilder.MergeFrom(VideoCellChange);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoCellChange = subBuilder.BuildPartial();
              break;
            }
            case 114: {
              global::Cfg_Api.VideoStats.Builder subBuilder = global::Cfg_Api.VideoStats.CreateBuilder();
              if (result.hasVideoStats) {
                subBuilder.MergeFrom(VideoStats);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoStats = subBuilder.BuildPartial();
              break;
            }
            case 122: {
              global::Cfg_Api.VideoInfo.Builder subBuilder = global::Cfg_Api.VideoInfo.CreateBuilder();
              if (result.hasVideoInfo) {
                subBuilder.MergeFrom(VideoInfo);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoInfo = subBuilder.BuildPartial();
              break;
            }
            case 130: {
              global::Cfg_Api.ErrorInfo.Builder subBuilder = global::Cfg_Api.ErrorInfo.CreateBuilder();
              if (result.hasErrorInfo) {
                subBuilder.MergeFrom(ErrorInfo);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ErrorInfo = subBuilder.BuildPartial();
              break;
            }
            // Tag 138 is field 17 with wire type 2; like tag 130, it is read as a two-byte varint.
            case 138: {
              global::Cfg_Api.Timestamp.Builder subBuilder = global::Cfg_Api.Timestamp.CreateBuilder();
              if (result.hasTimestamp) {
                subBuilder.MergeFrom(Timestamp);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Timestamp = subBuilder.BuildPartial();
              break;
            }
          }
        }
        
        // Reached when the stream ends. The collected unknown fields replace the set, which
        // already holds the old ones through the seeding above.
        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }
      
      /// <summary>
      /// Builder getters read through result without copying; only setters, clearers and merges
      /// call PrepareBuilder.
      /// </summary>
      public bool HasMsgId {
        get { return result.hasMsgId; }
      }
      [global::System.CLSCompliant(false)]
      public uint MsgId {
        get { return result.MsgId; }
        set { SetMsgId(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetMsgId(uint value) {
        PrepareBuilder();
        result.hasMsgId = true;
        result.msgId_ = value;
        return this;
      }
      /// <summary>
      /// Clearing restores both the flag and the proto default, so the field is left out of the
      /// output and reads back as 0.
      /// </summary>
      public Builder ClearMsgId() {
        PrepareBuilder();
        result.hasMsgId = false;
        result.msgId_ = 0;
        return this;
      }
      
      public bool HasCmd {
        get { return result.hasCmd; }
      }
      public global::Cfg_Api.CmdType Cmd {
        get { return result.Cmd; }
        set { SetCmd(value); }
      }
      public Builder SetCmd(global::Cfg_Api.CmdType value) {
        PrepareBuilder();
        result.hasCmd = true;
        result.cmd_ = value;
        return this;
      }
      public Builder ClearCmd() {
        PrepareBuilder();
        result.hasCmd = false;
        // Resets to LOCK, the same default the field starts with.
        result.cmd_ = global::Cfg_Api.CmdType.LOCK;
        return this;
      }
      
      public bool HasStatus {
        get { return result.hasStatus; }
      }
      public int Status {
        get { return result.Status; }
        set { SetStatus(value); }
      }
      public Builder SetStatus(int value) {
        PrepareBuilder();
        result.hasStatus = true;
        result.status_ = value;
        return this;
      }
      public Builder ClearStatus() {
        PrepareBuilder();
        result.hasStatus = false;
        result.status_ = 0;
        return this;
      }
      
      public bool HasHandle {
        get { return result.hasHandle; }
      }
      [global::System.CLSCompliant(false)]
      public uint Handle {
        get { return result.Handle; }
        set { SetHandle(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetHandle(uint value) {
        PrepareBuilder();
        result.hasHandle = true;
        result.handle_ = value;
        return this;
      }
      public Builder ClearHandle() {
        PrepareBuilder();
        result.hasHandle = false;
        result.handle_ = 0;
        return this;
      }
      
      public bool HasDims {
        get { return result.hasDims; }
      }
      public global::Cfg_Api.Size Dims {
        get { return result.Dims; }
        set { SetDims(value); }
      }
      /// <summary>
      /// Null is refused before PrepareBuilder runs, so a failed call leaves the builder untouched,
      /// shared state included.
      /// </summary>
      public Builder SetDims(global::Cfg_Api.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasDims = true;
        result.dims_ = value;
        return this;
      }
      /// <summary>
      /// Build on the sub-builder checks the sub-message's required fields and throws if any are
      /// missing, unlike the BuildPartial used during parsing.
      /// </summary>
      public Builder SetDims(global::Cfg_Api.Size.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasDims = true;
        result.dims_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Merges into the existing Dims when one is present and is not the shared default, producing
      /// a new Size so that neither input changes. Otherwise value is taken by reference. For
      /// example, if the current Dims sets one field and value sets another, the result carries
      /// both; where both set the same scalar, value's wins.
      /// </summary>
      public Builder MergeDims(global::Cfg_Api.Size value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasDims &&
            result.dims_ != global::Cfg_Api.Size.DefaultInstance) {
            result.dims_ = global::Cfg_Api.Size.CreateBuilder(result.dims_).MergeFrom(value).BuildPartial();
        } else {
          result.dims_ = value;
        }
        result.hasDims = true;
        return this;
      }
      /// <summary>
      /// Storing null is fine, because the Dims getter substitutes Size.DefaultInstance.
      /// </summary>
      public Builder ClearDims() {
        PrepareBuilder();
        result.hasDims = false;
        result.dims_ = null;
        return this;
      }
      
      public bool HasName {
        get { return result.hasName; }
      }
      public string Name {
        get { return result.Name; }
        set { SetName(value); }
      }
      /// <summary>
      /// Null strings are refused, which keeps Name non-null; an empty string is accepted and still
      /// marks the field present.
      /// </summary>
      public Builder SetName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasName = true;
        result.name_ = value;
        return this;
      }
      public Builder ClearName() {
        PrepareBuilder();
        result.hasName = false;
        result.name_ = "";
        return this;
      }
      
      public bool HasTsstatus {
        get { return result.hasTsstatus; }
      }
      public global::Cfg_Api.TSStatus Tsstatus {
        get { return result.Tsstatus; }
        set { SetTsstatus(value); }
      }
      public Builder SetTsstatus(global::Cfg_Api.TSStatus value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTsstatus = true;
        result.tsstatus_ = value;
        return this;
      }
      public Builder SetTsstatus(global::Cfg_Api.TSStatus.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasTsstatus = true;
        result.tsstatus_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Same rule as MergeDims: a present, non-default Tsstatus is merged into a new copy,
      /// otherwise value replaces it.
      /// </summary>
      public Builder MergeTsstatus(global::Cfg_Api.TSStatus value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasTsstatus &&
            result.tsstatus_ != global::Cfg_Api.TSStatus.DefaultInstance) {
            result.tsstatus_ = global::Cfg_Api.TSStatus.CreateBuilder(result.tsstatus_).MergeFrom(value).BuildPartial();
        } else {
          result.tsstatus_ = value;
        }
        result.hasTsstatus = true;
        return this;
      }
      public Builder ClearTsstatus() {
        PrepareBuilder();
        result.hasTsstatus = false;
        result.tsstatus_ = null;
        return this;
      }
      
      public bool HasValue {
        get { return result.hasValue; }
      }
      public string Value {
        get { return result.Value; }
        set { SetValue(value); }
      }
      /// <summary>
      /// Value follows the same rules as Name: null is refused, and an empty string counts as set.
      /// </summary>
      public Builder SetValue(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasValue = true;
        result.value_ = value;
        return this;
      }
      public Builder ClearValue() {
        PrepareBuilder();
        result.hasValue = false;
        result.value_ = "";
        return this;
      }
      
      public bool HasSingleValue {
        get { return result.hasSingleValue; }
      }
      public float SingleValue {
        get { return result.SingleValue; }
        set { SetSingleValue(value); }
      }
      /// <summary>
      /// Any float, NaN and infinities included, is stored as given; the fixed four-byte encoding
      /// holds any value.
      /// </summary>
      public Builder SetSingleValue(float value) {
        PrepareBuilder();
        result.hasSingleValue = true;
        result.singleValue_ = value;
        return this;
      }
      public Builder ClearSingleValue() {
        PrepareBuilder();
        result.hasSingleValue = false;
        result.singleValue_ = 0F;
        return this;
      }
      
      public bool HasLongIntValue {
        get { return result.hasLongIntValue; }
      }
      public long LongIntValue {
        get { return result.LongIntValue; }
        set { SetLongIntValue(value); }
      }
      public Builder SetLongIntValue(long value) {
        PrepareBuilder();
        result.hasLongIntValue = true;
        result.longIntValue_ = value;
        return this;
      }
      public Builder ClearLongIntValue() {
        PrepareBuilder();
        result.hasLongIntValue = false;
        result.longIntValue_ = 0L;
        return this;
      }
      
      public bool HasTsgroupstatus {
        get { return result.hasTsgroupstatus; }
      }
      public global::Cfg_Api.TSGroupStatus Tsgroupstatus {
        get { return result.Tsgroupstatus; }
        set { SetTsgroupstatus(value); }
      }
      public Builder SetTsgroupstatus(global::Cfg_Api.TSGroupStatus value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTsgroupstatus = true;
        result.tsgroupstatus_ = value;
        return this;
      }
      public Builder SetTsgroupstatus(global::Cfg_Api.TSGroupStatus.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasTsgroupstatus = true;
        result.tsgroupstatus_ = builderForValue.Build();
        return this;
      }
      public Builder MergeTsgroupstatus(global::Cfg_Api.TSGroupStatus value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasTsgroupstatus &&
            result.tsgroupstatus_ != global::Cfg_Api.TSGroupStatus.DefaultInstance) {
            result.tsgroupstatus_ = global::Cfg_Api.TSGroupStatus.CreateBuilder(result.tsgroupstatus_).MergeFrom(value).BuildPartial();
        } else {
          result.tsgroupstatus_ = value;
        }
        result.hasTsgroupstatus = true;
        return this;
      }
      public Builder ClearTsgroupstatus() {
        PrepareBuilder();
        result.hasTsgroupstatus = false;
        result.tsgroupstatus_ = null;
        return this;
      }
      
      /// <summary>
      /// This field and the message fields after it repeat the Dims pattern of Set, Set from
      /// builder, Merge and Clear, with only the type changed.
      /// </summary>
      public bool HasVideoElementData {
        get { return result.hasVideoElementData; }
      }
      public global::Cfg_Api.VideoElementControl VideoElementData {
        get { return result.VideoElementData; }
        set { SetVideoElementData(value); }
      }
      public Builder SetVideoElementData(global::Cfg_Api.VideoElementControl value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoElementData = true;
        result.videoElementData_ = value;
        return this;
      }
      public Builder SetVideoElementData(global::Cfg_Api.VideoElementControl.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoElementData = true;
        result.videoElementData_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoElementData(global::Cfg_Api.VideoElementControl value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoElementData &&
            result.videoElementData_ != global::Cfg_Api.VideoElementControl.DefaultInstance) {
            result.videoElementData_ = global::Cfg_Api.VideoElementControl.CreateBuilder(result.videoElementData_).MergeFrom(value).BuildPartial();
        } else {
          result.videoElementData_ = value;
        }
        result.hasVideoElementData = true;
        return this;
      }
      public Builder ClearVideoElementData() {
        PrepareBuilder();
        result.hasVideoElementData = false;
        result.videoElementData_ = null;
        return this;
      }
      
      public bool HasVideoCellChange {
        get { return result.hasVideoCellChange; }
      }
      public global::Cfg_Api.VideoCellChange VideoCellChange {
        get { return result.VideoCellChange; }
        set { SetVideoCellChange(value); }
      }
      public Builder SetVideoCellChange(global::Cfg_Api.VideoCellChange value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoCellChange = true;
        result.videoCellChange_ = value;
        return this;
      }
      public Builder SetVideoCellChange(global::Cfg_Api.VideoCellChange.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoCellChange = true;
        result.videoCellChange_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoCellChange(global::Cfg_Api.VideoCellChange value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoCellChange &&
            result.videoCellChange_ != global::Cfg_Api.VideoCellChange.DefaultInstance) {
            result.videoCellChange_ = global::Cfg_Api.VideoCellChange.CreateBuilder(result.videoCellChange_).MergeFrom(value).BuildPartial();
        } else {
          result.videoCellChange_ = value;
        }
        result.hasVideoCellChange = true;
        return this;
      }
      public Builder ClearVideoCellChange() {
        PrepareBuilder();
        result.hasVideoCellChange = false;
        result.videoCellChange_ = null;
        return this;
      }
      
      public bool HasVideoStats {
        get { return result.hasVideoStats; }
      }
      public global::Cfg_Api.VideoStats VideoStats {
        get { return result.VideoStats; }
        set { SetVideoStats(value); }
      }
      public Builder SetVideoStats(global::Cfg_Api.VideoStats value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoStats = true;
        result.videoStats_ = value;
        return this;
      }
      public Builder SetVideoStats(global::Cfg_Api.VideoStats.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoStats = true;
        result.videoStats_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoStats(global::Cfg_Api.VideoStats value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoStats &&
            result.videoStats_ != global::Cfg_Api.VideoStats.DefaultInstance) {
            result.videoStats_ = global::Cfg_Api.VideoStats.CreateBuilder(result.videoStats_).MergeFrom(value).BuildPartial();
        } else {
          result.videoStats_ = value;
        }
        result.hasVideoStats = true;
        return this;
      }
      public Builder ClearVideoStats() {
        PrepareBuilder();
        result.hasVideoStats = false;
        result.videoStats_ = null;
        return this;
      }
      
      public bool HasVideoInfo {
        get { return result.hasVideoInfo; }
      }
      public global::Cfg_Api.VideoInfo VideoInfo {
        get { return result.VideoInfo; }
        set { SetVideoInfo(value); }
      }
      public Builder SetVideoInfo(global::Cfg_Api.VideoInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoInfo = true;
        result.videoInfo_ = value;
        return this;
      }
      public Builder SetVideoInfo(global::Cfg_Api.VideoInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoInfo = true;
        result.videoInfo_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoInfo(global::Cfg_Api.VideoInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoInfo &&
            result.videoInfo_ != global::Cfg_Api.VideoInfo.DefaultInstance) {
            result.videoInfo_ = global::Cfg_Api.VideoInfo.CreateBuilder(result.videoInfo_).MergeFrom(value).BuildPartial();
        } else {
          result.videoInfo_ = value;
        }
        result.hasVideoInfo = true;
        return this;
      }
      public Builder ClearVideoInfo() {
        PrepareBuilder();
        result.hasVideoInfo = false;
        result.videoInfo_ = null;
        return this;
      }
      
      public bool HasErrorInfo {
        get { return result.hasErrorInfo; }
      }
      public global::Cfg_Api.ErrorInfo ErrorInfo {
        get { return result.ErrorInfo; }
        set { SetErrorInfo(value); }
      }
      public Builder SetErrorInfo(global::Cfg_Api.ErrorInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasErrorInfo = true;
        result.errorInfo_ = value;
        return this;
      }
      public Builder SetErrorInfo(global::Cfg_Api.ErrorInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasErrorInfo = true;
        result.errorInfo_ = builderForValue.Build();
        return this;
      }
      public Builder MergeErrorInfo(global::Cfg_Api.ErrorInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasErrorInfo &&
            result.errorInfo_ != global::Cfg_Api.ErrorInfo.DefaultInstance) {
            result.errorInfo_ = global::Cfg_Api.ErrorInfo.CreateBuilder(result.errorInfo_).MergeFrom(value).BuildPartial();
        } else {
          result.errorInfo_ = value;
        }
        result.hasErrorInfo = true;
        return this;
      }
      /// <summary>
      /// After clearing, ErrorInfo reads as ErrorInfo.DefaultInstance and WriteTo skips field 16.
      /// </summary>
      public Builder ClearErrorInfo() {
        PrepareBuilder();
        result.hasErrorInfo = false;
        result.errorInfo_ = null;
        return this;
      }
      
      public bool HasTimestamp {
        get { return result.hasTimestamp; }
      }
      public global::Cfg_Api.Timestamp Timestamp {
        get { return result.Timestamp; }
        set { SetTimestamp(value); }
      }
      public Builder SetTimestamp(global::Cfg_Api.Timestamp value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTimestamp = true;
        result.timestamp_ = value;
        return this;
      }
      public Builder SetTimestamp(global::Cfg_Api.Timestamp.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasTimestamp = true;
        result.timestamp_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// MergeFrom(ResponseMsg) reaches field 17 through this method, so a Timestamp that is
      /// already present is combined with the incoming one rather than replaced.
      /// </summary>
      public Builder MergeTimestamp(global::Cfg_Api.Timestamp value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasTimestamp &&
            result.timestamp_ != global::Cfg_Api.Timestamp.DefaultInstance) {
            result.timestamp_ = global::Cfg_Api.Timestamp.CreateBuilder(result.timestamp_).MergeFrom(value).BuildPartial();
        } else {
          result.timestamp_ = value;
        }
        result.hasTimestamp = true;
        return this;
      }
      public Builder ClearTimestamp() {
        PrepareBuilder();
        result.hasTimestamp = false;
        result.timestamp_ = null;
        return this;
      }
    }
    /// <summary>
    /// Reading CfgApi.Descriptor forces that class's static initialization before ResponseMsg is
    /// used, so the descriptor and accessor table read by Descriptor and InternalFieldAccessors
    /// exist. The result of the comparison is ignored.
    /// </summary>
    static ResponseMsg() {
      object.ReferenceEquals(global::Cfg_Api.CfgApi.Descriptor, null);
    }
  }
  
}

#endregion Designer generated code
