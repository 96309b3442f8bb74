/*
 * Defines Msg, a command envelope built on the Google.ProtocolBuffers runtime, with a nested
 * Builder that assembles or parses it. Msg carries a required uint id and CmdType command plus 44
 * optional sub-message payloads, each held as a nullable reference with its own has-flag. Parsing
 * runs ParseFrom → Builder.MergeFrom, which walks wire tags into a private mutable Msg, →
 * BuildParsed. The Builder shares a read-only Msg until its first change and then copies it, so a
 * message already handed out is never altered. WriteTo and SerializedSize emit and measure present
 * fields in ascending field-number order, and IsInitialized gates on the two required fields and
 * on nested readiness.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Cfg_Api {
  #region Messages
  /// <summary>
  /// With Just My Code enabled, the debugger treats members marked DebuggerNonUserCode as external
  /// code and steps over them instead of into them.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class Msg : pb::GeneratedMessage<Msg, Msg.Builder> {
    /// <summary>
    /// Single empty Msg with every has-flag false and every sub-message reference null. Builders
    /// start from it, and MergeFrom(Msg) recognises it by reference and skips the merge. It must
    /// never be written to; only the fresh copies made by PrepareBuilder are ever modified.
    /// </summary>
    private static readonly Msg defaultInstance = new Msg().MakeReadOnly();
    /// <summary>
    /// Field names in ordinal sort order: every capitalised name comes before every lower-case one,
    /// because 'A'–'Z' sort below 'a'–'z'. The order matters because MergeFrom finds names with
    /// Array.BinarySearch and StringComparer.Ordinal, and a misplaced entry makes lookups miss.
    /// WriteTo also indexes this table, for example index 27 for msgId and 9 for cmd.
    /// </summary>
    private static readonly string[] _msgFieldNames = new string[] { "AuthenticationUpdate", "GroupModification", "GroupPlay", "NTPServerSet", "TimeZoneSet", "audioAdd", "audioDelete", "audioPause", "audioPlay", "cmd", "desktopConnect", "fileDownload", "fileInstall", "getAudioInfo", "getVideoCellInfo", "getVideoInfo", "getVideoStats", "graphicClear", "graphicClearSet", "graphicSet", "groupModificationMulti", "groupStepBackward", "groupStepForward", "layerAdd", "layerDelete", "layerModify", "layerRaise", "msgId", "spinnerConfigure", "spinnerShow", "syslogmark", "videoAdd", "videoDelete", "videoElementControl", "videoModify", "videoOverlay", "videoPause", "videoPlay", "videoQueueFrames", "videoRotate", "videoSetMaxToIFrame", "videoSetMaxToPrimary", "videoSetMaxToSecondary", "videoSnapshot", "videoStepBackward", "videoStepForward" };
    /// <summary>
    /// Wire tags parallel to _msgFieldNames: entry i is (field number &lt;&lt; 3) | wire type for
    /// name i. Example: index 0, AuthenticationUpdate, is field 45, length-delimited (type 2), so
    /// 45*8+2 = 362. Index 27, msgId, is field 1 as a varint (type 0), so 1*8+0 = 8. Adding or
    /// moving a name requires the matching change here.
    /// </summary>
    private static readonly uint[] _msgFieldTags = new uint[] { 362, 146, 154, 138, 258, 314, 322, 330, 338, 16, 26, 170, 178, 346, 354, 122, 242, 66, 74, 58, 226, 218, 210, 34, 42, 50, 130, 8, 370, 378, 250, 82, 90, 290, 98, 234, 106, 114, 306, 298, 282, 266, 274, 186, 202, 194 };

    /// <summary>
    /// Private, so new instances come only from the static default or from Builder.PrepareBuilder.
    /// The builder owns each such instance until BuildPartial marks it read-only.
    /// </summary>
    private Msg() { }
    public static Msg DefaultInstance {
      get { return defaultInstance; }
    }

    /// <summary>
    /// Instance-level access to the same shared default, which the GeneratedMessage base needs so
    /// generic code can obtain an empty message of this type.
    /// </summary>
    public override Msg DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    /// <summary>
    /// Returns this with its concrete type, so base-class helpers can hand back Msg rather than a
    /// general message type.
    /// </summary>
    protected override Msg ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// Schema descriptor for Msg, read from a static field of CfgApi. Descriptor-driven base
    /// operations use it to find fields by number and name.
    /// </summary>
    public static pbd::MessageDescriptor Descriptor {
      get { return global::Cfg_Api.CfgApi.internal__static_Cfg_Api_Msg__Descriptor; }
    }

    /// <summary>
    /// Accessor table held by CfgApi that lets the base class get and set fields through their
    /// descriptors. The typed members below do not use it.
    /// </summary>
    protected override pb::FieldAccess.FieldAccessorTable<Msg, Msg.Builder> InternalFieldAccessors {
      get { return global::Cfg_Api.CfgApi.internal__static_Cfg_Api_Msg__FieldAccessorTable; }
    }

    /// <summary>
    /// Field 1 is a varint uint32. Its tag is 1*8+0 = 8, and WriteTo labels it with
    /// _msgFieldNames[27]. It is one of the two fields IsInitialized requires.
    /// </summary>
    public const int MsgIdFieldNumber = 1;
    /// <summary>
    /// hasMsgId separates "set to 0" from "never set". msgId_ is 0 in both cases, so only this flag
    /// decides whether the field is written, sized and counted as present.
    /// </summary>
    private bool hasMsgId;
    private uint msgId_;
    public bool HasMsgId {
      get { return hasMsgId; }
    }
    /// <summary>
    /// CLSCompliant(false) is required because uint is not a CLS type, so languages limited to CLS
    /// types may not be able to use this property.
    /// </summary>
    [global::System.CLSCompliant(false)]
    public uint MsgId {
      // Returns 0 when the field is unset; only HasMsgId tells an absent id from a real 0.
      get { return msgId_; }
    }

    /// <summary>
    /// Field 2 is an enum sent as a varint with tag 2*8+0 = 16, named cmd at _msgFieldNames[9].
    /// IsInitialized requires it alongside MsgId.
    /// </summary>
    public const int CmdFieldNumber = 2;
    private bool hasCmd;
    /// <summary>
    /// Holds the CmdType value. When the wire number matches no CmdType member, the parser leaves
    /// this value and hasCmd unchanged and keeps the number among the unknown fields instead.
    /// </summary>
    private global::Cfg_Api.CmdType cmd_;
    public bool HasCmd {
      get { return hasCmd; }
    }
    public global::Cfg_Api.CmdType Cmd {
      get { return cmd_; }
    }

    /// <summary>
    /// Field 3 is the first of the 44 optional sub-message fields, each stored as a nullable
    /// reference plus a has-flag. Its tag is 3*8+2 = 26, where wire type 2 marks a length-delimited
    /// body.
    /// </summary>
    public const int DesktopConnectFieldNumber = 3;
    private bool hasDesktopConnect;
    private global::Cfg_Api.DesktopConnect desktopConnect_;
    public bool HasDesktopConnect {
      get { return hasDesktopConnect; }
    }
    public global::Cfg_Api.DesktopConnect DesktopConnect {
      // Never returns null: when the field is unset or cleared, the shared
      // DesktopConnect.DefaultInstance comes back instead. Callers must therefore test
      // HasDesktopConnect to tell an absent payload from an empty one.
      get { return desktopConnect_ ?? global::Cfg_Api.DesktopConnect.DefaultInstance; }
    }

    /// <summary>
    /// Field 4 (layerAdd, name index 23), tag 4*8+2 = 34. Like every sub-message getter here,
    /// LayerAdd yields LayerAdd.DefaultInstance while unset.
    /// </summary>
    public const int LayerAddFieldNumber = 4;
    private bool hasLayerAdd;
    private global::Cfg_Api.LayerAdd layerAdd_;
    public bool HasLayerAdd {
      get { return hasLayerAdd; }
    }
    public global::Cfg_Api.LayerAdd LayerAdd {
      get { return layerAdd_ ?? global::Cfg_Api.LayerAdd.DefaultInstance; }
    }

    /// <summary>
    /// Field 5 (layerDelete, name index 24), tag 5*8+2 = 42. MergeFrom's switch matches this tag to
    /// rebuild the sub-message.
    /// </summary>
    public const int LayerDeleteFieldNumber = 5;
    private bool hasLayerDelete;
    private global::Cfg_Api.LayerDelete layerDelete_;
    public bool HasLayerDelete {
      get { return hasLayerDelete; }
    }
    public global::Cfg_Api.LayerDelete LayerDelete {
      get { return layerDelete_ ?? global::Cfg_Api.LayerDelete.DefaultInstance; }
    }

    /// <summary>
    /// Field 6 (layerModify, name index 25), tag 6*8+2 = 50. Fields 4–6 are independent, and
    /// nothing in this class prevents several payloads being set at once.
    /// </summary>
    public const int LayerModifyFieldNumber = 6;
    private bool hasLayerModify;
    private global::Cfg_Api.LayerModify layerModify_;
    public bool HasLayerModify {
      get { return hasLayerModify; }
    }
    public global::Cfg_Api.LayerModify LayerModify {
      get { return layerModify_ ?? global::Cfg_Api.LayerModify.DefaultInstance; }
    }

    /// <summary>
    /// Field 7 (graphicSet, name index 19), tag 58. Names sort alphabetically, so graphicSet comes
    /// after graphicClear (17) and graphicClearSet (18) in the name table even though its field
    /// number is lower.
    /// </summary>
    public const int GraphicSetFieldNumber = 7;
    private bool hasGraphicSet;
    private global::Cfg_Api.GraphicSet graphicSet_;
    public bool HasGraphicSet {
      get { return hasGraphicSet; }
    }
    public global::Cfg_Api.GraphicSet GraphicSet {
      get { return graphicSet_ ?? global::Cfg_Api.GraphicSet.DefaultInstance; }
    }

    /// <summary>
    /// Field 8 (graphicClear, name index 17), tag 8*8+2 = 66.
    /// </summary>
    public const int GraphicClearFieldNumber = 8;
    private bool hasGraphicClear;
    private global::Cfg_Api.GraphicClear graphicClear_;
    public bool HasGraphicClear {
      get { return hasGraphicClear; }
    }
    public global::Cfg_Api.GraphicClear GraphicClear {
      get { return graphicClear_ ?? global::Cfg_Api.GraphicClear.DefaultInstance; }
    }

    /// <summary>
    /// Field 9 (graphicClearSet, name index 18), tag 9*8+2 = 74.
    /// </summary>
    public const int GraphicClearSetFieldNumber = 9;
    private bool hasGraphicClearSet;
    private global::Cfg_Api.GraphicClearSet graphicClearSet_;
    public bool HasGraphicClearSet {
      get { return hasGraphicClearSet; }
    }
    public global::Cfg_Api.GraphicClearSet GraphicClearSet {
      get { return graphicClearSet_ ?? global::Cfg_Api.GraphicClearSet.DefaultInstance; }
    }

    /// <summary>
    /// Field 10 (videoAdd, name index 31), tag 10*8+2 = 82.
    /// </summary>
    public const int VideoAddFieldNumber = 10;
    private bool hasVideoAdd;
    private global::Cfg_Api.VideoAdd videoAdd_;
    public bool HasVideoAdd {
      get { return hasVideoAdd; }
    }
    public global::Cfg_Api.VideoAdd VideoAdd {
      get { return videoAdd_ ?? global::Cfg_Api.VideoAdd.DefaultInstance; }
    }

    /// <summary>
    /// Field 11 (videoDelete, name index 32), tag 11*8+2 = 90.
    /// </summary>
    public const int VideoDeleteFieldNumber = 11;
    private bool hasVideoDelete;
    private global::Cfg_Api.VideoDelete videoDelete_;
    public bool HasVideoDelete {
      get { return hasVideoDelete; }
    }
    public global::Cfg_Api.VideoDelete VideoDelete {
      get { return videoDelete_ ?? global::Cfg_Api.VideoDelete.DefaultInstance; }
    }

    /// <summary>
    /// Field 12 (videoModify, name index 34), tag 98. Index 33 belongs to videoElementControl,
    /// which sorts between videoDelete and videoModify.
    /// </summary>
    public const int VideoModifyFieldNumber = 12;
    private bool hasVideoModify;
    private global::Cfg_Api.VideoModify videoModify_;
    public bool HasVideoModify {
      get { return hasVideoModify; }
    }
    public global::Cfg_Api.VideoModify VideoModify {
      get { return videoModify_ ?? global::Cfg_Api.VideoModify.DefaultInstance; }
    }

    /// <summary>
    /// Field 13 (videoPause, name index 36), tag 13*8+2 = 106.
    /// </summary>
    public const int VideoPauseFieldNumber = 13;
    private bool hasVideoPause;
    private global::Cfg_Api.VideoPause videoPause_;
    public bool HasVideoPause {
      get { return hasVideoPause; }
    }
    public global::Cfg_Api.VideoPause VideoPause {
      get { return videoPause_ ?? global::Cfg_Api.VideoPause.DefaultInstance; }
    }

    /// <summary>
    /// Field 14 (videoPlay, name index 37), tag 14*8+2 = 114.
    /// </summary>
    public const int VideoPlayFieldNumber = 14;
    private bool hasVideoPlay;
    private global::Cfg_Api.VideoPlay videoPlay_;
    public bool HasVideoPlay {
      get { return hasVideoPlay; }
    }
    public global::Cfg_Api.VideoPlay VideoPlay {
      get { return videoPlay_ ?? global::Cfg_Api.VideoPlay.DefaultInstance; }
    }

    /// <summary>
    /// Field 15 (getVideoInfo, name index 15), tag 15*8+2 = 122. This is the last field whose tag
    /// fits in a single varint byte, because 122 &lt; 128.
    /// </summary>
    public const int GetVideoInfoFieldNumber = 15;
    private bool hasGetVideoInfo;
    private global::Cfg_Api.GetVideoInfo getVideoInfo_;
    public bool HasGetVideoInfo {
      get { return hasGetVideoInfo; }
    }
    public global::Cfg_Api.GetVideoInfo GetVideoInfo {
      get { return getVideoInfo_ ?? global::Cfg_Api.GetVideoInfo.DefaultInstance; }
    }

    /// <summary>
    /// Field 16 (layerRaise, name index 26), tag 16*8+2 = 130. This is the first tag of 128 or
    /// more, so from here on each field's tag takes two bytes on the wire.
    /// </summary>
    public const int LayerRaiseFieldNumber = 16;
    private bool hasLayerRaise;
    private global::Cfg_Api.LayerRaise layerRaise_;
    public bool HasLayerRaise {
      get { return hasLayerRaise; }
    }
    public global::Cfg_Api.LayerRaise LayerRaise {
      get { return layerRaise_ ?? global::Cfg_Api.LayerRaise.DefaultInstance; }
    }

    /// <summary>
    /// Field 17 (NTPServerSet, name index 3), tag 138. The backing field is named nTPServerSet_,
    /// with only the first letter of the name lower-cased.
    /// </summary>
    public const int NTPServerSetFieldNumber = 17;
    private bool hasNTPServerSet;
    private global::Cfg_Api.NTPServerSet nTPServerSet_;
    public bool HasNTPServerSet {
      get { return hasNTPServerSet; }
    }
    public global::Cfg_Api.NTPServerSet NTPServerSet {
      get { return nTPServerSet_ ?? global::Cfg_Api.NTPServerSet.DefaultInstance; }
    }

    /// <summary>
    /// Field 18 (GroupModification, name index 1), tag 18*8+2 = 146.
    /// </summary>
    public const int GroupModificationFieldNumber = 18;
    private bool hasGroupModification;
    private global::Cfg_Api.GroupModification groupModification_;
    public bool HasGroupModification {
      get { return hasGroupModification; }
    }
    public global::Cfg_Api.GroupModification GroupModification {
      get { return groupModification_ ?? global::Cfg_Api.GroupModification.DefaultInstance; }
    }

    /// <summary>
    /// Field 19 (GroupPlay, name index 2), tag 154. The class has no field 20, so MergeFrom sends a
    /// tag carrying number 20 to its default branch and keeps it as an unknown field.
    /// </summary>
    public const int GroupPlayFieldNumber = 19;
    private bool hasGroupPlay;
    private global::Cfg_Api.GroupPlay groupPlay_;
    public bool HasGroupPlay {
      get { return hasGroupPlay; }
    }
    public global::Cfg_Api.GroupPlay GroupPlay {
      get { return groupPlay_ ?? global::Cfg_Api.GroupPlay.DefaultInstance; }
    }

    /// <summary>
    /// Field 21 (fileDownload, name index 11), tag 21*8+2 = 170. IsInitialized does not consult
    /// this sub-message, so its contents never make a Msg uninitialized.
    /// </summary>
    public const int FileDownloadFieldNumber = 21;
    private bool hasFileDownload;
    private global::Cfg_Api.FileDownload fileDownload_;
    public bool HasFileDownload {
      get { return hasFileDownload; }
    }
    public global::Cfg_Api.FileDownload FileDownload {
      get { return fileDownload_ ?? global::Cfg_Api.FileDownload.DefaultInstance; }
    }

    /// <summary>
    /// Field 22 (fileInstall, name index 12), tag 178. IsInitialized does not consult it either.
    /// </summary>
    public const int FileInstallFieldNumber = 22;
    private bool hasFileInstall;
    private global::Cfg_Api.FileInstall fileInstall_;
    public bool HasFileInstall {
      get { return hasFileInstall; }
    }
    public global::Cfg_Api.FileInstall FileInstall {
      get { return fileInstall_ ?? global::Cfg_Api.FileInstall.DefaultInstance; }
    }

    /// <summary>
    /// Field 23 (videoSnapshot, name index 43), tag 23*8+2 = 186.
    /// </summary>
    public const int VideoSnapshotFieldNumber = 23;
    private bool hasVideoSnapshot;
    private global::Cfg_Api.VideoSnapshot videoSnapshot_;
    public bool HasVideoSnapshot {
      get { return hasVideoSnapshot; }
    }
    public global::Cfg_Api.VideoSnapshot VideoSnapshot {
      get { return videoSnapshot_ ?? global::Cfg_Api.VideoSnapshot.DefaultInstance; }
    }

    /// <summary>
    /// Field 24 (videoStepForward, name index 45), tag 194. It sorts after videoStepBackward (index
    /// 44), so name index and field number run in opposite directions for this pair.
    /// </summary>
    public const int VideoStepForwardFieldNumber = 24;
    private bool hasVideoStepForward;
    private global::Cfg_Api.VideoStepForward videoStepForward_;
    public bool HasVideoStepForward {
      get { return hasVideoStepForward; }
    }
    public global::Cfg_Api.VideoStepForward VideoStepForward {
      get { return videoStepForward_ ?? global::Cfg_Api.VideoStepForward.DefaultInstance; }
    }

    /// <summary>
    /// Field 25 (videoStepBackward, name index 44), tag 25*8+2 = 202.
    /// </summary>
    public const int VideoStepBackwardFieldNumber = 25;
    private bool hasVideoStepBackward;
    private global::Cfg_Api.VideoStepBackward videoStepBackward_;
    public bool HasVideoStepBackward {
      get { return hasVideoStepBackward; }
    }
    public global::Cfg_Api.VideoStepBackward VideoStepBackward {
      get { return videoStepBackward_ ?? global::Cfg_Api.VideoStepBackward.DefaultInstance; }
    }

    /// <summary>
    /// Field 26 (groupStepForward, name index 22), tag 210. As with the video pair, the Backward
    /// name sorts first, at index 21.
    /// </summary>
    public const int GroupStepForwardFieldNumber = 26;
    private bool hasGroupStepForward;
    private global::Cfg_Api.GroupStepForward groupStepForward_;
    public bool HasGroupStepForward {
      get { return hasGroupStepForward; }
    }
    public global::Cfg_Api.GroupStepForward GroupStepForward {
      get { return groupStepForward_ ?? global::Cfg_Api.GroupStepForward.DefaultInstance; }
    }

    /// <summary>
    /// Field 27 (groupStepBackward, name index 21), tag 27*8+2 = 218.
    /// </summary>
    public const int GroupStepBackwardFieldNumber = 27;
    private bool hasGroupStepBackward;
    private global::Cfg_Api.GroupStepBackward groupStepBackward_;
    public bool HasGroupStepBackward {
      get { return hasGroupStepBackward; }
    }
    public global::Cfg_Api.GroupStepBackward GroupStepBackward {
      get { return groupStepBackward_ ?? global::Cfg_Api.GroupStepBackward.DefaultInstance; }
    }

    /// <summary>
    /// Field 28 (groupModificationMulti, name index 20), tag 226. IsInitialized does not check this
    /// sub-message.
    /// </summary>
    public const int GroupModificationMultiFieldNumber = 28;
    private bool hasGroupModificationMulti;
    private global::Cfg_Api.GroupModificationMulti groupModificationMulti_;
    public bool HasGroupModificationMulti {
      get { return hasGroupModificationMulti; }
    }
    public global::Cfg_Api.GroupModificationMulti GroupModificationMulti {
      get { return groupModificationMulti_ ?? global::Cfg_Api.GroupModificationMulti.DefaultInstance; }
    }

    /// <summary>
    /// Field 29 (videoOverlay, name index 35), tag 29*8+2 = 234.
    /// </summary>
    public const int VideoOverlayFieldNumber = 29;
    private bool hasVideoOverlay;
    private global::Cfg_Api.VideoOverlay videoOverlay_;
    public bool HasVideoOverlay {
      get { return hasVideoOverlay; }
    }
    public global::Cfg_Api.VideoOverlay VideoOverlay {
      get { return videoOverlay_ ?? global::Cfg_Api.VideoOverlay.DefaultInstance; }
    }

    /// <summary>
    /// Field 30 (getVideoStats, name index 16), tag 30*8+2 = 242.
    /// </summary>
    public const int GetVideoStatsFieldNumber = 30;
    private bool hasGetVideoStats;
    private global::Cfg_Api.GetVideoStats getVideoStats_;
    public bool HasGetVideoStats {
      get { return hasGetVideoStats; }
    }
    public global::Cfg_Api.GetVideoStats GetVideoStats {
      get { return getVideoStats_ ?? global::Cfg_Api.GetVideoStats.DefaultInstance; }
    }

    /// <summary>
    /// Field 31 (syslogmark, name index 30), tag 250. The property and flag are spelled Syslogmark
    /// while the payload type is SyslogMark. IsInitialized does not check this field.
    /// </summary>
    public const int SyslogmarkFieldNumber = 31;
    private bool hasSyslogmark;
    private global::Cfg_Api.SyslogMark syslogmark_;
    public bool HasSyslogmark {
      get { return hasSyslogmark; }
    }
    public global::Cfg_Api.SyslogMark Syslogmark {
      get { return syslogmark_ ?? global::Cfg_Api.SyslogMark.DefaultInstance; }
    }

    /// <summary>
    /// Field 32 (TimeZoneSet, name index 4), tag 32*8+2 = 258.
    /// </summary>
    public const int TimeZoneSetFieldNumber = 32;
    private bool hasTimeZoneSet;
    private global::Cfg_Api.TimeZoneSet timeZoneSet_;
    public bool HasTimeZoneSet {
      get { return hasTimeZoneSet; }
    }
    public global::Cfg_Api.TimeZoneSet TimeZoneSet {
      get { return timeZoneSet_ ?? global::Cfg_Api.TimeZoneSet.DefaultInstance; }
    }

    /// <summary>
    /// Field 33 (videoSetMaxToPrimary, name index 41), tag 33*8+2 = 266.
    /// </summary>
    public const int VideoSetMaxToPrimaryFieldNumber = 33;
    private bool hasVideoSetMaxToPrimary;
    private global::Cfg_Api.VideoSetMaxToPrimary videoSetMaxToPrimary_;
    public bool HasVideoSetMaxToPrimary {
      get { return hasVideoSetMaxToPrimary; }
    }
    public global::Cfg_Api.VideoSetMaxToPrimary VideoSetMaxToPrimary {
      get { return videoSetMaxToPrimary_ ?? global::Cfg_Api.VideoSetMaxToPrimary.DefaultInstance; }
    }

    /// <summary>
    /// Field 34 (videoSetMaxToSecondary, name index 42), tag 34*8+2 = 274.
    /// </summary>
    public const int VideoSetMaxToSecondaryFieldNumber = 34;
    private bool hasVideoSetMaxToSecondary;
    private global::Cfg_Api.VideoSetMaxToSecondary videoSetMaxToSecondary_;
    public bool HasVideoSetMaxToSecondary {
      get { return hasVideoSetMaxToSecondary; }
    }
    public global::Cfg_Api.VideoSetMaxToSecondary VideoSetMaxToSecondary {
      get { return videoSetMaxToSecondary_ ?? global::Cfg_Api.VideoSetMaxToSecondary.DefaultInstance; }
    }

    /// <summary>
    /// Field 35 (videoSetMaxToIFrame, name index 40), tag 282. 'I' sorts before 'P' and 'S', which
    /// places it ahead of its two siblings in the name table.
    /// </summary>
    public const int VideoSetMaxToIFrameFieldNumber = 35;
    private bool hasVideoSetMaxToIFrame;
    private global::Cfg_Api.VideoSetMaxToIFrame videoSetMaxToIFrame_;
    public bool HasVideoSetMaxToIFrame {
      get { return hasVideoSetMaxToIFrame; }
    }
    public global::Cfg_Api.VideoSetMaxToIFrame VideoSetMaxToIFrame {
      get { return videoSetMaxToIFrame_ ?? global::Cfg_Api.VideoSetMaxToIFrame.DefaultInstance; }
    }

    /// <summary>
    /// Field 36 (videoElementControl, name index 33), tag 36*8+2 = 290.
    /// </summary>
    public const int VideoElementControlFieldNumber = 36;
    private bool hasVideoElementControl;
    private global::Cfg_Api.VideoElementControl videoElementControl_;
    public bool HasVideoElementControl {
      get { return hasVideoElementControl; }
    }
    public global::Cfg_Api.VideoElementControl VideoElementControl {
      get { return videoElementControl_ ?? global::Cfg_Api.VideoElementControl.DefaultInstance; }
    }

    /// <summary>
    /// Field 37 (videoRotate, name index 39), tag 37*8+2 = 298.
    /// </summary>
    public const int VideoRotateFieldNumber = 37;
    private bool hasVideoRotate;
    private global::Cfg_Api.VideoRotate videoRotate_;
    public bool HasVideoRotate {
      get { return hasVideoRotate; }
    }
    public global::Cfg_Api.VideoRotate VideoRotate {
      get { return videoRotate_ ?? global::Cfg_Api.VideoRotate.DefaultInstance; }
    }

    /// <summary>
    /// Field 38 (videoQueueFrames, name index 38), tag 306. Here the name index and the field
    /// number happen to coincide.
    /// </summary>
    public const int VideoQueueFramesFieldNumber = 38;
    private bool hasVideoQueueFrames;
    private global::Cfg_Api.VideoQueueFrames videoQueueFrames_;
    public bool HasVideoQueueFrames {
      get { return hasVideoQueueFrames; }
    }
    public global::Cfg_Api.VideoQueueFrames VideoQueueFrames {
      get { return videoQueueFrames_ ?? global::Cfg_Api.VideoQueueFrames.DefaultInstance; }
    }

    /// <summary>
    /// Field 39 (audioAdd, name index 5), tag 314. The four audio fields 39–42 hold consecutive
    /// indices 5–8 because they sort first among the lower-case names.
    /// </summary>
    public const int AudioAddFieldNumber = 39;
    private bool hasAudioAdd;
    private global::Cfg_Api.AudioAdd audioAdd_;
    public bool HasAudioAdd {
      get { return hasAudioAdd; }
    }
    public global::Cfg_Api.AudioAdd AudioAdd {
      get { return audioAdd_ ?? global::Cfg_Api.AudioAdd.DefaultInstance; }
    }

    /// <summary>
    /// Field 40 (audioDelete, name index 6), tag 40*8+2 = 322.
    /// </summary>
    public const int AudioDeleteFieldNumber = 40;
    private bool hasAudioDelete;
    private global::Cfg_Api.AudioDelete audioDelete_;
    public bool HasAudioDelete {
      get { return hasAudioDelete; }
    }
    public global::Cfg_Api.AudioDelete AudioDelete {
      get { return audioDelete_ ?? global::Cfg_Api.AudioDelete.DefaultInstance; }
    }

    /// <summary>
    /// Field 41 (audioPause, name index 7), tag 41*8+2 = 330.
    /// </summary>
    public const int AudioPauseFieldNumber = 41;
    private bool hasAudioPause;
    private global::Cfg_Api.AudioPause audioPause_;
    public bool HasAudioPause {
      get { return hasAudioPause; }
    }
    public global::Cfg_Api.AudioPause AudioPause {
      get { return audioPause_ ?? global::Cfg_Api.AudioPause.DefaultInstance; }
    }

    /// <summary>
    /// Field 42 (audioPlay, name index 8), tag 42*8+2 = 338.
    /// </summary>
    public const int AudioPlayFieldNumber = 42;
    private bool hasAudioPlay;
    private global::Cfg_Api.AudioPlay audioPlay_;
    public bool HasAudioPlay {
      get { return hasAudioPlay; }
    }
    public global::Cfg_Api.AudioPlay AudioPlay {
      get { return audioPlay_ ?? global::Cfg_Api.AudioPlay.DefaultInstance; }
    }

    /// <summary>
    /// Field 43 (getAudioInfo, name index 13), tag 43*8+2 = 346.
    /// </summary>
    public const int GetAudioInfoFieldNumber = 43;
    private bool hasGetAudioInfo;
    private global::Cfg_Api.GetAudioInfo getAudioInfo_;
    public bool HasGetAudioInfo {
      get { return hasGetAudioInfo; }
    }
    public global::Cfg_Api.GetAudioInfo GetAudioInfo {
      get { return getAudioInfo_ ?? global::Cfg_Api.GetAudioInfo.DefaultInstance; }
    }

    /// <summary>
    /// Field 44 (getVideoCellInfo, name index 14), tag 44*8+2 = 354.
    /// </summary>
    public const int GetVideoCellInfoFieldNumber = 44;
    private bool hasGetVideoCellInfo;
    private global::Cfg_Api.GetVideoCellInfo getVideoCellInfo_;
    public bool HasGetVideoCellInfo {
      get { return hasGetVideoCellInfo; }
    }
    public global::Cfg_Api.GetVideoCellInfo GetVideoCellInfo {
      get { return getVideoCellInfo_ ?? global::Cfg_Api.GetVideoCellInfo.DefaultInstance; }
    }

    /// <summary>
    /// Field 45 (AuthenticationUpdate, name index 0), tag 362. Its capital first letter makes it
    /// the first name in the ordinal sort.
    /// </summary>
    public const int AuthenticationUpdateFieldNumber = 45;
    private bool hasAuthenticationUpdate;
    private global::Cfg_Api.AuthenticationUpdate authenticationUpdate_;
    public bool HasAuthenticationUpdate {
      get { return hasAuthenticationUpdate; }
    }
    public global::Cfg_Api.AuthenticationUpdate AuthenticationUpdate {
      get { return authenticationUpdate_ ?? global::Cfg_Api.AuthenticationUpdate.DefaultInstance; }
    }

    /// <summary>
    /// Field 46 (spinnerConfigure, name index 28), tag 46*8+2 = 370.
    /// </summary>
    public const int SpinnerConfigureFieldNumber = 46;
    private bool hasSpinnerConfigure;
    private global::Cfg_Api.SpinnerConfigure spinnerConfigure_;
    public bool HasSpinnerConfigure {
      get { return hasSpinnerConfigure; }
    }
    public global::Cfg_Api.SpinnerConfigure SpinnerConfigure {
      get { return spinnerConfigure_ ?? global::Cfg_Api.SpinnerConfigure.DefaultInstance; }
    }

    /// <summary>
    /// Field 47 (spinnerShow, name index 29), tag 47*8+2 = 378, the highest tag this class decodes.
    /// </summary>
    public const int SpinnerShowFieldNumber = 47;
    private bool hasSpinnerShow;
    private global::Cfg_Api.SpinnerShow spinnerShow_;
    public bool HasSpinnerShow {
      get { return hasSpinnerShow; }
    }
    public global::Cfg_Api.SpinnerShow SpinnerShow {
      get { return spinnerShow_ ?? global::Cfg_Api.SpinnerShow.DefaultInstance; }
    }

    /// <summary>
    /// True only when both required scalars are present and every present sub-message reports
    /// itself initialized; absent sub-messages are skipped. FileDownload, FileInstall,
    /// GroupModificationMulti and Syslogmark are never consulted, so their state cannot make this
    /// false. That leaves 40 of the 44 sub-message fields checked. Example: with MsgId and Cmd set
    /// and a VideoAdd whose own IsInitialized is false, the result is false at the VideoAdd check.
    /// </summary>
    public override bool IsInitialized {
      get {
        // A missing MsgId fails first, before Cmd or any sub-message is examined.
        if (!hasMsgId) return false;
        if (!hasCmd) return false;
        // Each check reads the public Has/get pair, so a present payload is tested on its stored
        // instance, never on a default.
        if (HasDesktopConnect) {
          if (!DesktopConnect.IsInitialized) return false;
        }
        if (HasLayerAdd) {
          if (!LayerAdd.IsInitialized) return false;
        }
        if (HasLayerDelete) {
          if (!LayerDelete.IsInitialized) return false;
        }
        if (HasLayerModify) {
          if (!LayerModify.IsInitialized) return false;
        }
        if (HasGraphicSet) {
          if (!GraphicSet.IsInitialized) return false;
        }
        if (HasGraphicClear) {
          if (!GraphicClear.IsInitialized) return false;
        }
        if (HasGraphicClearSet) {
          if (!GraphicClearSet.IsInitialized) return false;
        }
        if (HasVideoAdd) {
          if (!VideoAdd.IsInitialized) return false;
        }
        if (HasVideoDelete) {
          if (!VideoDelete.IsInitialized) return false;
        }
        if (HasVideoModify) {
          if (!VideoModify.IsInitialized) return false;
        }
        if (HasVideoPause) {
          if (!VideoPause.IsInitialized) return false;
        }
        if (HasVideoPlay) {
          if (!VideoPlay.IsInitialized) return false;
        }
        if (HasGetVideoInfo) {
          if (!GetVideoInfo.IsInitialized) return false;
        }
        if (HasLayerRaise) {
          if (!LayerRaise.IsInitialized) return false;
        }
        if (HasNTPServerSet) {
          if (!NTPServerSet.IsInitialized) return false;
        }
        if (HasGroupModification) {
          if (!GroupModification.IsInitialized) return false;
        }
        if (HasGroupPlay) {
          if (!GroupPlay.IsInitialized) return false;
        }
        if (HasVideoSnapshot) {
          if (!VideoSnapshot.IsInitialized) return false;
        }
        if (HasVideoStepForward) {
          if (!VideoStepForward.IsInitialized) return false;
        }
        if (HasVideoStepBackward) {
          if (!VideoStepBackward.IsInitialized) return false;
        }
        if (HasGroupStepForward) {
          if (!GroupStepForward.IsInitialized) return false;
        }
        if (HasGroupStepBackward) {
          if (!GroupStepBackward.IsInitialized) return false;
        }
        if (HasVideoOverlay) {
          if (!VideoOverlay.IsInitialized) return false;
        }
        if (HasGetVideoStats) {
          if (!GetVideoStats.IsInitialized) return false;
        }
        if (HasTimeZoneSet) {
          if (!TimeZoneSet.IsInitialized) return false;
        }
        if (HasVideoSetMaxToPrimary) {
          if (!VideoSetMaxToPrimary.IsInitialized) return false;
        }
        if (HasVideoSetMaxToSecondary) {
          if (!VideoSetMaxToSecondary.IsInitialized) return false;
        }
        if (HasVideoSetMaxToIFrame) {
          if (!VideoSetMaxToIFrame.IsInitialized) return false;
        }
        if (HasVideoElementControl) {
          if (!VideoElementControl.IsInitialized) return false;
        }
        if (HasVideoRotate) {
          if (!VideoRotate.IsInitialized) return false;
        }
        if (HasVideoQueueFrames) {
          if (!VideoQueueFrames.IsInitialized) return false;
        }
        if (HasAudioAdd) {
          if (!AudioAdd.IsInitialized) return false;
        }
        if (HasAudioDelete) {
          if (!AudioDelete.IsInitialized) return false;
        }
        if (HasAudioPause) {
          if (!AudioPause.IsInitialized) return false;
        }
        if (HasAudioPlay) {
          if (!AudioPlay.IsInitialized) return false;
        }
        if (HasGetAudioInfo) {
          if (!GetAudioInfo.IsInitialized) return false;
        }
        if (HasGetVideoCellInfo) {
          if (!GetVideoCellInfo.IsInitialized) return false;
        }
        if (HasAuthenticationUpdate) {
          if (!AuthenticationUpdate.IsInitialized) return false;
        }
        if (HasSpinnerConfigure) {
          if (!SpinnerConfigure.IsInitialized) return false;
        }
        if (HasSpinnerShow) {
          if (!SpinnerShow.IsInitialized) return false;
        }
        return true;
      }
    }
    
    /// <summary>
    /// Emits the present fields in ascending field-number order. Each field goes out with its
    /// number and its name from _msgFieldNames, for output streams that label fields by name.
    /// Preserved unknown fields are appended last. Unset fields produce no bytes, even when their
    /// value equals the default.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize first computes and caches the total in memoizedSerializedSize.
      // Through ComputeMessageSize it also computes the sizes of the nested messages, before any
      // bytes go out.
      int size = SerializedSize;
      string[] field_names = _msgFieldNames;
      if (hasMsgId) {
        // Field 1 is labelled with name index 27 (msgId). Indices in these calls follow the
        // alphabetic name table, not the field numbers.
        output.WriteUInt32(1, field_names[27], MsgId);
      }
      if (hasCmd) {
        // WriteEnum receives the command both as its int and as the CmdType value, so the output
        // stream can use whichever form it writes.
        output.WriteEnum(2, field_names[9], (int) Cmd, Cmd);
      }
      if (hasDesktopConnect) {
        // WriteMessage sends the payload length-delimited under field 3. Wire order follows field
        // numbers, not the order in which fields were set.
        output.WriteMessage(3, field_names[10], DesktopConnect);
      }
      if (hasLayerAdd) {
        output.WriteMessage(4, field_names[23], LayerAdd);
      }
      if (hasLayerDelete) {
        output.WriteMessage(5, field_names[24], LayerDelete);
      }
      if (hasLayerModify) {
        output.WriteMessage(6, field_names[25], LayerModify);
      }
      if (hasGraphicSet) {
        output.WriteMessage(7, field_names[19], GraphicSet);
      }
      if (hasGraphicClear) {
        output.WriteMessage(8, field_names[17], GraphicClear);
      }
      if (hasGraphicClearSet) {
        output.WriteMessage(9, field_names[18], GraphicClearSet);
      }
      if (hasVideoAdd) {
        output.WriteMessage(10, field_names[31], VideoAdd);
      }
      if (hasVideoDelete) {
        output.WriteMessage(11, field_names[32], VideoDelete);
      }
      if (hasVideoModify) {
        output.WriteMessage(12, field_names[34], VideoModify);
      }
      if (hasVideoPause) {
        output.WriteMessage(13, field_names[36], VideoPause);
      }
      if (hasVideoPlay) {
        output.WriteMessage(14, field_names[37], VideoPlay);
      }
      if (hasGetVideoInfo) {
        output.WriteMessage(15, field_names[15], GetVideoInfo);
      }
      if (hasLayerRaise) {
        output.WriteMessage(16, field_names[26], LayerRaise);
      }
      if (hasNTPServerSet) {
        output.WriteMessage(17, field_names[3], NTPServerSet);
      }
      if (hasGroupModification) {
        output.WriteMessage(18, field_names[1], GroupModification);
      }
      if (hasGroupPlay) {
        output.WriteMessage(19, field_names[2], GroupPlay);
      }
      if (hasFileDownload) {
        // Numbering jumps from 19 to 21 here, and nothing is ever written under 20.
        output.WriteMessage(21, field_names[11], FileDownload);
      }
      if (hasFileInstall) {
        output.WriteMessage(22, field_names[12], FileInstall);
      }
      if (hasVideoSnapshot) {
        output.WriteMessage(23, field_names[43], VideoSnapshot);
      }
      if (hasVideoStepForward) {
        output.WriteMessage(24, field_names[45], VideoStepForward);
      }
      if (hasVideoStepBackward) {
        output.WriteMessage(25, field_names[44], VideoStepBackward);
      }
      if (hasGroupStepForward) {
        output.WriteMessage(26, field_names[22], GroupStepForward);
      }
      if (hasGroupStepBackward) {
        output.WriteMessage(27, field_names[21], GroupStepBackward);
      }
      if (hasGroupModificationMulti) {
        output.WriteMessage(28, field_names[20], GroupModificationMulti);
      }
      if (hasVideoOverlay) {
        output.WriteMessage(29, field_names[35], VideoOverlay);
      }
      if (hasGetVideoStats) {
        output.WriteMessage(30, field_names[16], GetVideoStats);
      }
      if (hasSyslogmark) {
        output.WriteMessage(31, field_names[30], Syslogmark);
      }
      if (hasTimeZoneSet) {
        output.WriteMessage(32, field_names[4], TimeZoneSet);
      }
      if (hasVideoSetMaxToPrimary) {
        output.WriteMessage(33, field_names[41], VideoSetMaxToPrimary);
      }
      if (hasVideoSetMaxToSecondary) {
        output.WriteMessage(34, field_names[42], VideoSetMaxToSecondary);
      }
      if (hasVideoSetMaxToIFrame) {
        output.WriteMessage(35, field_names[40], VideoSetMaxToIFrame);
      }
      if (hasVideoElementControl) {
        output.WriteMessage(36, field_names[33], VideoElementControl);
      }
      if (hasVideoRotate) {
        output.WriteMessage(37, field_names[39], VideoRotate);
      }
      if (hasVideoQueueFrames) {
        output.WriteMessage(38, field_names[38], VideoQueueFrames);
      }
      if (hasAudioAdd) {
        output.WriteMessage(39, field_names[5], AudioAdd);
      }
      if (hasAudioDelete) {
        output.WriteMessage(40, field_names[6], AudioDelete);
      }
      if (hasAudioPause) {
        output.WriteMessage(41, field_names[7], AudioPause);
      }
      if (hasAudioPlay) {
        output.WriteMessage(42, field_names[8], AudioPlay);
      }
      if (hasGetAudioInfo) {
        output.WriteMessage(43, field_names[13], GetAudioInfo);
      }
      if (hasGetVideoCellInfo) {
        output.WriteMessage(44, field_names[14], GetVideoCellInfo);
      }
      if (hasAuthenticationUpdate) {
        // Field 45 takes name index 0; as with the other sub-messages it is written only when its
        // flag is set.
        output.WriteMessage(45, field_names[0], AuthenticationUpdate);
      }
      if (hasSpinnerConfigure) {
        output.WriteMessage(46, field_names[28], SpinnerConfigure);
      }
      if (hasSpinnerShow) {
        // Field 47 is the last known field written, so any unknown fields always follow it in the
        // output.
        output.WriteMessage(47, field_names[29], SpinnerShow);
      }
      // Unknown fields go out last. Bytes the parser did not recognise, including CmdType numbers
      // with no matching member, therefore survive a parse-and-write round trip.
      UnknownFields.WriteTo(output);
    }

    /// <summary>
    /// -1 means "not yet computed". Any real size is 0 or more, so the sentinel cannot collide with
    /// one. Nothing resets the cache, so it relies on the message not changing once its size has
    /// been read.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // A cached total is returned at once, so repeated calls cost a single comparison.
        if (size != -1) return size;

        // Sums tag bytes plus value bytes for each present field. Example: MsgId = 5 costs
        // ComputeUInt32Size(1, 5) = 1 tag byte + 1 value byte = 2, and a Cmd whose integer is 3
        // adds another 2, giving 4 before any sub-messages or unknown fields.
        size = 0;
        if (hasMsgId) {
          size += pb::CodedOutputStream.ComputeUInt32Size(1, MsgId);
        }
        if (hasCmd) {
          size += pb::CodedOutputStream.ComputeEnumSize(2, (int) Cmd);
        }
        if (hasDesktopConnect) {
          // ComputeMessageSize counts the tag, a varint length prefix and the nested body.
          // Example: a 10-byte DesktopConnect under field 3 costs 1 + 1 + 10 = 12 bytes.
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
        if (hasVideoAdd) {
          size += pb::CodedOutputStream.ComputeMessageSize(10, VideoAdd);
        }
        if (hasVideoDelete) {
          size += pb::CodedOutputStream.ComputeMessageSize(11, VideoDelete);
        }
        if (hasVideoModify) {
          size += pb::CodedOutputStream.ComputeMessageSize(12, VideoModify);
        }
        if (hasVideoPause) {
          size += pb::CodedOutputStream.ComputeMessageSize(13, VideoPause);
        }
        if (hasVideoPlay) {
          size += pb::CodedOutputStream.ComputeMessageSize(14, VideoPlay);
        }
        if (hasGetVideoInfo) {
          size += pb::CodedOutputStream.ComputeMessageSize(15, GetVideoInfo);
        }
        if (hasLayerRaise) {
          // From field 16 on, each tag needs two varint bytes, because 16 << 3 = 128 no longer
          // fits in seven bits. A 10-byte LayerRaise therefore costs 2 + 1 + 10 = 13.
          size += pb::CodedOutputStream.ComputeMessageSize(16, LayerRaise);
        }
        if (hasNTPServerSet) {
          size += pb::CodedOutputStream.ComputeMessageSize(17, NTPServerSet);
        }
        if (hasGroupModification) {
          size += pb::CodedOutputStream.ComputeMessageSize(18, GroupModification);
        }
        if (hasGroupPlay) {
          size += pb::CodedOutputStream.ComputeMessageSize(19, GroupPlay);
        }
        if (hasFileDownload) {
          // Field 20 is never counted, matching WriteTo, which never writes it.
          size += pb::CodedOutputStream.ComputeMessageSize(21, FileDownload);
        }
        if (hasFileInstall) {
          size += pb::CodedOutputStream.ComputeMessageSize(22, FileInstall);
        }
        if (hasVideoSnapshot) {
          size += pb::CodedOutputStream.ComputeMessageSize(23, VideoSnapshot);
        }
        if (hasVideoStepForward) {
          size += pb::CodedOutputStream.ComputeMessageSize(24, VideoStepForward);
        }
        if (hasVideoStepBackward) {
          size += pb::CodedOutputStream.ComputeMessageSize(25, VideoStepBackward);
        }
        if (hasGroupStepForward) {
          size += pb::CodedOutputStream.ComputeMessageSize(26, GroupStepForward);
        }
        if (hasGroupStepBackward) {
          size += pb::CodedOutputStream.ComputeMessageSize(27, GroupStepBackward);
        }
        if (hasGroupModificationMulti) {
          size += pb::CodedOutputStream.ComputeMessageSize(28, GroupModificationMulti);
        }
        if (hasVideoOverlay) {
          size += pb::CodedOutputStream.ComputeMessageSize(29, VideoOverlay);
        }
        if (hasGetVideoStats) {
          size += pb::CodedOutputStream.ComputeMessageSize(30, GetVideoStats);
        }
        if (hasSyslogmark) {
          size += pb::CodedOutputStream.ComputeMessageSize(31, Syslogmark);
        }
        if (hasTimeZoneSet) {
          size += pb::CodedOutputStream.ComputeMessageSize(32, TimeZoneSet);
        }
        if (hasVideoSetMaxToPrimary) {
          size += pb::CodedOutputStream.ComputeMessageSize(33, VideoSetMaxToPrimary);
        }
        if (hasVideoSetMaxToSecondary) {
          size += pb::CodedOutputStream.ComputeMessageSize(34, VideoSetMaxToSecondary);
        }
        if (hasVideoSetMaxToIFrame) {
          size += pb::CodedOutputStream.ComputeMessageSize(35, VideoSetMaxToIFrame);
        }
        if (hasVideoElementControl) {
          size += pb::CodedOutputStream.ComputeMessageSize(36, VideoElementControl);
        }
        if (hasVideoRotate) {
          size += pb::CodedOutputStream.ComputeMessageSize(37, VideoRotate);
        }
        if (hasVideoQueueFrames) {
          size += pb::CodedOutputStream.ComputeMessageSize(38, VideoQueueFrames);
        }
        if (hasAudioAdd) {
          size += pb::CodedOutputStream.ComputeMessageSize(39, AudioAdd);
        }
        if (hasAudioDelete) {
          size += pb::CodedOutputStream.ComputeMessageSize(40, AudioDelete);
        }
        if (hasAudioPause) {
          size += pb::CodedOutputStream.ComputeMessageSize(41, AudioPause);
        }
        if (hasAudioPlay) {
          size += pb::CodedOutputStream.ComputeMessageSize(42, AudioPlay);
        }
        if (hasGetAudioInfo) {
          size += pb::CodedOutputStream.ComputeMessageSize(43, GetAudioInfo);
        }
        if (hasGetVideoCellInfo) {
          size += pb::CodedOutputStream.ComputeMessageSize(44, GetVideoCellInfo);
        }
        if (hasAuthenticationUpdate) {
          size += pb::CodedOutputStream.ComputeMessageSize(45, AuthenticationUpdate);
        }
        if (hasSpinnerConfigure) {
          size += pb::CodedOutputStream.ComputeMessageSize(46, SpinnerConfigure);
        }
        if (hasSpinnerShow) {
          size += pb::CodedOutputStream.ComputeMessageSize(47, SpinnerShow);
        }
        // Unknown fields must be counted here because WriteTo writes them after the known fields.
        size += UnknownFields.SerializedSize;
        // The total is cached so that WriteTo's read and any later read reuse it.
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Each ParseFrom overload follows one path: a fresh Builder, MergeFrom on the given input,
    /// then BuildParsed. The cast brings the value returned by the inherited MergeFrom back to
    /// Builder so BuildParsed can be called on it.
    /// </summary>
    public static Msg ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    /// <summary>
    /// The extension registry is passed down to the tag loop, which hands it to nested ReadMessage
    /// calls and to unknown-field parsing.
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
    public static Msg ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Msg ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Delimited variants expect a varint length prefix before the body, which lets several
    /// messages sit one after another in a single stream.
    /// </summary>
    public static Msg ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static Msg ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Parses from an already-open coded stream. The loop stops at end of input or at an end-group
    /// tag.
    /// </summary>
    public static Msg ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Msg ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance. Read-only status is tracked by the builder's resultIsReadOnly
    /// flag, not by any change to the message itself.
    /// </summary>
    private Msg MakeReadOnly() {
      return this;
    }
    
    /// <summary>
    /// CreateBuilder() starts from the shared default. CreateBuilder(prototype) and ToBuilder start
    /// from an existing message and do not copy it until the first change.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Msg prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Mutable front end for Msg using copy-on-write. result points either at a shared read-only
    /// Msg (the default, a prototype or the last built message) or at a private Msg this builder
    /// may change. Every setter, merge and clear calls PrepareBuilder first, while getters read
    /// result directly, so reading never forces a copy.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilder<Msg, Builder> {
      /// <summary>
      /// True while result may be shared with others. Any change must first pass through
      /// PrepareBuilder, which copies result and then clears this flag.
      /// </summary>
      private bool resultIsReadOnly;
      /// <summary>
      /// After BuildPartial this is the very instance handed to the caller, which is why
      /// BuildPartial sets the flag above back to true.
      /// </summary>
      private Msg result;

      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      /// <summary>
      /// Starts out sharing DefaultInstance; the first change allocates a private Msg.
      /// </summary>
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Wraps an existing message without copying it. It is internal and is reached through
      /// CreateBuilder(Msg) and Clone.
      /// </summary>
      internal Builder(Msg cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step. When result is shared, a new empty Msg becomes result and the old
      /// contents are merged into it, so the original stays untouched. Example: after Build,
      /// SetMsgId(7) copies every present field of the built Msg into a new Msg before writing 7,
      /// so the built message keeps its old id.
      /// </summary>
      private Msg PrepareBuilder() {
        if (resultIsReadOnly) {
          Msg original = result;
          result = new Msg();
          // The flag must be cleared before MergeFrom(original). MergeFrom calls PrepareBuilder
          // itself, and with the flag still true each call would allocate and merge again without
          // end.
          resultIsReadOnly = false;
          // When original is DefaultInstance, MergeFrom returns at once and the new Msg stays
          // empty.
          MergeFrom(original);
        }
        return result;
      }

      /// <summary>
      /// Reads result without PrepareBuilder, so checking readiness never triggers a copy.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Used by the base builder. Going through PrepareBuilder means base code that changes the
      /// returned message works on a private copy, not a shared one.
      /// </summary>
      protected override Msg MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      /// <summary>
      /// Discards the current contents by pointing back at the shared default. Only the reference
      /// changes, so a message already returned by a build keeps its contents.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// When result is shared, the clone can share it too, because neither builder may change it
      /// in place. When result is private, the clone gets its own Msg through MergeFrom. Later
      /// edits in one builder then do not show up in the other, since sub-message merges build new
      /// instances rather than altering the ones they share.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::Cfg_Api.Msg.Descriptor; }
      }
      
      public override Msg DefaultInstanceForType {
        get { return global::Cfg_Api.Msg.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns result as it stands, whether or not IsInitialized holds. Afterwards the builder
      /// treats result as shared, so any later change copies it first and the returned Msg is never
      /// altered.
      /// </summary>
      public override Msg BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// A Msg goes to the typed merge below; any other message type is handed to the base class.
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
      /// Field-by-field merge. Present scalars in other overwrite those here, present sub-messages
      /// are merged through the MergeX methods, and fields absent from other leave this builder's
      /// values alone. Example: this builder has MsgId 3 and a VideoPlay, and other has MsgId 9 and
      /// no VideoPlay; the result has MsgId 9 and the original VideoPlay.
      /// </summary>
      public override Builder MergeFrom(Msg other) {
        // Merging the shared empty message can change nothing. The reference test returns early
        // and also avoids the copy PrepareBuilder would make.
        if (other == global::Cfg_Api.Msg.DefaultInstance) return this;
        // Called once up front so that all the writes below land in a private Msg.
        PrepareBuilder();
        if (other.HasMsgId) {
          // MsgId and Cmd go through their setters, whose own PrepareBuilder call is now a no-op
          // because result is already private.
          MsgId = other.MsgId;
        }
        if (other.HasCmd) {
          Cmd = other.Cmd;
        }
        if (other.HasDesktopConnect) {
          // Sub-message fields merge rather than replace; MergeDesktopConnect shows how an
          // existing empty or default value is handled.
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
          // FileDownload merges like the others even though IsInitialized never inspects it.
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
        // Unknown fields from other are combined with this builder's own, so both sets survive.
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }

      /// <summary>
      /// Parsing without extensions uses the empty registry.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tag after tag until the stream reports no more, sending each known tag to its field
      /// and keeping everything else as unknown fields. A repeated singular field follows the usual
      /// protocol-buffer rule: a later scalar overwrites, and a later sub-message is merged into
      /// the earlier one.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        // Created lazily from the current UnknownFields, so fields already kept are retained, and
        // nothing is allocated when the input has no unknown data.
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag paired with a field name comes from an input that identifies fields by
          // name. The name is looked up in the sorted table and replaced by its binary tag, so the
          // switch below serves both kinds of input.
          if(tag == 0 && field_name != null) {
            // BinarySearch returns a non-negative index only on an exact ordinal match. A name
            // that differs in case, such as "MsgId" for "msgId", is not found and takes the
            // unknown-field branch.
            int field_ordinal = global::System.Array.BinarySearch(_msgFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _msgFieldTags[field_ordinal];
            else {
              // An unrecognised name is preserved as an unknown field, and the loop moves on
              // without entering the switch.
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // A zero tag without a name is never valid and aborts parsing with InvalidTag.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message early, as when Msg is read as a group inside
              // another message. Unknown fields gathered so far are saved before returning.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              // Any other unmatched tag is kept as an unknown field. This includes tags for field
              // number 20 and known numbers arriving with an unexpected wire type, for example 24,
              // which is field 3 as a varint.
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            // Tag 8: field 1 as a varint. The success result of the read becomes hasMsgId, so the
            // flag records whether a value was actually read.
            case 8: {
              result.hasMsgId = input.ReadUInt32(ref result.msgId_);
              break;
            }
            // Tag 16: field 2 as a varint enum.
            case 16: {
              object unknown;
              // ReadEnum succeeds only when the number matches a CmdType member, and then hasCmd
              // is set. Otherwise the raw integer arrives in unknown, and Cmd and hasCmd keep
              // their previous values.
              if(input.ReadEnum(ref result.cmd_, out unknown)) {
                result.hasCmd = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                // The unboxed int is converted to ulong with sign extension, so a negative number
                // keeps its 64-bit two's-complement pattern. For example, -1 is stored as
                // 0xFFFFFFFFFFFFFFFF under field 2.
                unknownFields.MergeVarintField(2, (ulong)(int)unknown);
              }
              break;
            }
            // Tag 26: field 3. A fresh sub-builder is seeded with the current DesktopConnect when
            // one is present, the body is read into it, and the partial result is stored through
            // the property setter. The seeding is what makes a second occurrence of the field
            // merge with the first instead of replacing it.
            case 26: {
              global::Cfg_Api.DesktopConnect.Builder subBuilder = global::Cfg_Api.DesktopConnect.CreateBuilder();
              if (result.hasDesktopConnect) {
                subBuilder.MergeFrom(DesktopConnect);
              }
              // ReadMessage reads the length prefix, parses that many bytes into subBuilder and
              // passes the extension registry along.
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial accepts a sub-message that is not fully initialized; readiness is
              // left for IsInitialized to report.
              DesktopConnect = subBuilder.BuildPartial();
              break;
            }
            // Tag 34 = field 4 (LayerAdd), with the same seed, read and store steps as field 3.
            case 34: {
              global::Cfg_Api.LayerAdd.Builder subBuilder = global::Cfg_Api.LayerAdd.CreateBuilder();
              if (result.hasLayerAdd) {
                subBuilder.MergeFrom(LayerAdd);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              LayerAdd = subBuilder.BuildPartial();
              break;
            }
            // Tag 42 = field 5 (LayerDelete).
            case 42: {
              global::Cfg_Api.LayerDelete.Builder subBuilder = global::Cfg_Api.LayerDelete.CreateBuilder();
              if (result.hasLayerDelete) {
                subBuilder.MergeFrom(LayerDelete);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              LayerDelete = subBuilder.BuildPartial();
              break;
            }
            // Tag 50 = field 6 (LayerModify).
            case 50: {
              global::Cfg_Api.LayerModify.Builder subBuilder = global::Cfg_Api.LayerModify.CreateBuilder();
              if (result.hasLayerModify) {
                subBuilder.MergeFrom(LayerModify);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              LayerModify = subBuilder.BuildPartial();
              break;
            }
            // Tag 58 = field 7 (GraphicSet).
            case 58: {
              global::Cfg_Api.GraphicSet.Builder subBuilder = global::Cfg_Api.GraphicSet.CreateBuilder();
              if (result.hasGraphicSet) {
                subBuilder.MergeFrom(GraphicSet);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GraphicSet = subBuilder.BuildPartial();
              break;
            }
            // Tag 66 = field 8 (GraphicClear).
            case 66: {
              global::Cfg_Api.GraphicClear.Builder subBuilder = global::Cfg_Api.GraphicClear.CreateBuilder();
              if (result.hasGraphicClear) {
                subBuilder.MergeFrom(GraphicClear);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GraphicClear = subBuilder.BuildPartial();
              break;
            }
            // Tag 74 = field 9 (GraphicClearSet).
            case 74: {
              global::Cfg_Api.GraphicClearSet.Builder subBuilder = global::Cfg_Api.GraphicClearSet.CreateBuilder();
              if (result.hasGraphicClearSet) {
                subBuilder.MergeFrom(GraphicClearSet);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GraphicClearSet = subBuilder.BuildPartial();
              break;
            }
            // Tag 82 = field 10 (VideoAdd).
            case 82: {
              global::Cfg_Api.VideoAdd.Builder subBuilder = global::Cfg_Api.VideoAdd.CreateBuilder();
              if (result.hasVideoAdd) {
                subBuilder.MergeFrom(VideoAdd);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoAdd = subBuilder.BuildPartial();
              break;
            }
            // Tag 90 = field 11 (VideoDelete).
            case 90: {
              global::Cfg_Api.VideoDelete.Builder subBuilder = global::Cfg_Api.VideoDelete.CreateBuilder();
              if (result.hasVideoDelete) {
                subBuilder.MergeFrom(VideoDelete);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoDelete = subBuilder.BuildPartial();
              break;
            }
            // Tag 98 = field 12 (VideoModify).
            case 98: {
              global::Cfg_Api.VideoModify.Builder subBuilder = global::Cfg_Api.VideoModify.CreateBuilder();
              if (result.hasVideoModify) {
                subBuilder.MergeFrom(VideoModify);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoModify = subBuilder.BuildPartial();
              break;
            }
            // Tag 106 = field 13 (VideoPause).
            case 106: {
              global::Cfg_Api.VideoPause.Builder subBuilder = global::Cfg_Api.VideoPause.CreateBuilder();
              if (result.hasVideoPause) {
                subBuilder.MergeFrom(VideoPause);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoPause = subBuilder.BuildPartial();
              break;
            }
            // Tag 114 = field 14 (VideoPlay).
            case 114: {
              global::Cfg_Api.VideoPlay.Builder subBuilder = global::Cfg_Api.VideoPlay.CreateBuilder();
              if (result.hasVideoPlay) {
                subBuilder.MergeFrom(VideoPlay);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoPlay = subBuilder.BuildPartial();
              break;
            }
            // Tag 122 = field 15 (GetVideoInfo), the last tag that arrives as a single byte.
            case 122: {
              global::Cfg_Api.GetVideoInfo.Builder subBuilder = global::Cfg_Api.GetVideoInfo.CreateBuilder();
              if (result.hasGetVideoInfo) {
                subBuilder.MergeFrom(GetVideoInfo);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetVideoInfo = subBuilder.BuildPartial();
              break;
            }
            // Tag 130 = field 16 (LayerRaise), the first case whose tag took two bytes on the
            // wire.
            case 130: {
              global::Cfg_Api.LayerRaise.Builder subBuilder = global::Cfg_Api.LayerRaise.CreateBuilder();
              if (result.hasLayerRaise) {
                subBuilder.MergeFrom(LayerRaise);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              LayerRaise = subBuilder.BuildPartial();
              break;
            }
            // Tag 138 = field 17 (NTPServerSet).
            case 138: {
              global::Cfg_Api.NTPServerSet.Builder subBuilder = global::Cfg_Api.NTPServerSet.CreateBuilder();
              if (result.hasNTPServerSet) {
                subBuilder.MergeFrom(NTPServerSet);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              NTPServerSet = subBuilder.BuildPartial();
              break;
            }
            // Tag 146 = field 18 (GroupModification).
            case 146: {
              global::Cfg_Api.GroupModification.Builder subBuilder = global::Cfg_Api.GroupModification.CreateBuilder();
              if (result.hasGroupModification) {
                subBuilder.MergeFrom(GroupModification);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GroupModification = subBuilder.BuildPartial();
              break;
            }
            // Tag 154 = field 19 (GroupPlay).
            case 154: {
              global::Cfg_Api.GroupPlay.Builder subBuilder = global::Cfg_Api.GroupPlay.CreateBuilder();
              if (result.hasGroupPlay) {
                subBuilder.MergeFrom(GroupPlay);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GroupPlay = subBuilder.BuildPartial();
              break;
            }
            // Tag 170 = field 21 (FileDownload). Tags 160 and 162, field 20 as a varint or
            // length-delimited, have no case and go to the default branch.
            case 170: {
              global::Cfg_Api.FileDownload.Builder subBuilder = global::Cfg_Api.FileDownload.CreateBuilder();
              if (result.hasFileDownload) {
                subBuilder.MergeFrom(FileDownload);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              FileDownload = subBuilder.BuildPartial();
              break;
            }
            // Tag 178 = field 22 (FileInstall).
            case 178: {
              global::Cfg_Api.FileInstall.Builder subBuilder = global::Cfg_Api.FileInstall.CreateBuilder();
              if (result.hasFileInstall) {
                subBuilder.MergeFrom(FileInstall);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              FileInstall = subBuilder.BuildPartial();
              break;
            }
            // Tag 186 = field 23 (VideoSnapshot).
            case 186: {
              global::Cfg_Api.VideoSnapshot.Builder subBuilder = global::Cfg_Api.VideoSnapshot.CreateBuilder();
              if (result.hasVideoSnapshot) {
                subBuilder.MergeFrom(VideoSnapshot);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoSnapshot = subBuilder.BuildPartial();
              break;
            }
            // Tag 194 = field 24 (VideoStepForward).
            case 194: {
              global::Cfg_Api.VideoStepForward.Builder subBuilder = global::Cfg_Api.VideoStepForward.CreateBuilder();
              if (result.hasVideoStepForward) {
                subBuilder.MergeFrom(VideoStepForward);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoStepForward = subBuilder.BuildPartial();
              break;
            }
            // Tag 202 = field 25 (VideoStepBackward).
            case 202: {
              global::Cfg_Api.VideoStepBackward.Builder subBuilder = global::Cfg_Api.VideoStepBackward.CreateBuilder();
              if (result.hasVideoStepBackward) {
                subBuilder.MergeFrom(VideoStepBackward);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoStepBackward = subBuilder.BuildPartial();
              break;
            }
            // Tag 210 = field 26 (GroupStepForward).
            case 210: {
              global::Cfg_Api.GroupStepForward.Builder subBuilder = global::Cfg_Api.GroupStepForward.CreateBuilder();
              if (result.hasGroupStepForward) {
                subBuilder.MergeFrom(GroupStepForward);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GroupStepForward = subBuilder.BuildPartial();
              break;
            }
            // Tag 218 = field 27 (GroupStepBackward).
            case 218: {
              global::Cfg_Api.GroupStepBackward.Builder subBuilder = global::Cfg_Api.GroupStepBackward.CreateBuilder();
              if (result.hasGroupStepBackward) {
                subBuilder.MergeFrom(GroupStepBackward);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GroupStepBackward = subBuilder.BuildPartial();
              break;
            }
            // Tag 226 = field 28 (GroupModificationMulti).
            case 226: {
              global::Cfg_Api.GroupModificationMulti.Builder subBuilder = global::Cfg_Api.GroupModificationMulti.CreateBuilder();
              if (result.hasGroupModificationMulti) {
                subBuilder.MergeFrom(GroupModificationMulti);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GroupModificationMulti = subBuilder.BuildPartial();
              break;
            }
            // Tag 234 = field 29 (VideoOverlay).
            case 234: {
              global::Cfg_Api.VideoOverlay.Builder subBuilder = global::Cfg_Api.VideoOverlay.CreateBuilder();
              if (result.hasVideoOverlay) {
                subBuilder.MergeFrom(VideoOverlay);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoOverlay = subBuilder.BuildPartial();
              break;
            }
            // Tag 242 = field 30 (GetVideoStats).
            case 242: {
              global::Cfg_Api.GetVideoStats.Builder subBuilder = global::Cfg_Api.GetVideoStats.CreateBuilder();
              if (result.hasGetVideoStats) {
                subBuilder.MergeFrom(GetVideoStats);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetVideoStats = subBuilder.BuildPartial();
              break;
            }
            // Tag 250 = field 31, built with a SyslogMark builder and stored through the
            // Syslogmark property.
            case 250: {
              global::Cfg_Api.SyslogMark.Builder subBuilder = global::Cfg_Api.SyslogMark.CreateBuilder();
              if (result.hasSyslogmark) {
                subBuilder.MergeFrom(Syslogmark);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Syslogmark = subBuilder.BuildPartial();
              break;
            }
            // Tag 258 = field 32 (TimeZoneSet).
            case 258: {
              global::Cfg_Api.TimeZoneSet.Builder subBuilder = global::Cfg_Api.TimeZoneSet.CreateBuilder();
              if (result.hasTimeZoneSet) {
                subBuilder.MergeFrom(TimeZoneSet);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              TimeZoneSet = subBuilder.BuildPartial();
              break;
            }
            // Tag 266 = field 33 (VideoSetMaxToPrimary).
            case 266: {
              global::Cfg_Api.VideoSetMaxToPrimary.Builder subBuilder = global::Cfg_Api.VideoSetMaxToPrimary.CreateBuilder();
              if (result.hasVideoSetMaxToPrimary) {
                subBuilder.MergeFrom(VideoSetMaxToPrimary);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoSetMaxToPrimary = subBuilder.BuildPartial();
              break;
            }
            // Tag 274 = field 34 (VideoSetMaxToSecondary).
            case 274: {
              global::Cfg_Api.VideoSetMaxToSecondary.Builder subBuilder = global::Cfg_Api.VideoSetMaxToSecondary.CreateBuilder();
              if (result.hasVideoSetMaxToSecondary) {
                subBuilder.MergeFrom(VideoSetMaxToSecondary);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoSetMaxToSecondary = subBuilder.BuildPartial();
              break;
            }
            // Tag 282 = field 35 (VideoSetMaxToIFrame).
            case 282: {
              global::Cfg_Api.VideoSetMaxToIFrame.Builder subBuilder = global::Cfg_Api.VideoSetMaxToIFrame.CreateBuilder();
              if (result.hasVideoSetMaxToIFrame) {
                subBuilder.MergeFrom(VideoSetMaxToIFrame);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoSetMaxToIFrame = subBuilder.BuildPartial();
              break;
            }
            // Tag 290 = field 36 (VideoElementControl).
            case 290: {
              global::Cfg_Api.VideoElementControl.Builder subBuilder = global::Cfg_Api.VideoElementControl.CreateBuilder();
              if (result.hasVideoElementControl) {
                subBuilder.MergeFrom(VideoElementControl);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoElementControl = subBuilder.BuildPartial();
              break;
            }
            // Tag 298 = field 37 (VideoRotate).
            case 298: {
              global::Cfg_Api.VideoRotate.Builder subBuilder = global::Cfg_Api.VideoRotate.CreateBuilder();
              if (result.hasVideoRotate) {
                subBuilder.MergeFrom(VideoRotate);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoRotate = subBuilder.BuildPartial();
              break;
            }
            // Tag 306 = field 38 (VideoQueueFrames).
            case 306: {
              global::Cfg_Api.VideoQueueFrames.Builder subBuilder = global::Cfg_Api.VideoQueueFrames.CreateBuilder();
              if (result.hasVideoQueueFrames) {
                subBuilder.MergeFrom(VideoQueueFrames);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoQueueFrames = subBuilder.BuildPartial();
              break;
            }
            // Tag 314 = field 39 (AudioAdd).
            case 314: {
              global::Cfg_Api.AudioAdd.Builder subBuilder = global::Cfg_Api.AudioAdd.CreateBuilder();
              if (result.hasAudioAdd) {
                subBuilder.MergeFrom(AudioAdd);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AudioAdd = subBuilder.BuildPartial();
              break;
            }
            // Tag 322 = field 40 (AudioDelete).
            case 322: {
              global::Cfg_Api.AudioDelete.Builder subBuilder = global::Cfg_Api.AudioDelete.CreateBuilder();
              if (result.hasAudioDelete) {
                subBuilder.MergeFrom(AudioDelete);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AudioDelete = subBuilder.BuildPartial();
              break;
            }
            // Tag 330 = field 41 (AudioPause).
            case 330: {
              global::Cfg_Api.AudioPause.Builder subBuilder = global::Cfg_Api.AudioPause.CreateBuilder();
              if (result.hasAudioPause) {
                subBuilder.MergeFrom(AudioPause);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AudioPause = subBuilder.BuildPartial();
              break;
            }
            // Tag 338 = field 42 (AudioPlay).
            case 338: {
              global::Cfg_Api.AudioPlay.Builder subBuilder = global::Cfg_Api.AudioPlay.CreateBuilder();
              if (result.hasAudioPlay) {
                subBuilder.MergeFrom(AudioPlay);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AudioPlay = subBuilder.BuildPartial();
              break;
            }
            // Tag 346 = field 43 (GetAudioInfo).
            case 346: {
              global::Cfg_Api.GetAudioInfo.Builder subBuilder = global::Cfg_Api.GetAudioInfo.CreateBuilder();
              if (result.hasGetAudioInfo) {
                subBuilder.MergeFrom(GetAudioInfo);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetAudioInfo = subBuilder.BuildPartial();
              break;
            }
            // Tag 354 = field 44 (GetVideoCellInfo).
            case 354: {
              global::Cfg_Api.GetVideoCellInfo.Builder subBuilder = global::Cfg_Api.GetVideoCellInfo.CreateBuilder();
              if (result.hasGetVideoCellInfo) {
                subBuilder.MergeFrom(GetVideoCellInfo);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetVideoCellInfo = subBuilder.BuildPartial();
              break;
            }
            // Tag 362 = field 45 (AuthenticationUpdate).
            case 362: {
              global::Cfg_Api.AuthenticationUpdate.Builder subBuilder = global::Cfg_Api.AuthenticationUpdate.CreateBuilder();
              if (result.hasAuthenticationUpdate) {
                subBuilder.MergeFrom(AuthenticationUpdate);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AuthenticationUpdate = subBuilder.BuildPartial();
              break;
            }
            // Tag 370 = field 46 (SpinnerConfigure).
            case 370: {
              global::Cfg_Api.SpinnerConfigure.Builder subBuilder = global::Cfg_Api.SpinnerConfigure.CreateBuilder();
              if (result.hasSpinnerConfigure) {
                subBuilder.MergeFrom(SpinnerConfigure);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              SpinnerConfigure = subBuilder.BuildPartial();
              break;
            }
            // Tag 378 = field 47 (SpinnerShow), the last known case; any larger tag ends up in the
            // default branch.
            case 378: {
              global::Cfg_Api.SpinnerShow.Builder subBuilder = global::Cfg_Api.SpinnerShow.CreateBuilder();
              if (result.hasSpinnerShow) {
                subBuilder.MergeFrom(SpinnerShow);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              SpinnerShow = subBuilder.BuildPartial();
              break;
            }
          }
        }
        
        // Reached when ReadTag reports end of input. Unknown fields are committed only if some
        // were collected, otherwise UnknownFields is left untouched.
        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }
      
      
      /// <summary>
      /// Builder-side view of field 1; reading goes straight to result and never copies.
      /// </summary>
      public bool HasMsgId {
        get { return result.hasMsgId; }
      }
      [global::System.CLSCompliant(false)]
      public uint MsgId {
        get { return result.MsgId; }
        // Assigning through the property is the same as calling SetMsgId, including the
        // copy-on-write step.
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
      /// Resets both the flag and the value. The next WriteTo omits field 1, and IsInitialized
      /// stays false until a new id is set.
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
        // Assigning through the property calls SetCmd, so it marks field 2 present as well.
        set { SetCmd(value); }
      }
      /// <summary>
      /// Stores the given CmdType value and marks field 2 present. The parser path is the one that
      /// diverts numbers with no matching member to unknown fields.
      /// </summary>
      public Builder SetCmd(global::Cfg_Api.CmdType value) {
        PrepareBuilder();
        result.hasCmd = true;
        result.cmd_ = value;
        return this;
      }
      /// <summary>
      /// ClearCmd writes CmdType.LOCK into the value and drops hasCmd. Because an explicitly set
      /// LOCK reads the same through Cmd, HasCmd is the only way to tell the two apart.
      /// </summary>
      public Builder ClearCmd() {
        PrepareBuilder();
        result.hasCmd = false;
        result.cmd_ = global::Cfg_Api.CmdType.LOCK;
        return this;
      }
      
      /// <summary>
      /// Builder members for sub-message field 3. Each of the 44 sub-message fields has the same
      /// group (Has, a property, Set from a message, Set from a builder, Merge and Clear), and the
      /// notes in this block apply to all of them.
      /// </summary>
      public bool HasDesktopConnect {
        get { return result.hasDesktopConnect; }
      }
      public global::Cfg_Api.DesktopConnect DesktopConnect {
        get { return result.DesktopConnect; }
        // The property setter goes through SetDesktopConnect, so assigning null throws instead of
        // clearing the field; ClearDesktopConnect is the way to unset it.
        set { SetDesktopConnect(value); }
      }
      public Builder SetDesktopConnect(global::Cfg_Api.DesktopConnect value) {
        // Null is rejected before PrepareBuilder runs, so a failed call leaves the builder
        // unchanged and uncopied.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasDesktopConnect = true;
        // The given message is stored by reference as passed.
        result.desktopConnect_ = value;
        return this;
      }
      /// <summary>
      /// Finishes the sub-builder with Build, whereas the parse loop uses BuildPartial, so any
      /// checks Build applies happen only on this path.
      /// </summary>
      public Builder SetDesktopConnect(global::Cfg_Api.DesktopConnect.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasDesktopConnect = true;
        result.desktopConnect_ = builderForValue.Build();
        return this;
      }
      public Builder MergeDesktopConnect(global::Cfg_Api.DesktopConnect value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        // A real merge happens only when a non-default value is already present; otherwise the
        // incoming value replaces the reference. Example: with nothing set, MergeDesktopConnect(x)
        // stores x itself. With an existing y, a new message built from y merged with x is stored,
        // and y is left unchanged.
        if (result.hasDesktopConnect &&
            result.desktopConnect_ != global::Cfg_Api.DesktopConnect.DefaultInstance) {
            result.desktopConnect_ = global::Cfg_Api.DesktopConnect.CreateBuilder(result.desktopConnect_).MergeFrom(value).BuildPartial();
        } else {
          result.desktopConnect_ = value;
        }
        // The field counts as present after any merge, even when the merged value was an empty
        // default instance.
        result.hasDesktopConnect = true;
        return this;
      }
      /// <summary>
      /// Setting the reference to null makes the getter fall back to DefaultInstance. Clearing the
      /// flag drops the field from WriteTo, SerializedSize and IsInitialized.
      /// </summary>
      public Builder ClearDesktopConnect() {
        PrepareBuilder();
        result.hasDesktopConnect = false;
        result.desktopConnect_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for LayerAdd (field 4). MergeFrom(Msg) routes a present LayerAdd to
      /// MergeLayerAdd, and the tag-34 parse case stores through the LayerAdd property.
      /// </summary>
      public bool HasLayerAdd {
        get { return result.hasLayerAdd; }
      }
      public global::Cfg_Api.LayerAdd LayerAdd {
        get { return result.LayerAdd; }
        set { SetLayerAdd(value); }
      }
      public Builder SetLayerAdd(global::Cfg_Api.LayerAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLayerAdd = true;
        result.layerAdd_ = value;
        return this;
      }
      public Builder SetLayerAdd(global::Cfg_Api.LayerAdd.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasLayerAdd = true;
        result.layerAdd_ = builderForValue.Build();
        return this;
      }
      public Builder MergeLayerAdd(global::Cfg_Api.LayerAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasLayerAdd &&
            result.layerAdd_ != global::Cfg_Api.LayerAdd.DefaultInstance) {
            result.layerAdd_ = global::Cfg_Api.LayerAdd.CreateBuilder(result.layerAdd_).MergeFrom(value).BuildPartial();
        } else {
          result.layerAdd_ = value;
        }
        result.hasLayerAdd = true;
        return this;
      }
      public Builder ClearLayerAdd() {
        PrepareBuilder();
        result.hasLayerAdd = false;
        result.layerAdd_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for LayerDelete (field 5), which the tag-42 parse case stores through the
      /// property setter.
      /// </summary>
      public bool HasLayerDelete {
        get { return result.hasLayerDelete; }
      }
      public global::Cfg_Api.LayerDelete LayerDelete {
        get { return result.LayerDelete; }
        set { SetLayerDelete(value); }
      }
      public Builder SetLayerDelete(global::Cfg_Api.LayerDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLayerDelete = true;
        result.layerDelete_ = value;
        return this;
      }
      public Builder SetLayerDelete(global::Cfg_Api.LayerDelete.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasLayerDelete = true;
        result.layerDelete_ = builderForValue.Build();
        return this;
      }
      public Builder MergeLayerDelete(global::Cfg_Api.LayerDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasLayerDelete &&
            result.layerDelete_ != global::Cfg_Api.LayerDelete.DefaultInstance) {
            result.layerDelete_ = global::Cfg_Api.LayerDelete.CreateBuilder(result.layerDelete_).MergeFrom(value).BuildPartial();
        } else {
          result.layerDelete_ = value;
        }
        result.hasLayerDelete = true;
        return this;
      }
      public Builder ClearLayerDelete() {
        PrepareBuilder();
        result.hasLayerDelete = false;
        result.layerDelete_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for LayerModify (field 6). A set LayerModify counts toward IsInitialized,
      /// so assigning one that is not ready makes the whole Msg report not initialized.
      /// </summary>
      public bool HasLayerModify {
        get { return result.hasLayerModify; }
      }
      public global::Cfg_Api.LayerModify LayerModify {
        get { return result.LayerModify; }
        set { SetLayerModify(value); }
      }
      public Builder SetLayerModify(global::Cfg_Api.LayerModify value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLayerModify = true;
        result.layerModify_ = value;
        return this;
      }
      public Builder SetLayerModify(global::Cfg_Api.LayerModify.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasLayerModify = true;
        result.layerModify_ = builderForValue.Build();
        return this;
      }
      public Builder MergeLayerModify(global::Cfg_Api.LayerModify value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasLayerModify &&
            result.layerModify_ != global::Cfg_Api.LayerModify.DefaultInstance) {
            result.layerModify_ = global::Cfg_Api.LayerModify.CreateBuilder(result.layerModify_).MergeFrom(value).BuildPartial();
        } else {
          result.layerModify_ = value;
        }
        result.hasLayerModify = true;
        return this;
      }
      public Builder ClearLayerModify() {
        PrepareBuilder();
        result.hasLayerModify = false;
        result.layerModify_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GraphicSet (field 7), reached by the tag-58 parse case.
      /// </summary>
      public bool HasGraphicSet {
        get { return result.hasGraphicSet; }
      }
      public global::Cfg_Api.GraphicSet GraphicSet {
        get { return result.GraphicSet; }
        set { SetGraphicSet(value); }
      }
      public Builder SetGraphicSet(global::Cfg_Api.GraphicSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGraphicSet = true;
        result.graphicSet_ = value;
        return this;
      }
      public Builder SetGraphicSet(global::Cfg_Api.GraphicSet.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGraphicSet = true;
        result.graphicSet_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGraphicSet(global::Cfg_Api.GraphicSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGraphicSet &&
            result.graphicSet_ != global::Cfg_Api.GraphicSet.DefaultInstance) {
            result.graphicSet_ = global::Cfg_Api.GraphicSet.CreateBuilder(result.graphicSet_).MergeFrom(value).BuildPartial();
        } else {
          result.graphicSet_ = value;
        }
        result.hasGraphicSet = true;
        return this;
      }
      public Builder ClearGraphicSet() {
        PrepareBuilder();
        result.hasGraphicSet = false;
        result.graphicSet_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GraphicClear (field 8), reached by the tag-66 parse case.
      /// </summary>
      public bool HasGraphicClear {
        get { return result.hasGraphicClear; }
      }
      public global::Cfg_Api.GraphicClear GraphicClear {
        get { return result.GraphicClear; }
        set { SetGraphicClear(value); }
      }
      public Builder SetGraphicClear(global::Cfg_Api.GraphicClear value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGraphicClear = true;
        result.graphicClear_ = value;
        return this;
      }
      public Builder SetGraphicClear(global::Cfg_Api.GraphicClear.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGraphicClear = true;
        result.graphicClear_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGraphicClear(global::Cfg_Api.GraphicClear value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGraphicClear &&
            result.graphicClear_ != global::Cfg_Api.GraphicClear.DefaultInstance) {
            result.graphicClear_ = global::Cfg_Api.GraphicClear.CreateBuilder(result.graphicClear_).MergeFrom(value).BuildPartial();
        } else {
          result.graphicClear_ = value;
        }
        result.hasGraphicClear = true;
        return this;
      }
      public Builder ClearGraphicClear() {
        PrepareBuilder();
        result.hasGraphicClear = false;
        result.graphicClear_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GraphicClearSet (field 9), reached by the tag-74 parse case.
      /// </summary>
      public bool HasGraphicClearSet {
        get { return result.hasGraphicClearSet; }
      }
      public global::Cfg_Api.GraphicClearSet GraphicClearSet {
        get { return result.GraphicClearSet; }
        set { SetGraphicClearSet(value); }
      }
      public Builder SetGraphicClearSet(global::Cfg_Api.GraphicClearSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGraphicClearSet = true;
        result.graphicClearSet_ = value;
        return this;
      }
      public Builder SetGraphicClearSet(global::Cfg_Api.GraphicClearSet.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGraphicClearSet = true;
        result.graphicClearSet_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGraphicClearSet(global::Cfg_Api.GraphicClearSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGraphicClearSet &&
            result.graphicClearSet_ != global::Cfg_Api.GraphicClearSet.DefaultInstance) {
            result.graphicClearSet_ = global::Cfg_Api.GraphicClearSet.CreateBuilder(result.graphicClearSet_).MergeFrom(value).BuildPartial();
        } else {
          result.graphicClearSet_ = value;
        }
        result.hasGraphicClearSet = true;
        return this;
      }
      public Builder ClearGraphicClearSet() {
        PrepareBuilder();
        result.hasGraphicClearSet = false;
        result.graphicClearSet_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoAdd (field 10). Clearing it resets the getter to
      /// VideoAdd.DefaultInstance and removes the 82-tag entry from the output.
      /// </summary>
      public bool HasVideoAdd {
        get { return result.hasVideoAdd; }
      }
      public global::Cfg_Api.VideoAdd VideoAdd {
        get { return result.VideoAdd; }
        set { SetVideoAdd(value); }
      }
      public Builder SetVideoAdd(global::Cfg_Api.VideoAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoAdd = true;
        result.videoAdd_ = value;
        return this;
      }
      public Builder SetVideoAdd(global::Cfg_Api.VideoAdd.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoAdd = true;
        result.videoAdd_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoAdd(global::Cfg_Api.VideoAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoAdd &&
            result.videoAdd_ != global::Cfg_Api.VideoAdd.DefaultInstance) {
            result.videoAdd_ = global::Cfg_Api.VideoAdd.CreateBuilder(result.videoAdd_).MergeFrom(value).BuildPartial();
        } else {
          result.videoAdd_ = value;
        }
        result.hasVideoAdd = true;
        return this;
      }
      public Builder ClearVideoAdd() {
        PrepareBuilder();
        result.hasVideoAdd = false;
        result.videoAdd_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoDelete (field 11), reached by the tag-90 parse case.
      /// </summary>
      public bool HasVideoDelete {
        get { return result.hasVideoDelete; }
      }
      public global::Cfg_Api.VideoDelete VideoDelete {
        get { return result.VideoDelete; }
        set { SetVideoDelete(value); }
      }
      public Builder SetVideoDelete(global::Cfg_Api.VideoDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoDelete = true;
        result.videoDelete_ = value;
        return this;
      }
      public Builder SetVideoDelete(global::Cfg_Api.VideoDelete.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoDelete = true;
        result.videoDelete_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoDelete(global::Cfg_Api.VideoDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoDelete &&
            result.videoDelete_ != global::Cfg_Api.VideoDelete.DefaultInstance) {
            result.videoDelete_ = global::Cfg_Api.VideoDelete.CreateBuilder(result.videoDelete_).MergeFrom(value).BuildPartial();
        } else {
          result.videoDelete_ = value;
        }
        result.hasVideoDelete = true;
        return this;
      }
      public Builder ClearVideoDelete() {
        PrepareBuilder();
        result.hasVideoDelete = false;
        result.videoDelete_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoModify (field 12), reached by the tag-98 parse case.
      /// </summary>
      public bool HasVideoModify {
        get { return result.hasVideoModify; }
      }
      public global::Cfg_Api.VideoModify VideoModify {
        get { return result.VideoModify; }
        set { SetVideoModify(value); }
      }
      public Builder SetVideoModify(global::Cfg_Api.VideoModify value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoModify = true;
        result.videoModify_ = value;
        return this;
      }
      public Builder SetVideoModify(global::Cfg_Api.VideoModify.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoModify = true;
        result.videoModify_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoModify(global::Cfg_Api.VideoModify value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoModify &&
            result.videoModify_ != global::Cfg_Api.VideoModify.DefaultInstance) {
            result.videoModify_ = global::Cfg_Api.VideoModify.CreateBuilder(result.videoModify_).MergeFrom(value).BuildPartial();
        } else {
          result.videoModify_ = value;
        }
        result.hasVideoModify = true;
        return this;
      }
      public Builder ClearVideoModify() {
        PrepareBuilder();
        result.hasVideoModify = false;
        result.videoModify_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoPause (field 13), reached by the tag-106 parse case.
      /// </summary>
      public bool HasVideoPause {
        get { return result.hasVideoPause; }
      }
      public global::Cfg_Api.VideoPause VideoPause {
        get { return result.VideoPause; }
        set { SetVideoPause(value); }
      }
      public Builder SetVideoPause(global::Cfg_Api.VideoPause value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoPause = true;
        result.videoPause_ = value;
        return this;
      }
      public Builder SetVideoPause(global::Cfg_Api.VideoPause.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoPause = true;
        result.videoPause_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoPause(global::Cfg_Api.VideoPause value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoPause &&
            result.videoPause_ != global::Cfg_Api.VideoPause.DefaultInstance) {
            result.videoPause_ = global::Cfg_Api.VideoPause.CreateBuilder(result.videoPause_).MergeFrom(value).BuildPartial();
        } else {
          result.videoPause_ = value;
        }
        result.hasVideoPause = true;
        return this;
      }
      public Builder ClearVideoPause() {
        PrepareBuilder();
        result.hasVideoPause = false;
        result.videoPause_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoPlay (field 14), reached by the tag-114 parse case.
      /// </summary>
      public bool HasVideoPlay {
        get { return result.hasVideoPlay; }
      }
      public global::Cfg_Api.VideoPlay VideoPlay {
        get { return result.VideoPlay; }
        set { SetVideoPlay(value); }
      }
      public Builder SetVideoPlay(global::Cfg_Api.VideoPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoPlay = true;
        result.videoPlay_ = value;
        return this;
      }
      public Builder SetVideoPlay(global::Cfg_Api.VideoPlay.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoPlay = true;
        result.videoPlay_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoPlay(global::Cfg_Api.VideoPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoPlay &&
            result.videoPlay_ != global::Cfg_Api.VideoPlay.DefaultInstance) {
            result.videoPlay_ = global::Cfg_Api.VideoPlay.CreateBuilder(result.videoPlay_).MergeFrom(value).BuildPartial();
        } else {
          result.videoPlay_ = value;
        }
        result.hasVideoPlay = true;
        return this;
      }
      public Builder ClearVideoPlay() {
        PrepareBuilder();
        result.hasVideoPlay = false;
        result.videoPlay_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GetVideoInfo (field 15), the last sub-message whose tag costs one byte
      /// when sized.
      /// </summary>
      public bool HasGetVideoInfo {
        get { return result.hasGetVideoInfo; }
      }
      public global::Cfg_Api.GetVideoInfo GetVideoInfo {
        get { return result.GetVideoInfo; }
        set { SetGetVideoInfo(value); }
      }
      public Builder SetGetVideoInfo(global::Cfg_Api.GetVideoInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetVideoInfo = true;
        result.getVideoInfo_ = value;
        return this;
      }
      public Builder SetGetVideoInfo(global::Cfg_Api.GetVideoInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetVideoInfo = true;
        result.getVideoInfo_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetVideoInfo(global::Cfg_Api.GetVideoInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetVideoInfo &&
            result.getVideoInfo_ != global::Cfg_Api.GetVideoInfo.DefaultInstance) {
            result.getVideoInfo_ = global::Cfg_Api.GetVideoInfo.CreateBuilder(result.getVideoInfo_).MergeFrom(value).BuildPartial();
        } else {
          result.getVideoInfo_ = value;
        }
        result.hasGetVideoInfo = true;
        return this;
      }
      public Builder ClearGetVideoInfo() {
        PrepareBuilder();
        result.hasGetVideoInfo = false;
        result.getVideoInfo_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for LayerRaise (field 16); from this field on, each set payload adds two
      /// tag bytes to SerializedSize.
      /// </summary>
      public bool HasLayerRaise {
        get { return result.hasLayerRaise; }
      }
      public global::Cfg_Api.LayerRaise LayerRaise {
        get { return result.LayerRaise; }
        set { SetLayerRaise(value); }
      }
      public Builder SetLayerRaise(global::Cfg_Api.LayerRaise value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLayerRaise = true;
        result.layerRaise_ = value;
        return this;
      }
      public Builder SetLayerRaise(global::Cfg_Api.LayerRaise.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasLayerRaise = true;
        result.layerRaise_ = builderForValue.Build();
        return this;
      }
      public Builder MergeLayerRaise(global::Cfg_Api.LayerRaise value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasLayerRaise &&
            result.layerRaise_ != global::Cfg_Api.LayerRaise.DefaultInstance) {
            result.layerRaise_ = global::Cfg_Api.LayerRaise.CreateBuilder(result.layerRaise_).MergeFrom(value).BuildPartial();
        } else {
          result.layerRaise_ = value;
        }
        result.hasLayerRaise = true;
        return this;
      }
      public Builder ClearLayerRaise() {
        PrepareBuilder();
        result.hasLayerRaise = false;
        result.layerRaise_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for NTPServerSet (field 17); the backing field on result is nTPServerSet_.
      /// </summary>
      public bool HasNTPServerSet {
        get { return result.hasNTPServerSet; }
      }
      public global::Cfg_Api.NTPServerSet NTPServerSet {
        get { return result.NTPServerSet; }
        set { SetNTPServerSet(value); }
      }
      public Builder SetNTPServerSet(global::Cfg_Api.NTPServerSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasNTPServerSet = true;
        result.nTPServerSet_ = value;
        return this;
      }
      public Builder SetNTPServerSet(global::Cfg_Api.NTPServerSet.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasNTPServerSet = true;
        result.nTPServerSet_ = builderForValue.Build();
        return this;
      }
      public Builder MergeNTPServerSet(global::Cfg_Api.NTPServerSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasNTPServerSet &&
            result.nTPServerSet_ != global::Cfg_Api.NTPServerSet.DefaultInstance) {
            result.nTPServerSet_ = global::Cfg_Api.NTPServerSet.CreateBuilder(result.nTPServerSet_).MergeFrom(value).BuildPartial();
        } else {
          result.nTPServerSet_ = value;
        }
        result.hasNTPServerSet = true;
        return this;
      }
      public Builder ClearNTPServerSet() {
        PrepareBuilder();
        result.hasNTPServerSet = false;
        result.nTPServerSet_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GroupModification (field 18), reached by the tag-146 parse case.
      /// </summary>
      public bool HasGroupModification {
        get { return result.hasGroupModification; }
      }
      public global::Cfg_Api.GroupModification GroupModification {
        get { return result.GroupModification; }
        set { SetGroupModification(value); }
      }
      public Builder SetGroupModification(global::Cfg_Api.GroupModification value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGroupModification = true;
        result.groupModification_ = value;
        return this;
      }
      public Builder SetGroupModification(global::Cfg_Api.GroupModification.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGroupModification = true;
        result.groupModification_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGroupModification(global::Cfg_Api.GroupModification value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGroupModification &&
            result.groupModification_ != global::Cfg_Api.GroupModification.DefaultInstance) {
            result.groupModification_ = global::Cfg_Api.GroupModification.CreateBuilder(result.groupModification_).MergeFrom(value).BuildPartial();
        } else {
          result.groupModification_ = value;
        }
        result.hasGroupModification = true;
        return this;
      }
      public Builder ClearGroupModification() {
        PrepareBuilder();
        result.hasGroupModification = false;
        result.groupModification_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GroupPlay (field 19), the last field before the unused number 20.
      /// </summary>
      public bool HasGroupPlay {
        get { return result.hasGroupPlay; }
      }
      public global::Cfg_Api.GroupPlay GroupPlay {
        get { return result.GroupPlay; }
        set { SetGroupPlay(value); }
      }
      public Builder SetGroupPlay(global::Cfg_Api.GroupPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGroupPlay = true;
        result.groupPlay_ = value;
        return this;
      }
      public Builder SetGroupPlay(global::Cfg_Api.GroupPlay.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGroupPlay = true;
        result.groupPlay_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGroupPlay(global::Cfg_Api.GroupPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGroupPlay &&
            result.groupPlay_ != global::Cfg_Api.GroupPlay.DefaultInstance) {
            result.groupPlay_ = global::Cfg_Api.GroupPlay.CreateBuilder(result.groupPlay_).MergeFrom(value).BuildPartial();
        } else {
          result.groupPlay_ = value;
        }
        result.hasGroupPlay = true;
        return this;
      }
      public Builder ClearGroupPlay() {
        PrepareBuilder();
        result.hasGroupPlay = false;
        result.groupPlay_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for FileDownload (field 21). Its readiness is not part of IsInitialized,
      /// so setting it never changes that result.
      /// </summary>
      public bool HasFileDownload {
        get { return result.hasFileDownload; }
      }
      public global::Cfg_Api.FileDownload FileDownload {
        get { return result.FileDownload; }
        set { SetFileDownload(value); }
      }
      public Builder SetFileDownload(global::Cfg_Api.FileDownload value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasFileDownload = true;
        result.fileDownload_ = value;
        return this;
      }
      public Builder SetFileDownload(global::Cfg_Api.FileDownload.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasFileDownload = true;
        result.fileDownload_ = builderForValue.Build();
        return this;
      }
      public Builder MergeFileDownload(global::Cfg_Api.FileDownload value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasFileDownload &&
            result.fileDownload_ != global::Cfg_Api.FileDownload.DefaultInstance) {
            result.fileDownload_ = global::Cfg_Api.FileDownload.CreateBuilder(result.fileDownload_).MergeFrom(value).BuildPartial();
        } else {
          result.fileDownload_ = value;
        }
        result.hasFileDownload = true;
        return this;
      }
      public Builder ClearFileDownload() {
        PrepareBuilder();
        result.hasFileDownload = false;
        result.fileDownload_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for FileInstall (field 22); like FileDownload, it is outside the
      /// IsInitialized checks.
      /// </summary>
      public bool HasFileInstall {
        get { return result.hasFileInstall; }
      }
      public global::Cfg_Api.FileInstall FileInstall {
        get { return result.FileInstall; }
        set { SetFileInstall(value); }
      }
      public Builder SetFileInstall(global::Cfg_Api.FileInstall value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasFileInstall = true;
        result.fileInstall_ = value;
        return this;
      }
      public Builder SetFileInstall(global::Cfg_Api.FileInstall.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasFileInstall = true;
        result.fileInstall_ = builderForValue.Build();
        return this;
      }
      public Builder MergeFileInstall(global::Cfg_Api.FileInstall value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasFileInstall &&
            result.fileInstall_ != global::Cfg_Api.FileInstall.DefaultInstance) {
            result.fileInstall_ = global::Cfg_Api.FileInstall.CreateBuilder(result.fileInstall_).MergeFrom(value).BuildPartial();
        } else {
          result.fileInstall_ = value;
        }
        result.hasFileInstall = true;
        return this;
      }
      public Builder ClearFileInstall() {
        PrepareBuilder();
        result.hasFileInstall = false;
        result.fileInstall_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoSnapshot (field 23), reached by the tag-186 parse case.
      /// </summary>
      public bool HasVideoSnapshot {
        get { return result.hasVideoSnapshot; }
      }
      public global::Cfg_Api.VideoSnapshot VideoSnapshot {
        get { return result.VideoSnapshot; }
        set { SetVideoSnapshot(value); }
      }
      public Builder SetVideoSnapshot(global::Cfg_Api.VideoSnapshot value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoSnapshot = true;
        result.videoSnapshot_ = value;
        return this;
      }
      public Builder SetVideoSnapshot(global::Cfg_Api.VideoSnapshot.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoSnapshot = true;
        result.videoSnapshot_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoSnapshot(global::Cfg_Api.VideoSnapshot value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoSnapshot &&
            result.videoSnapshot_ != global::Cfg_Api.VideoSnapshot.DefaultInstance) {
            result.videoSnapshot_ = global::Cfg_Api.VideoSnapshot.CreateBuilder(result.videoSnapshot_).MergeFrom(value).BuildPartial();
        } else {
          result.videoSnapshot_ = value;
        }
        result.hasVideoSnapshot = true;
        return this;
      }
      public Builder ClearVideoSnapshot() {
        PrepareBuilder();
        result.hasVideoSnapshot = false;
        result.videoSnapshot_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoStepForward (field 24), reached by the tag-194 parse case.
      /// </summary>
      public bool HasVideoStepForward {
        get { return result.hasVideoStepForward; }
      }
      public global::Cfg_Api.VideoStepForward VideoStepForward {
        get { return result.VideoStepForward; }
        set { SetVideoStepForward(value); }
      }
      public Builder SetVideoStepForward(global::Cfg_Api.VideoStepForward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoStepForward = true;
        result.videoStepForward_ = value;
        return this;
      }
      public Builder SetVideoStepForward(global::Cfg_Api.VideoStepForward.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoStepForward = true;
        result.videoStepForward_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoStepForward(global::Cfg_Api.VideoStepForward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoStepForward &&
            result.videoStepForward_ != global::Cfg_Api.VideoStepForward.DefaultInstance) {
            result.videoStepForward_ = global::Cfg_Api.VideoStepForward.CreateBuilder(result.videoStepForward_).MergeFrom(value).BuildPartial();
        } else {
          result.videoStepForward_ = value;
        }
        result.hasVideoStepForward = true;
        return this;
      }
      public Builder ClearVideoStepForward() {
        PrepareBuilder();
        result.hasVideoStepForward = false;
        result.videoStepForward_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoStepBackward (field 25), reached by the tag-202 parse case.
      /// </summary>
      public bool HasVideoStepBackward {
        get { return result.hasVideoStepBackward; }
      }
      public global::Cfg_Api.VideoStepBackward VideoStepBackward {
        get { return result.VideoStepBackward; }
        set { SetVideoStepBackward(value); }
      }
      public Builder SetVideoStepBackward(global::Cfg_Api.VideoStepBackward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoStepBackward = true;
        result.videoStepBackward_ = value;
        return this;
      }
      public Builder SetVideoStepBackward(global::Cfg_Api.VideoStepBackward.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoStepBackward = true;
        result.videoStepBackward_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoStepBackward(global::Cfg_Api.VideoStepBackward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoStepBackward &&
            result.videoStepBackward_ != global::Cfg_Api.VideoStepBackward.DefaultInstance) {
            result.videoStepBackward_ = global::Cfg_Api.VideoStepBackward.CreateBuilder(result.videoStepBackward_).MergeFrom(value).BuildPartial();
        } else {
          result.videoStepBackward_ = value;
        }
        result.hasVideoStepBackward = true;
        return this;
      }
      public Builder ClearVideoStepBackward() {
        PrepareBuilder();
        result.hasVideoStepBackward = false;
        result.videoStepBackward_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GroupStepForward (field 26), reached by the tag-210 parse case.
      /// </summary>
      public bool HasGroupStepForward {
        get { return result.hasGroupStepForward; }
      }
      public global::Cfg_Api.GroupStepForward GroupStepForward {
        get { return result.GroupStepForward; }
        set { SetGroupStepForward(value); }
      }
      public Builder SetGroupStepForward(global::Cfg_Api.GroupStepForward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGroupStepForward = true;
        result.groupStepForward_ = value;
        return this;
      }
      public Builder SetGroupStepForward(global::Cfg_Api.GroupStepForward.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGroupStepForward = true;
        result.groupStepForward_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGroupStepForward(global::Cfg_Api.GroupStepForward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGroupStepForward &&
            result.groupStepForward_ != global::Cfg_Api.GroupStepForward.DefaultInstance) {
            result.groupStepForward_ = global::Cfg_Api.GroupStepForward.CreateBuilder(result.groupStepForward_).MergeFrom(value).BuildPartial();
        } else {
          result.groupStepForward_ = value;
        }
        result.hasGroupStepForward = true;
        return this;
      }
      public Builder ClearGroupStepForward() {
        PrepareBuilder();
        result.hasGroupStepForward = false;
        result.groupStepForward_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GroupStepBackward (field 27), reached by the tag-218 parse case.
      /// </summary>
      public bool HasGroupStepBackward {
        get { return result.hasGroupStepBackward; }
      }
      public global::Cfg_Api.GroupStepBackward GroupStepBackward {
        get { return result.GroupStepBackward; }
        set { SetGroupStepBackward(value); }
      }
      public Builder SetGroupStepBackward(global::Cfg_Api.GroupStepBackward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGroupStepBackward = true;
        result.groupStepBackward_ = value;
        return this;
      }
      public Builder SetGroupStepBackward(global::Cfg_Api.GroupStepBackward.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGroupStepBackward = true;
        result.groupStepBackward_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGroupStepBackward(global::Cfg_Api.GroupStepBackward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGroupStepBackward &&
            result.groupStepBackward_ != global::Cfg_Api.GroupStepBackward.DefaultInstance) {
            result.groupStepBackward_ = global::Cfg_Api.GroupStepBackward.CreateBuilder(result.groupStepBackward_).MergeFrom(value).BuildPartial();
        } else {
          result.groupStepBackward_ = value;
        }
        result.hasGroupStepBackward = true;
        return this;
      }
      public Builder ClearGroupStepBackward() {
        PrepareBuilder();
        result.hasGroupStepBackward = false;
        result.groupStepBackward_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GroupModificationMulti (field 28), one of the four payloads
      /// IsInitialized does not examine.
      /// </summary>
      public bool HasGroupModificationMulti {
        get { return result.hasGroupModificationMulti; }
      }
      public global::Cfg_Api.GroupModificationMulti GroupModificationMulti {
        get { return result.GroupModificationMulti; }
        set { SetGroupModificationMulti(value); }
      }
      public Builder SetGroupModificationMulti(global::Cfg_Api.GroupModificationMulti value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGroupModificationMulti = true;
        result.groupModificationMulti_ = value;
        return this;
      }
      public Builder SetGroupModificationMulti(global::Cfg_Api.GroupModificationMulti.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGroupModificationMulti = true;
        result.groupModificationMulti_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGroupModificationMulti(global::Cfg_Api.GroupModificationMulti value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGroupModificationMulti &&
            result.groupModificationMulti_ != global::Cfg_Api.GroupModificationMulti.DefaultInstance) {
            result.groupModificationMulti_ = global::Cfg_Api.GroupModificationMulti.CreateBuilder(result.groupModificationMulti_).MergeFrom(value).BuildPartial();
        } else {
          result.groupModificationMulti_ = value;
        }
        result.hasGroupModificationMulti = true;
        return this;
      }
      public Builder ClearGroupModificationMulti() {
        PrepareBuilder();
        result.hasGroupModificationMulti = false;
        result.groupModificationMulti_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoOverlay (field 29), reached by the tag-234 parse case.
      /// </summary>
      public bool HasVideoOverlay {
        get { return result.hasVideoOverlay; }
      }
      public global::Cfg_Api.VideoOverlay VideoOverlay {
        get { return result.VideoOverlay; }
        set { SetVideoOverlay(value); }
      }
      public Builder SetVideoOverlay(global::Cfg_Api.VideoOverlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoOverlay = true;
        result.videoOverlay_ = value;
        return this;
      }
      public Builder SetVideoOverlay(global::Cfg_Api.VideoOverlay.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoOverlay = true;
        result.videoOverlay_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoOverlay(global::Cfg_Api.VideoOverlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoOverlay &&
            result.videoOverlay_ != global::Cfg_Api.VideoOverlay.DefaultInstance) {
            result.videoOverlay_ = global::Cfg_Api.VideoOverlay.CreateBuilder(result.videoOverlay_).MergeFrom(value).BuildPartial();
        } else {
          result.videoOverlay_ = value;
        }
        result.hasVideoOverlay = true;
        return this;
      }
      public Builder ClearVideoOverlay() {
        PrepareBuilder();
        result.hasVideoOverlay = false;
        result.videoOverlay_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GetVideoStats (field 30), reached by the tag-242 parse case.
      /// </summary>
      public bool HasGetVideoStats {
        get { return result.hasGetVideoStats; }
      }
      public global::Cfg_Api.GetVideoStats GetVideoStats {
        get { return result.GetVideoStats; }
        set { SetGetVideoStats(value); }
      }
      public Builder SetGetVideoStats(global::Cfg_Api.GetVideoStats value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetVideoStats = true;
        result.getVideoStats_ = value;
        return this;
      }
      public Builder SetGetVideoStats(global::Cfg_Api.GetVideoStats.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetVideoStats = true;
        result.getVideoStats_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetVideoStats(global::Cfg_Api.GetVideoStats value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetVideoStats &&
            result.getVideoStats_ != global::Cfg_Api.GetVideoStats.DefaultInstance) {
            result.getVideoStats_ = global::Cfg_Api.GetVideoStats.CreateBuilder(result.getVideoStats_).MergeFrom(value).BuildPartial();
        } else {
          result.getVideoStats_ = value;
        }
        result.hasGetVideoStats = true;
        return this;
      }
      public Builder ClearGetVideoStats() {
        PrepareBuilder();
        result.hasGetVideoStats = false;
        result.getVideoStats_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for field 31. Methods use the Syslogmark spelling but take SyslogMark
      /// values and builders, and IsInitialized does not check this field.
      /// </summary>
      public bool HasSyslogmark {
        get { return result.hasSyslogmark; }
      }
      public global::Cfg_Api.SyslogMark Syslogmark {
        get { return result.Syslogmark; }
        set { SetSyslogmark(value); }
      }
      public Builder SetSyslogmark(global::Cfg_Api.SyslogMark value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSyslogmark = true;
        result.syslogmark_ = value;
        return this;
      }
      public Builder SetSyslogmark(global::Cfg_Api.SyslogMark.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSyslogmark = true;
        result.syslogmark_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSyslogmark(global::Cfg_Api.SyslogMark value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSyslogmark &&
            result.syslogmark_ != global::Cfg_Api.SyslogMark.DefaultInstance) {
            result.syslogmark_ = global::Cfg_Api.SyslogMark.CreateBuilder(result.syslogmark_).MergeFrom(value).BuildPartial();
        } else {
          result.syslogmark_ = value;
        }
        result.hasSyslogmark = true;
        return this;
      }
      public Builder ClearSyslogmark() {
        PrepareBuilder();
        result.hasSyslogmark = false;
        result.syslogmark_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for TimeZoneSet (field 32), reached by the tag-258 parse case.
      /// </summary>
      public bool HasTimeZoneSet {
        get { return result.hasTimeZoneSet; }
      }
      public global::Cfg_Api.TimeZoneSet TimeZoneSet {
        get { return result.TimeZoneSet; }
        set { SetTimeZoneSet(value); }
      }
      public Builder SetTimeZoneSet(global::Cfg_Api.TimeZoneSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTimeZoneSet = true;
        result.timeZoneSet_ = value;
        return this;
      }
      public Builder SetTimeZoneSet(global::Cfg_Api.TimeZoneSet.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasTimeZoneSet = true;
        result.timeZoneSet_ = builderForValue.Build();
        return this;
      }
      public Builder MergeTimeZoneSet(global::Cfg_Api.TimeZoneSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasTimeZoneSet &&
            result.timeZoneSet_ != global::Cfg_Api.TimeZoneSet.DefaultInstance) {
            result.timeZoneSet_ = global::Cfg_Api.TimeZoneSet.CreateBuilder(result.timeZoneSet_).MergeFrom(value).BuildPartial();
        } else {
          result.timeZoneSet_ = value;
        }
        result.hasTimeZoneSet = true;
        return this;
      }
      public Builder ClearTimeZoneSet() {
        PrepareBuilder();
        result.hasTimeZoneSet = false;
        result.timeZoneSet_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoSetMaxToPrimary (field 33), reached by the tag-266 parse case.
      /// </summary>
      public bool HasVideoSetMaxToPrimary {
        get { return result.hasVideoSetMaxToPrimary; }
      }
      public global::Cfg_Api.VideoSetMaxToPrimary VideoSetMaxToPrimary {
        get { return result.VideoSetMaxToPrimary; }
        set { SetVideoSetMaxToPrimary(value); }
      }
      public Builder SetVideoSetMaxToPrimary(global::Cfg_Api.VideoSetMaxToPrimary value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoSetMaxToPrimary = true;
        result.videoSetMaxToPrimary_ = value;
        return this;
      }
      public Builder SetVideoSetMaxToPrimary(global::Cfg_Api.VideoSetMaxToPrimary.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoSetMaxToPrimary = true;
        result.videoSetMaxToPrimary_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoSetMaxToPrimary(global::Cfg_Api.VideoSetMaxToPrimary value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoSetMaxToPrimary &&
            result.videoSetMaxToPrimary_ != global::Cfg_Api.VideoSetMaxToPrimary.DefaultInstance) {
            result.videoSetMaxToPrimary_ = global::Cfg_Api.VideoSetMaxToPrimary.CreateBuilder(result.videoSetMaxToPrimary_).MergeFrom(value).BuildPartial();
        } else {
          result.videoSetMaxToPrimary_ = value;
        }
        result.hasVideoSetMaxToPrimary = true;
        return this;
      }
      public Builder ClearVideoSetMaxToPrimary() {
        PrepareBuilder();
        result.hasVideoSetMaxToPrimary = false;
        result.videoSetMaxToPrimary_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoSetMaxToSecondary (field 34), reached by the tag-274 parse case.
      /// </summary>
      public bool HasVideoSetMaxToSecondary {
        get { return result.hasVideoSetMaxToSecondary; }
      }
      public global::Cfg_Api.VideoSetMaxToSecondary VideoSetMaxToSecondary {
        get { return result.VideoSetMaxToSecondary; }
        set { SetVideoSetMaxToSecondary(value); }
      }
      public Builder SetVideoSetMaxToSecondary(global::Cfg_Api.VideoSetMaxToSecondary value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoSetMaxToSecondary = true;
        result.videoSetMaxToSecondary_ = value;
        return this;
      }
      public Builder SetVideoSetMaxToSecondary(global::Cfg_Api.VideoSetMaxToSecondary.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoSetMaxToSecondary = true;
        result.videoSetMaxToSecondary_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoSetMaxToSecondary(global::Cfg_Api.VideoSetMaxToSecondary value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoSetMaxToSecondary &&
            result.videoSetMaxToSecondary_ != global::Cfg_Api.VideoSetMaxToSecondary.DefaultInstance) {
            result.videoSetMaxToSecondary_ = global::Cfg_Api.VideoSetMaxToSecondary.CreateBuilder(result.videoSetMaxToSecondary_).MergeFrom(value).BuildPartial();
        } else {
          result.videoSetMaxToSecondary_ = value;
        }
        result.hasVideoSetMaxToSecondary = true;
        return this;
      }
      public Builder ClearVideoSetMaxToSecondary() {
        PrepareBuilder();
        result.hasVideoSetMaxToSecondary = false;
        result.videoSetMaxToSecondary_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoSetMaxToIFrame (field 35), reached by the tag-282 parse case.
      /// </summary>
      public bool HasVideoSetMaxToIFrame {
        get { return result.hasVideoSetMaxToIFrame; }
      }
      public global::Cfg_Api.VideoSetMaxToIFrame VideoSetMaxToIFrame {
        get { return result.VideoSetMaxToIFrame; }
        set { SetVideoSetMaxToIFrame(value); }
      }
      public Builder SetVideoSetMaxToIFrame(global::Cfg_Api.VideoSetMaxToIFrame value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoSetMaxToIFrame = true;
        result.videoSetMaxToIFrame_ = value;
        return this;
      }
      public Builder SetVideoSetMaxToIFrame(global::Cfg_Api.VideoSetMaxToIFrame.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoSetMaxToIFrame = true;
        result.videoSetMaxToIFrame_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoSetMaxToIFrame(global::Cfg_Api.VideoSetMaxToIFrame value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoSetMaxToIFrame &&
            result.videoSetMaxToIFrame_ != global::Cfg_Api.VideoSetMaxToIFrame.DefaultInstance) {
            result.videoSetMaxToIFrame_ = global::Cfg_Api.VideoSetMaxToIFrame.CreateBuilder(result.videoSetMaxToIFrame_).MergeFrom(value).BuildPartial();
        } else {
          result.videoSetMaxToIFrame_ = value;
        }
        result.hasVideoSetMaxToIFrame = true;
        return this;
      }
      public Builder ClearVideoSetMaxToIFrame() {
        PrepareBuilder();
        result.hasVideoSetMaxToIFrame = false;
        result.videoSetMaxToIFrame_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoElementControl (field 36), reached by the tag-290 parse case.
      /// </summary>
      public bool HasVideoElementControl {
        get { return result.hasVideoElementControl; }
      }
      public global::Cfg_Api.VideoElementControl VideoElementControl {
        get { return result.VideoElementControl; }
        set { SetVideoElementControl(value); }
      }
      public Builder SetVideoElementControl(global::Cfg_Api.VideoElementControl value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoElementControl = true;
        result.videoElementControl_ = value;
        return this;
      }
      public Builder SetVideoElementControl(global::Cfg_Api.VideoElementControl.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoElementControl = true;
        result.videoElementControl_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoElementControl(global::Cfg_Api.VideoElementControl value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoElementControl &&
            result.videoElementControl_ != global::Cfg_Api.VideoElementControl.DefaultInstance) {
            result.videoElementControl_ = global::Cfg_Api.VideoElementControl.CreateBuilder(result.videoElementControl_).MergeFrom(value).BuildPartial();
        } else {
          result.videoElementControl_ = value;
        }
        result.hasVideoElementControl = true;
        return this;
      }
      public Builder ClearVideoElementControl() {
        PrepareBuilder();
        result.hasVideoElementControl = false;
        result.videoElementControl_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoRotate (field 37), reached by the tag-298 parse case.
      /// </summary>
      public bool HasVideoRotate {
        get { return result.hasVideoRotate; }
      }
      public global::Cfg_Api.VideoRotate VideoRotate {
        get { return result.VideoRotate; }
        set { SetVideoRotate(value); }
      }
      public Builder SetVideoRotate(global::Cfg_Api.VideoRotate value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoRotate = true;
        result.videoRotate_ = value;
        return this;
      }
      public Builder SetVideoRotate(global::Cfg_Api.VideoRotate.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoRotate = true;
        result.videoRotate_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoRotate(global::Cfg_Api.VideoRotate value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoRotate &&
            result.videoRotate_ != global::Cfg_Api.VideoRotate.DefaultInstance) {
            result.videoRotate_ = global::Cfg_Api.VideoRotate.CreateBuilder(result.videoRotate_).MergeFrom(value).BuildPartial();
        } else {
          result.videoRotate_ = value;
        }
        result.hasVideoRotate = true;
        return this;
      }
      public Builder ClearVideoRotate() {
        PrepareBuilder();
        result.hasVideoRotate = false;
        result.videoRotate_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for VideoQueueFrames (field 38), reached by the tag-306 parse case.
      /// </summary>
      public bool HasVideoQueueFrames {
        get { return result.hasVideoQueueFrames; }
      }
      public global::Cfg_Api.VideoQueueFrames VideoQueueFrames {
        get { return result.VideoQueueFrames; }
        set { SetVideoQueueFrames(value); }
      }
      public Builder SetVideoQueueFrames(global::Cfg_Api.VideoQueueFrames value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoQueueFrames = true;
        result.videoQueueFrames_ = value;
        return this;
      }
      public Builder SetVideoQueueFrames(global::Cfg_Api.VideoQueueFrames.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoQueueFrames = true;
        result.videoQueueFrames_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoQueueFrames(global::Cfg_Api.VideoQueueFrames value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoQueueFrames &&
            result.videoQueueFrames_ != global::Cfg_Api.VideoQueueFrames.DefaultInstance) {
            result.videoQueueFrames_ = global::Cfg_Api.VideoQueueFrames.CreateBuilder(result.videoQueueFrames_).MergeFrom(value).BuildPartial();
        } else {
          result.videoQueueFrames_ = value;
        }
        result.hasVideoQueueFrames = true;
        return this;
      }
      public Builder ClearVideoQueueFrames() {
        PrepareBuilder();
        result.hasVideoQueueFrames = false;
        result.videoQueueFrames_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for AudioAdd (field 39), the first of the four audio payloads at fields
      /// 39–42.
      /// </summary>
      public bool HasAudioAdd {
        get { return result.hasAudioAdd; }
      }
      public global::Cfg_Api.AudioAdd AudioAdd {
        get { return result.AudioAdd; }
        set { SetAudioAdd(value); }
      }
      public Builder SetAudioAdd(global::Cfg_Api.AudioAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAudioAdd = true;
        result.audioAdd_ = value;
        return this;
      }
      public Builder SetAudioAdd(global::Cfg_Api.AudioAdd.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAudioAdd = true;
        result.audioAdd_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAudioAdd(global::Cfg_Api.AudioAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAudioAdd &&
            result.audioAdd_ != global::Cfg_Api.AudioAdd.DefaultInstance) {
            result.audioAdd_ = global::Cfg_Api.AudioAdd.CreateBuilder(result.audioAdd_).MergeFrom(value).BuildPartial();
        } else {
          result.audioAdd_ = value;
        }
        result.hasAudioAdd = true;
        return this;
      }
      public Builder ClearAudioAdd() {
        PrepareBuilder();
        result.hasAudioAdd = false;
        result.audioAdd_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for AudioDelete (field 40), reached by the tag-322 parse case.
      /// </summary>
      public bool HasAudioDelete {
        get { return result.hasAudioDelete; }
      }
      public global::Cfg_Api.AudioDelete AudioDelete {
        get { return result.AudioDelete; }
        set { SetAudioDelete(value); }
      }
      public Builder SetAudioDelete(global::Cfg_Api.AudioDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAudioDelete = true;
        result.audioDelete_ = value;
        return this;
      }
      public Builder SetAudioDelete(global::Cfg_Api.AudioDelete.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAudioDelete = true;
        result.audioDelete_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAudioDelete(global::Cfg_Api.AudioDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAudioDelete &&
            result.audioDelete_ != global::Cfg_Api.AudioDelete.DefaultInstance) {
            result.audioDelete_ = global::Cfg_Api.AudioDelete.CreateBuilder(result.audioDelete_).MergeFrom(value).BuildPartial();
        } else {
          result.audioDelete_ = value;
        }
        result.hasAudioDelete = true;
        return this;
      }
      public Builder ClearAudioDelete() {
        PrepareBuilder();
        result.hasAudioDelete = false;
        result.audioDelete_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for AudioPause (field 41), reached by the tag-330 parse case.
      /// </summary>
      public bool HasAudioPause {
        get { return result.hasAudioPause; }
      }
      public global::Cfg_Api.AudioPause AudioPause {
        get { return result.AudioPause; }
        set { SetAudioPause(value); }
      }
      public Builder SetAudioPause(global::Cfg_Api.AudioPause value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAudioPause = true;
        result.audioPause_ = value;
        return this;
      }
      public Builder SetAudioPause(global::Cfg_Api.AudioPause.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAudioPause = true;
        result.audioPause_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAudioPause(global::Cfg_Api.AudioPause value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAudioPause &&
            result.audioPause_ != global::Cfg_Api.AudioPause.DefaultInstance) {
            result.audioPause_ = global::Cfg_Api.AudioPause.CreateBuilder(result.audioPause_).MergeFrom(value).BuildPartial();
        } else {
          result.audioPause_ = value;
        }
        result.hasAudioPause = true;
        return this;
      }
      public Builder ClearAudioPause() {
        PrepareBuilder();
        result.hasAudioPause = false;
        result.audioPause_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for AudioPlay (field 42), reached by the tag-338 parse case.
      /// </summary>
      public bool HasAudioPlay {
        get { return result.hasAudioPlay; }
      }
      public global::Cfg_Api.AudioPlay AudioPlay {
        get { return result.AudioPlay; }
        set { SetAudioPlay(value); }
      }
      public Builder SetAudioPlay(global::Cfg_Api.AudioPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAudioPlay = true;
        result.audioPlay_ = value;
        return this;
      }
      public Builder SetAudioPlay(global::Cfg_Api.AudioPlay.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAudioPlay = true;
        result.audioPlay_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAudioPlay(global::Cfg_Api.AudioPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAudioPlay &&
            result.audioPlay_ != global::Cfg_Api.AudioPlay.DefaultInstance) {
            result.audioPlay_ = global::Cfg_Api.AudioPlay.CreateBuilder(result.audioPlay_).MergeFrom(value).BuildPartial();
        } else {
          result.audioPlay_ = value;
        }
        result.hasAudioPlay = true;
        return this;
      }
      public Builder ClearAudioPlay() {
        PrepareBuilder();
        result.hasAudioPlay = false;
        result.audioPlay_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GetAudioInfo (field 43), reached by the tag-346 parse case.
      /// </summary>
      public bool HasGetAudioInfo {
        get { return result.hasGetAudioInfo; }
      }
      public global::Cfg_Api.GetAudioInfo GetAudioInfo {
        get { return result.GetAudioInfo; }
        set { SetGetAudioInfo(value); }
      }
      public Builder SetGetAudioInfo(global::Cfg_Api.GetAudioInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetAudioInfo = true;
        result.getAudioInfo_ = value;
        return this;
      }
      public Builder SetGetAudioInfo(global::Cfg_Api.GetAudioInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetAudioInfo = true;
        result.getAudioInfo_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetAudioInfo(global::Cfg_Api.GetAudioInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetAudioInfo &&
            result.getAudioInfo_ != global::Cfg_Api.GetAudioInfo.DefaultInstance) {
            result.getAudioInfo_ = global::Cfg_Api.GetAudioInfo.CreateBuilder(result.getAudioInfo_).MergeFrom(value).BuildPartial();
        } else {
          result.getAudioInfo_ = value;
        }
        result.hasGetAudioInfo = true;
        return this;
      }
      public Builder ClearGetAudioInfo() {
        PrepareBuilder();
        result.hasGetAudioInfo = false;
        result.getAudioInfo_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for GetVideoCellInfo (field 44), reached by the tag-354 parse case.
      /// </summary>
      public bool HasGetVideoCellInfo {
        get { return result.hasGetVideoCellInfo; }
      }
      public global::Cfg_Api.GetVideoCellInfo GetVideoCellInfo {
        get { return result.GetVideoCellInfo; }
        set { SetGetVideoCellInfo(value); }
      }
      public Builder SetGetVideoCellInfo(global::Cfg_Api.GetVideoCellInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetVideoCellInfo = true;
        result.getVideoCellInfo_ = value;
        return this;
      }
      public Builder SetGetVideoCellInfo(global::Cfg_Api.GetVideoCellInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetVideoCellInfo = true;
        result.getVideoCellInfo_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetVideoCellInfo(global::Cfg_Api.GetVideoCellInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetVideoCellInfo &&
            result.getVideoCellInfo_ != global::Cfg_Api.GetVideoCellInfo.DefaultInstance) {
            result.getVideoCellInfo_ = global::Cfg_Api.GetVideoCellInfo.CreateBuilder(result.getVideoCellInfo_).MergeFrom(value).BuildPartial();
        } else {
          result.getVideoCellInfo_ = value;
        }
        result.hasGetVideoCellInfo = true;
        return this;
      }
      public Builder ClearGetVideoCellInfo() {
        PrepareBuilder();
        result.hasGetVideoCellInfo = false;
        result.getVideoCellInfo_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for AuthenticationUpdate (field 45). Its name sorts first in the name
      /// table, but it is still written near the end because output follows field numbers.
      /// </summary>
      public bool HasAuthenticationUpdate {
        get { return result.hasAuthenticationUpdate; }
      }
      public global::Cfg_Api.AuthenticationUpdate AuthenticationUpdate {
        get { return result.AuthenticationUpdate; }
        set { SetAuthenticationUpdate(value); }
      }
      public Builder SetAuthenticationUpdate(global::Cfg_Api.AuthenticationUpdate value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAuthenticationUpdate = true;
        result.authenticationUpdate_ = value;
        return this;
      }
      public Builder SetAuthenticationUpdate(global::Cfg_Api.AuthenticationUpdate.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAuthenticationUpdate = true;
        result.authenticationUpdate_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAuthenticationUpdate(global::Cfg_Api.AuthenticationUpdate value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAuthenticationUpdate &&
            result.authenticationUpdate_ != global::Cfg_Api.AuthenticationUpdate.DefaultInstance) {
            result.authenticationUpdate_ = global::Cfg_Api.AuthenticationUpdate.CreateBuilder(result.authenticationUpdate_).MergeFrom(value).BuildPartial();
        } else {
          result.authenticationUpdate_ = value;
        }
        result.hasAuthenticationUpdate = true;
        return this;
      }
      public Builder ClearAuthenticationUpdate() {
        PrepareBuilder();
        result.hasAuthenticationUpdate = false;
        result.authenticationUpdate_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for SpinnerConfigure (field 46), reached by the tag-370 parse case.
      /// </summary>
      public bool HasSpinnerConfigure {
        get { return result.hasSpinnerConfigure; }
      }
      public global::Cfg_Api.SpinnerConfigure SpinnerConfigure {
        get { return result.SpinnerConfigure; }
        set { SetSpinnerConfigure(value); }
      }
      public Builder SetSpinnerConfigure(global::Cfg_Api.SpinnerConfigure value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSpinnerConfigure = true;
        result.spinnerConfigure_ = value;
        return this;
      }
      public Builder SetSpinnerConfigure(global::Cfg_Api.SpinnerConfigure.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSpinnerConfigure = true;
        result.spinnerConfigure_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSpinnerConfigure(global::Cfg_Api.SpinnerConfigure value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSpinnerConfigure &&
            result.spinnerConfigure_ != global::Cfg_Api.SpinnerConfigure.DefaultInstance) {
            result.spinnerConfigure_ = global::Cfg_Api.SpinnerConfigure.CreateBuilder(result.spinnerConfigure_).MergeFrom(value).BuildPartial();
        } else {
          result.spinnerConfigure_ = value;
        }
        result.hasSpinnerConfigure = true;
        return this;
      }
      public Builder ClearSpinnerConfigure() {
        PrepareBuilder();
        result.hasSpinnerConfigure = false;
        result.spinnerConfigure_ = null;
        return this;
      }
      
      /// <summary>
      /// Builder members for SpinnerShow (field 47), the highest-numbered field and the last one
      /// WriteTo emits before unknown fields.
      /// </summary>
      public bool HasSpinnerShow {
        get { return result.hasSpinnerShow; }
      }
      public global::Cfg_Api.SpinnerShow SpinnerShow {
        get { return result.SpinnerShow; }
        set { SetSpinnerShow(value); }
      }
      public Builder SetSpinnerShow(global::Cfg_Api.SpinnerShow value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSpinnerShow = true;
        result.spinnerShow_ = value;
        return this;
      }
      public Builder SetSpinnerShow(global::Cfg_Api.SpinnerShow.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSpinnerShow = true;
        result.spinnerShow_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSpinnerShow(global::Cfg_Api.SpinnerShow value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSpinnerShow &&
            result.spinnerShow_ != global::Cfg_Api.SpinnerShow.DefaultInstance) {
            result.spinnerShow_ = global::Cfg_Api.SpinnerShow.CreateBuilder(result.spinnerShow_).MergeFrom(value).BuildPartial();
        } else {
          result.spinnerShow_ = value;
        }
        result.hasSpinnerShow = true;
        return this;
      }
      public Builder ClearSpinnerShow() {
        PrepareBuilder();
        result.hasSpinnerShow = false;
        result.spinnerShow_ = null;
        return this;
      }
    }
    /// <summary>
    /// Reading CfgApi.Descriptor makes CfgApi run its static initialisation before Msg is used, so
    /// the CfgApi fields behind Descriptor and InternalFieldAccessors are set when first read. The
    /// comparison result is discarded; only the access matters.
    /// </summary>
    static Msg() {
      object.ReferenceEquals(global::Cfg_Api.CfgApi.Descriptor, null);
    }
  }
  
  #endregion
  
}
