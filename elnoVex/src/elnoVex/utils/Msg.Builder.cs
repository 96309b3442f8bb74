/*
 * Serializes, parses and builds Msg, a protocol buffer envelope whose optional fields each carry
 * one command payload. Its size sum and merge copy the fields that are set in field order and add
 * unknown fields last. Parsing makes a new Builder, merges input bytes into it and finishes it
 * with BuildParsed. The Builder shares a read-only Msg until its first change, then copies it into
 * a private instance. BuildPartial marks that copy read-only again, so the next change copies it
 * once more and a message already returned never changes.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace elnoVex.utils {
  #region Messages
  public sealed partial class Msg : pb::GeneratedMessage<Msg, Msg.Builder> {
    /// <summary>
    /// Adds the encoded length of each field that is set, tag bytes included, and keeps the total
    /// in memoizedSerializedSize. Example: with only MsgId = 5 set, ComputeUInt32Size(1, 5) gives
    /// one tag byte plus one varint byte, so the result is 2 when there are no unknown fields.
    /// </summary>
    private int CalcSerializedSize() {
      // The value -1 means the size has not been computed yet; any other value is a cached total
      // returned at once.
      int size = memoizedSerializedSize;
      if (size != -1) return size;

      // Restarts from zero, so the -1 marker never leaks into the sum.
      size = 0;
      // Fields that are not set add nothing, so a message with no fields and no unknown fields
      // measures 0.
      if (hasMsgId) {
        size += pb::CodedOutputStream.ComputeUInt32Size(1, MsgId);
      }
      // The enum is written as its integer value in a varint, so values above 127 take more than
      // one byte.
      if (hasCmd) {
        size += pb::CodedOutputStream.ComputeEnumSize(2, (int) Cmd);
      }
      // Each nested message adds its tag, a varint length prefix and its own serialized size.
      if (hasDesktopConnect) {
        size += pb::CodedOutputStream.ComputeMessageSize(3, DesktopConnect);
      }
      if (hasLayerAdd) {
        size += pb::CodedOutputStream.ComputeMessageSize(4, LayerAdd);
      }
      if (hasLayerDelete) {
        size += pb::CodedOutputStream.ComputeMessageSize(5, LayerDelete);
      }
      if (hasLayerModify) {
        size += pb::CodedOutputStream.ComputeMessageSize(6, LayerModify);
      }
      if (hasGraphicSet) {
        size += pb::CodedOutputStream.ComputeMessageSize(7, GraphicSet);
      }
      if (hasGraphicClear) {
        size += pb::CodedOutputStream.ComputeMessageSize(8, GraphicClear);
      }
      if (hasGraphicClearSet) {
        size += pb::CodedOutputStream.ComputeMessageSize(9, GraphicClearSet);
      }
      // From here on the field number comes from a named constant instead of a literal; the sum is
      // computed the same way.
      if (hasVideoAdd) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoAddFieldNumber, VideoAdd);
      }
      if (hasVideoDelete) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoDeleteFieldNumber, VideoDelete);
      }
      if (hasVideoModify) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoModifyFieldNumber, VideoModify);
      }
      if (hasVideoPause) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoPauseFieldNumber, VideoPause);
      }
      if (hasVideoPlay) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoPlayFieldNumber, VideoPlay);
      }
      if (hasGetVideoInfo) {
        size += pb::CodedOutputStream.ComputeMessageSize(GetVideoInfoFieldNumber, GetVideoInfo);
      }
      if (hasLayerRaise) {
        size += pb::CodedOutputStream.ComputeMessageSize(LayerRaiseFieldNumber, LayerRaise);
      }
      if (hasNTPServerSet) {
        size += pb::CodedOutputStream.ComputeMessageSize(NTPServerSetFieldNumber, NTPServerSet);
      }
      if (hasGroupModification) {
        size += pb::CodedOutputStream.ComputeMessageSize(GroupModificationFieldNumber, GroupModification);
      }
      if (hasGroupPlay) {
        size += pb::CodedOutputStream.ComputeMessageSize(GroupPlayFieldNumber, GroupPlay);
      }
      if (hasFileDownload) {
        size += pb::CodedOutputStream.ComputeMessageSize(FileDownloadFieldNumber, FileDownload);
      }
      if (hasFileInstall) {
        size += pb::CodedOutputStream.ComputeMessageSize(FileInstallFieldNumber, FileInstall);
      }
      if (hasVideoSnapshot) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoSnapshotFieldNumber, VideoSnapshot);
      }
      if (hasVideoStepForward) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoStepForwardFieldNumber, VideoStepForward);
      }
      if (hasVideoStepBackward) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoStepBackwardFieldNumber, VideoStepBackward);
      }
      if (hasGroupStepForward) {
        size += pb::CodedOutputStream.ComputeMessageSize(GroupStepForwardFieldNumber, GroupStepForward);
      }
      if (hasGroupStepBackward) {
        size += pb::CodedOutputStream.ComputeMessageSize(GroupStepBackwardFieldNumber, GroupStepBackward);
      }
      if (hasGroupModificationMulti) {
        size += pb::CodedOutputStream.ComputeMessageSize(GroupModificationMultiFieldNumber, GroupModificationMulti);
      }
      if (hasVideoOverlay) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoOverlayFieldNumber, VideoOverlay);
      }
      if (hasGetVideoStats) {
        size += pb::CodedOutputStream.ComputeMessageSize(GetVideoStatsFieldNumber, GetVideoStats);
      }
      if (hasSyslogmark) {
        size += pb::CodedOutputStream.ComputeMessageSize(SyslogmarkFieldNumber, Syslogmark);
      }
      if (hasTimeZoneSet) {
        size += pb::CodedOutputStream.ComputeMessageSize(TimeZoneSetFieldNumber, TimeZoneSet);
      }
      if (hasVideoSetMaxToPrimary) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoSetMaxToPrimaryFieldNumber, VideoSetMaxToPrimary);
      }
      if (hasVideoSetMaxToSecondary) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoSetMaxToSecondaryFieldNumber, VideoSetMaxToSecondary);
      }
      if (hasVideoSetMaxToIFrame) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoSetMaxToIFrameFieldNumber, VideoSetMaxToIFrame);
      }
      if (hasVideoElementControl) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoElementControlFieldNumber, VideoElementControl);
      }
      if (hasVideoRotate) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoRotateFieldNumber, VideoRotate);
      }
      if (hasVideoQueueFrames) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoQueueFramesFieldNumber, VideoQueueFrames);
      }
      if (hasAudioAdd) {
        size += pb::CodedOutputStream.ComputeMessageSize(AudioAddFieldNumber, AudioAdd);
      }
      if (hasAudioDelete) {
        size += pb::CodedOutputStream.ComputeMessageSize(AudioDeleteFieldNumber, AudioDelete);
      }
      if (hasAudioPause) {
        size += pb::CodedOutputStream.ComputeMessageSize(AudioPauseFieldNumber, AudioPause);
      }
      if (hasAudioPlay) {
        size += pb::CodedOutputStream.ComputeMessageSize(AudioPlayFieldNumber, AudioPlay);
      }
      if (hasGetAudioInfo) {
        size += pb::CodedOutputStream.ComputeMessageSize(GetAudioInfoFieldNumber, GetAudioInfo);
      }
      if (hasGetVideoCellInfo) {
        size += pb::CodedOutputStream.ComputeMessageSize(GetVideoCellInfoFieldNumber, GetVideoCellInfo);
      }
      if (hasAuthenticationUpdate) {
        size += pb::CodedOutputStream.ComputeMessageSize(AuthenticationUpdateFieldNumber, AuthenticationUpdate);
      }
      if (hasSpinnerConfigure) {
        size += pb::CodedOutputStream.ComputeMessageSize(SpinnerConfigureFieldNumber, SpinnerConfigure);
      }
      if (hasSpinnerShow) {
        size += pb::CodedOutputStream.ComputeMessageSize(SpinnerShowFieldNumber, SpinnerShow);
      }
      if (hasVideoStop) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoStopFieldNumber, VideoStop);
      }
      if (hasEnableLiveTimestamp) {
        size += pb::CodedOutputStream.ComputeMessageSize(EnableLiveTimestampFieldNumber, EnableLiveTimestamp);
      }
      if (hasConfigureAnalyticsOverlay) {
        size += pb::CodedOutputStream.ComputeMessageSize(ConfigureAnalyticsOverlayFieldNumber, ConfigureAnalyticsOverlay);
      }
      if (hasConfigureLatencyMeasurementMode) {
        size += pb::CodedOutputStream.ComputeMessageSize(ConfigureLatencyMeasurementModeFieldNumber, ConfigureLatencyMeasurementMode);
      }
      if (hasPtzNotification) {
        size += pb::CodedOutputStream.ComputeMessageSize(PtzNotificationFieldNumber, PtzNotification);
      }
      if (hasConfigureLineCounters) {
        size += pb::CodedOutputStream.ComputeMessageSize(ConfigureLineCountersFieldNumber, ConfigureLineCounters);
      }
      if (hasLineCounterStartValues) {
        size += pb::CodedOutputStream.ComputeMessageSize(LineCounterStartValuesFieldNumber, LineCounterStartValues);
      }
      if (hasLineCounterSelection) {
        size += pb::CodedOutputStream.ComputeMessageSize(LineCounterSelectionFieldNumber, LineCounterSelection);
      }
      if (hasVideoSetLowLatencyMode) {
        size += pb::CodedOutputStream.ComputeMessageSize(VideoSetLowLatencyModeFieldNumber, VideoSetLowLatencyMode);
      }
      if (hasFtpSetPassword) {
        size += pb::CodedOutputStream.ComputeMessageSize(FtpSetPasswordFieldNumber, FtpSetPassword);
      }
      // Unknown fields kept from parsing are counted too, so a parsed message that is written
      // again keeps the same length.
      size += UnknownFields.SerializedSize;
      // The cache is only safe because a built Msg is not changed later; the Builder copies before
      // it mutates.
      memoizedSerializedSize = size;
      return size;
    }

    /// <summary>
    /// Each ParseFrom overload fills a fresh builder from the input and returns the message that
    /// BuildParsed makes from it.
    /// </summary>
    public static Msg ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    /// <summary>
    /// The registry overloads pass the extension registry through to the merge, so registered
    /// extensions are read from the input.
    /// </summary>
    public static Msg ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Msg ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Msg ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads the stream as one message, so the message has to fill the rest of the stream.
    /// </summary>
    public static Msg ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Msg ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length first and then that many bytes, so several messages written with
    /// length prefixes can follow one another in a single stream.
    /// </summary>
    public static Msg ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static Msg ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads from an existing coded stream, so a caller can parse a Msg out of a larger protobuf
    /// input.
    /// </summary>
    public static Msg ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Msg ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance unchanged; a message counts as read-only because the Builder marks
    /// it so, not because of anything done here.
    /// </summary>
    private Msg MakeReadOnly() {
      return this;
    }
    
    /// <summary>
    /// A new builder starts out sharing the default instance and allocates its own Msg only on the
    /// first change.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The builder shares this message and copies it only when it is first changed, so this message
    /// stays the same.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Shares the prototype until the first change, so building without changes gives back the
    /// prototype itself.
    /// </summary>
    public static Builder CreateBuilder(Msg prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// defaultInstance is assigned before anything else here, so a Builder made later can rely on
    /// DefaultInstance being set.
    /// </summary>
    static Msg() {
      defaultInstance = new Msg().MakeReadOnly();
      // Names are in ordinal order, with capitalised names before lowercase ones; each entry pairs
      // with the tag at the same index in _msgFieldTags.
      _msgFieldNames = new string[] { "AuthenticationUpdate", "GroupModification", "GroupPlay", "NTPServerSet", "TimeZoneSet", "audioAdd", "audioDelete", "audioPause", "audioPlay", "cmd", "configureAnalyticsOverlay", "configureLatencyMeasurementMode", "configureLineCounters", "desktopConnect", "enableLiveTimestamp", "fileDownload", "fileInstall", "ftpSetPassword", "getAudioInfo", "getVideoCellInfo", "getVideoInfo", "getVideoStats", "graphicClear", "graphicClearSet", "graphicSet", "groupModificationMulti", "groupStepBackward", "groupStepForward", "layerAdd", "layerDelete", "layerModify", "layerRaise", "lineCounterSelection", "lineCounterStartValues", "msgId", "ptzNotification", "spinnerConfigure", "spinnerShow", "syslogmark", "videoAdd", "videoDelete", "videoElementControl", "videoModify", "videoOverlay", "videoPause", "videoPlay", "videoQueueFrames", "videoRotate", "videoSetLowLatencyMode", "videoSetMaxToIFrame", "videoSetMaxToPrimary", "videoSetMaxToSecondary", "videoSnapshot", "videoStepBackward", "videoStepForward", "videoStop" };
      // Each tag is the field number shifted left by three, OR'd with the wire type: msgId 8 = (1
      // << 3) | 0, cmd 16 = (2 << 3) | 0, desktopConnect 26 = (3 << 3) | 2.
      _msgFieldTags = new uint[] { 362, 146, 154, 138, 258, 314, 322, 330, 338, 16, 402, 410, 426, 26, 394, 170, 178, 458, 346, 354, 122, 242, 66, 74, 58, 226, 218, 210, 34, 42, 50, 130, 442, 434, 8, 418, 370, 378, 250, 82, 90, 290, 98, 234, 106, 114, 306, 298, 450, 282, 266, 274, 186, 202, 194, 386 };
      // Reading CfgApi.Descriptor runs CfgApi's static initialization before Msg is used; the
      // comparison result is thrown away.
      object.ReferenceEquals(global::elnoVex.utils.CfgApi.Descriptor, null);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilder<Msg, Builder> {
      /// <summary>
      /// Builds a Msg with copy-on-write: while this flag is true, result may be shared with other
      /// builders, with built messages or with the default instance, and must not be changed.
      /// </summary>
      private bool resultIsReadOnly;
      /// <summary>
      /// Holds the message being built; it is shared while resultIsReadOnly is true and private to
      /// this builder once it is false.
      /// </summary>
      private Msg result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      /// <summary>
      /// Starts from the shared default instance, so creating a builder that is never changed
      /// allocates no Msg.
      /// </summary>
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Shares cloneFrom without copying it; PrepareBuilder copies it before the first write.
      /// </summary>
      internal Builder(Msg cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Every mutation path has to come through here. On the first write it swaps in a fresh Msg
      /// and merges the shared original into it, so the original is never touched.
      /// </summary>
      private Msg PrepareBuilder() {
        if (resultIsReadOnly) {
          Msg original = result;
          result = new Msg();
          resultIsReadOnly = false;
          // The merge runs after result is replaced and the flag is cleared, so its own
          // PrepareBuilder call sees a private message and does not copy again.
          MergeFrom(original);
        }
        return result;
      }
      
      /// <summary>
      /// Reads the current result without calling PrepareBuilder, so the check never forces a copy.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// The base class writes through this property, so every inherited setter gets the private
      /// copy that PrepareBuilder made.
      /// </summary>
      protected override Msg MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops the reference instead of clearing fields, so messages built earlier from this
      /// builder keep their values.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result is shared again at no cost; a private result is copied, so the two
      /// builders can change without affecting each other.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::elnoVex.utils.Msg.Descriptor; }
      }
      
      public override global::elnoVex.utils.Msg DefaultInstanceForType {
        get { return global::elnoVex.utils.Msg.DefaultInstance; }
      }
      /// <summary>
      /// Hands out result and marks it shared, so the next change on this builder copies it rather
      /// than changing the message just returned.
      /// </summary>
      public override global::elnoVex.utils.Msg BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      /// <summary>
      /// A Msg goes to the typed field-by-field merge; any other message type falls back to the
      /// base merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessage other) {
        if (other is Msg) {
          return MergeFrom((Msg) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Scalar fields that are set in other replace the values here, nested messages merge
      /// recursively, and fields not set in other stay as they are.
      /// </summary>
      public override Builder MergeFrom(Msg other) {
        // Compares by reference; merging the default instance changes nothing, so the early return
        // also avoids a needless copy.
        if (other == global::elnoVex.utils.Msg.DefaultInstance) return this;
        // Makes result private before any setter runs, so a shared message is never changed in
        // place.
        PrepareBuilder();
        // A set MsgId in other replaces any value here; a later merge that sets it again wins.
        if (other.HasMsgId) {
          MsgId = other.MsgId;
        }
        if (other.HasCmd) {
          Cmd = other.Cmd;
        }
        // A nested message that is already set is merged field by field, not replaced, so
        // sub-fields that other does not set are kept.
        if (other.HasDesktopConnect) {
          MergeDesktopConnect(other.DesktopConnect);
        }
        if (other.HasLayerAdd) {
          MergeLayerAdd(other.LayerAdd);
        }
        if (other.HasLayerDelete) {
          MergeLayerDelete(other.LayerDelete);
        }
        if (other.HasLayerModify) {
          MergeLayerModify(other.LayerModify);
        }
        if (other.HasGraphicSet) {
          MergeGraphicSet(other.GraphicSet);
        }
        if (other.HasGraphicClear) {
          MergeGraphicClear(other.GraphicClear);
        }
        if (other.HasGraphicClearSet) {
          MergeGraphicClearSet(other.GraphicClearSet);
        }
        if (other.HasVideoAdd) {
          MergeVideoAdd(other.VideoAdd);
        }
        if (other.HasVideoDelete) {
          MergeVideoDelete(other.VideoDelete);
        }
        if (other.HasVideoModify) {
          MergeVideoModify(other.VideoModify);
        }
        if (other.HasVideoPause) {
          MergeVideoPause(other.VideoPause);
        }
        if (other.HasVideoPlay) {
          MergeVideoPlay(other.VideoPlay);
        }
        if (other.HasGetVideoInfo) {
          MergeGetVideoInfo(other.GetVideoInfo);
        }
        if (other.HasLayerRaise) {
          MergeLayerRaise(other.LayerRaise);
        }
        if (other.HasNTPServerSet) {
          MergeNTPServerSet(other.NTPServerSet);
        }
        if (other.HasGroupModification) {
          MergeGroupModification(other.GroupModification);
        }
        if (other.HasGroupPlay) {
          MergeGroupPlay(other.GroupPlay);
        }
        if (other.HasFileDownload) {
          MergeFileDownload(other.FileDownload);
        }
        if (other.HasFileInstall) {
          MergeFileInstall(other.FileInstall);
        }
        if (other.HasVideoSnapshot) {
          MergeVideoSnapshot(other.VideoSnapshot);
        }
        if (other.HasVideoStepForward) {
          MergeVideoStepForward(other.VideoStepForward);
        }
        if (other.HasVideoStepBackward) {
          MergeVideoStepBackward(other.VideoStepBackward);
        }
        if (other.HasGroupStepForward) {
          MergeGroupStepForward(other.GroupStepForward);
        }
        if (other.HasGroupStepBackward) {
          MergeGroupStepBackward(other.GroupStepBackward);
        }
        if (other.HasGroupModificationMulti) {
          MergeGroupModificationMulti(other.GroupModificationMulti);
        }
        if (other.HasVideoOverlay) {
          MergeVideoOverlay(other.VideoOverlay);
        }
        if (other.HasGetVideoStats) {
          MergeGetVideoStats(other.GetVideoStats);
        }
        if (other.HasSyslogmark) {
          MergeSyslogmark(other.Syslogmark);
        }
        if (other.HasTimeZoneSet) {
          MergeTimeZoneSet(other.TimeZoneSet);
        }
        if (other.HasVideoSetMaxToPrimary) {
          MergeVideoSetMaxToPrimary(other.VideoSetMaxToPrimary);
        }
        if (other.HasVideoSetMaxToSecondary) {
          MergeVideoSetMaxToSecondary(other.VideoSetMaxToSecondary);
        }
        if (other.HasVideoSetMaxToIFrame) {
          MergeVideoSetMaxToIFrame(other.VideoSetMaxToIFrame);
        }
        if (other.HasVideoElementControl) {
          MergeVideoElementControl(other.VideoElementControl);
        }
        if (other.HasVideoRotate) {
          MergeVideoRotate(other.VideoRotate);
        }
        if (other.HasVideoQueueFrames) {
          MergeVideoQueueFrames(other.VideoQueueFrames);
        }
        if (other.HasAudioAdd) {
          MergeAudioAdd(other.AudioAdd);
        }
        if (other.HasAudioDelete) {
          MergeAudioDelete(other.AudioDelete);
        }
        if (other.HasAudioPause) {
          MergeAudioPause(other.AudioPause);
        }
        if (other.HasAudioPlay) {
          MergeAudioPlay(other.AudioPlay);
        }
        if (other.HasGetAudioInfo) {
          MergeGetAudioInfo(other.GetAudioInfo);
        }
        if (other.HasGetVideoCellInfo) {
          MergeGetVideoCellInfo(other.GetVideoCellInfo);
        }
        if (other.HasAuthenticationUpdate) {
          MergeAuthenticationUpdate(other.AuthenticationUpdate);
        }
        if (other.HasSpinnerConfigure) {
          MergeSpinnerConfigure(other.SpinnerConfigure);
        }
        if (other.HasSpinnerShow) {
          MergeSpinnerShow(other.SpinnerShow);
        }
        if (other.HasVideoStop) {
          MergeVideoStop(other.VideoStop);
        }
        if (other.HasEnableLiveTimestamp) {
          MergeEnableLiveTimestamp(other.EnableLiveTimestamp);
        }
        if (other.HasConfigureAnalyticsOverlay) {
          MergeConfigureAnalyticsOverlay(other.ConfigureAnalyticsOverlay);
        }
        if (other.HasConfigureLatencyMeasurementMode) {
          MergeConfigureLatencyMeasurementMode(other.ConfigureLatencyMeasurementMode);
        }
        if (other.HasPtzNotification) {
          MergePtzNotification(other.PtzNotification);
        }
        if (other.HasConfigureLineCounters) {
          MergeConfigureLineCounters(other.ConfigureLineCounters);
        }
        if (other.HasLineCounterStartValues) {
          MergeLineCounterStartValues(other.LineCounterStartValues);
        }
        if (other.HasLineCounterSelection) {
          MergeLineCounterSelection(other.LineCounterSelection);
        }
        if (other.HasVideoSetLowLatencyMode) {
          MergeVideoSetLowLatencyMode(other.VideoSetLowLatencyMode);
        }
        // This is the last known field; the field blocks follow field-number order.
        if (other.HasFtpSetPassword) {
          MergeFtpSetPassword(other.FtpSetPassword);
        }
        // Unknown fields from other are merged last, so they are kept when the result is
        // serialized.
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }
      
      /// <summary>
      /// Delegates to the registry overload with an empty registry, so no extensions are recognised
      /// when reading this way.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
