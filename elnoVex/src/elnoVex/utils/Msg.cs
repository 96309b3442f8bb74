/*
 * Holds one protocol buffers message: a uint id, a CmdType value, and a set of fields that each
 * carry one nested command message, covering desktop connection, layers, graphics, video, audio,
 * groups, files, time, spinners, analytics and line counters. Each field pairs a private value
 * with a has-flag, and every public member shown only reads, so nothing here changes an instance
 * once it exists. Message-typed getters return the nested type's DefaultInstance when their value
 * is null, so presence must be tested through the matching Has property, never by comparing to
 * null. Each has-flag is independent, so this class itself does not stop several command fields
 * from being present at once. Access by descriptor goes through the descriptor and accessor table
 * held on CfgApi, and the two static arrays give the name and wire tag of each of the 56 fields.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace elnoVex.utils {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class Msg : pb::GeneratedMessage<Msg, Msg.Builder> {
    /// <summary>
    /// One shared empty message, created once through the private constructor and returned by both
    /// DefaultInstance and DefaultInstanceForType, so asking for a default never allocates.
    /// </summary>
    private static readonly Msg defaultInstance = new Msg().MakeReadOnly();
    /// <summary>
    /// The 56 names are in ordinal alphabetical order, not field-number order: "Cmd" sorts between
    /// "AuthenticationUpdate" and "ConfigureAnalyticsOverlay", and "MsgId" falls near the middle.
    /// The array must stay index-aligned with _msgFieldTags, so adding or renaming a field means
    /// inserting its name at its sorted position and its tag at the same index.
    /// </summary>
    private static readonly string[] _msgFieldNames = new string[] { "AudioAdd", "AudioDelete", "AudioPause", "AudioPlay", "AuthenticationUpdate", "Cmd", "ConfigureAnalyticsOverlay", "ConfigureLatencyMeasurementMode", "ConfigureLineCounters", "DesktopConnect", "EnableLiveTimestamp", "FileDownload", "FileInstall", "FtpSetPassword", "GetAudioInfo", "GetVideoCellInfo", "GetVideoInfo", "GetVideoStats", "GraphicClear", "GraphicClearSet", "GraphicSet", "GroupModification", "GroupModificationMulti", "GroupPlay", "GroupStepBackward", "GroupStepForward", "LayerAdd", "LayerDelete", "LayerModify", "LayerRaise", "LineCounterSelection", "LineCounterStartValues", "MsgId", "NTPServerSet", "PtzNotification", "SpinnerConfigure", "SpinnerShow", "Syslogmark", "TimeZoneSet", "VideoAdd", "VideoDelete", "VideoElementControl", "VideoModify", "VideoOverlay", "VideoPause", "VideoPlay", "VideoQueueFrames", "VideoRotate", "VideoSetLowLatencyMode", "VideoSetMaxToIFrame", "VideoSetMaxToPrimary", "VideoSetMaxToSecondary", "VideoSnapshot", "VideoStepBackward", "VideoStepForward", "VideoStop" };
    /// <summary>
    /// Each entry is the protocol buffers wire tag for the name at the same index: field number
    /// times 8, plus the wire type. "AudioAdd" is field 39 with length-delimited type 2, so 39 * 8
    /// + 2 = 314; "Cmd" is field 2 with varint type 0, giving 16; "MsgId" is field 1, giving 8.
    /// Every nested-message entry therefore leaves remainder 2 when divided by 8, and only the two
    /// scalar fields leave remainder 0.
    /// </summary>
    private static readonly uint[] _msgFieldTags = new uint[] { 314, 322, 330, 338, 362, 16, 402, 410, 426, 26, 394, 170, 178, 458, 346, 354, 122, 242, 66, 74, 58, 146, 226, 154, 218, 210, 34, 42, 50, 130, 442, 434, 8, 138, 418, 370, 378, 250, 258, 82, 90, 290, 98, 234, 106, 114, 306, 298, 450, 282, 266, 274, 186, 202, 194, 386 };
    #region Constructors
    /// <summary>
    /// Private, so instances come only from inside the class, such as the shared default. Nothing
    /// is assigned here, so every has-flag starts false, msgId_ starts at 0, cmd_ at the enum's
    /// zero value, and each message field at null.
    /// </summary>
    private Msg() { }
    #endregion
    
    /// <summary>
    /// Static route to the shared empty message, for callers that hold no instance.
    /// </summary>
    public static Msg DefaultInstance {
      get { return defaultInstance; }
    }
    
    /// <summary>
    /// Instance-level route to the same shared object, so code working through the generic base
    /// type reaches the default without naming Msg.
    /// </summary>
    public override Msg DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    /// <summary>
    /// Returns the object itself typed as Msg, which lets the generic base class hand back the
    /// concrete type without casting.
    /// </summary>
    protected override Msg ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// The schema for this message lives on CfgApi, so field names and numbers come from one place
    /// shared with the accessor table below; this getter only forwards to it.
    /// </summary>
    public static pbd::MessageDescriptor Descriptor {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_Msg__Descriptor; }
    }
    
    /// <summary>
    /// Accessor table the base class uses to reach fields by descriptor; like Descriptor it is read
    /// from CfgApi and has to describe the same fields as the properties declared here.
    /// </summary>
    protected override pb::FieldAccess.FieldAccessorTable<Msg, Msg.Builder> InternalFieldAccessors {
      get { return global::elnoVex.utils.CfgApi.internal__static_Cfg_Api_Msg__FieldAccessorTable; }
    }
    
    /// <summary>Field number for the "MsgId" field.</summary>
    public const int MsgIdFieldNumber = 1;
    /// <summary>
    /// Kept apart from the value because msgId_ is a uint whose unset state, 0, is also a legal id;
    /// a message carrying MsgId 0 and one without the field both read MsgId as 0 and differ only in
    /// this flag. Its tag is 1 * 8 + 0 = 8.
    /// </summary>
    private bool hasMsgId;
    private uint msgId_;
    public bool HasMsgId {
      get { return hasMsgId; }
    }
    /// <summary>
    /// uint lies outside the Common Language Specification, so the property is marked
    /// non-compliant; languages without unsigned integers may not be able to consume it.
    /// </summary>
    [global::System.CLSCompliant(false)]
    public uint MsgId {
      get { return msgId_; }
    }
    
    /// <summary>Field number for the "Cmd" field.</summary>
    public const int CmdFieldNumber = 2;
    /// <summary>
    /// As with hasMsgId, this separates an absent Cmd from one explicitly set to the enum's zero
    /// value, which cmd_ also holds by default. Cmd is encoded as a varint, so its tag is 2 * 8 + 0
    /// = 16.
    /// </summary>
    private bool hasCmd;
    private global::elnoVex.utils.CmdType cmd_;
    public bool HasCmd {
      get { return hasCmd; }
    }
    /// <summary>
    /// Returns the stored enum even when HasCmd is false, in which case the value is CmdType's
    /// default.
    /// </summary>
    public global::elnoVex.utils.CmdType Cmd {
      get { return cmd_; }
    }
    
    /// <summary>Field number for the "DesktopConnect" field.</summary>
    public const int DesktopConnectFieldNumber = 3;
    /// <summary>
    /// For message fields this flag is the only reliable presence test, since the getter below
    /// never returns null. DesktopConnect is field 3, so its tag is 3 * 8 + 2 = 26.
    /// </summary>
    private bool hasDesktopConnect;
    private global::elnoVex.utils.DesktopConnect desktopConnect_;
    public bool HasDesktopConnect {
      get { return hasDesktopConnect; }
    }
    /// <summary>
    /// When desktopConnect_ is null the ?? yields DesktopConnect.DefaultInstance, so an unset field
    /// reads as an empty shared object; check HasDesktopConnect before acting on it.
    /// </summary>
    public global::elnoVex.utils.DesktopConnect DesktopConnect {
      get { return desktopConnect_ ?? global::elnoVex.utils.DesktopConnect.DefaultInstance; }
    }
    
    /// <summary>Field number for the "LayerAdd" field.</summary>
    public const int LayerAddFieldNumber = 4;
    /// <summary>
    /// LayerAdd is field 4, tag 4 * 8 + 2 = 34. Every later field repeats this flag, backing value
    /// and fallback getter, differing only in number and type.
    /// </summary>
    private bool hasLayerAdd;
    private global::elnoVex.utils.LayerAdd layerAdd_;
    public bool HasLayerAdd {
      get { return hasLayerAdd; }
    }
    /// <summary>
    /// Same null fallback as DesktopConnect: an unset layerAdd_ reads as LayerAdd.DefaultInstance
    /// instead of null.
    /// </summary>
    public global::elnoVex.utils.LayerAdd LayerAdd {
      get { return layerAdd_ ?? global::elnoVex.utils.LayerAdd.DefaultInstance; }
    }
    
    /// <summary>Field number for the "LayerDelete" field.</summary>
    public const int LayerDeleteFieldNumber = 5;
    /// <summary>
    /// LayerDelete is field 5, tag 42.
    /// </summary>
    private bool hasLayerDelete;
    private global::elnoVex.utils.LayerDelete layerDelete_;
    public bool HasLayerDelete {
      get { return hasLayerDelete; }
    }
    public global::elnoVex.utils.LayerDelete LayerDelete {
      get { return layerDelete_ ?? global::elnoVex.utils.LayerDelete.DefaultInstance; }
    }
    
    /// <summary>Field number for the "LayerModify" field.</summary>
    public const int LayerModifyFieldNumber = 6;
    /// <summary>
    /// LayerModify is field 6, tag 50.
    /// </summary>
    private bool hasLayerModify;
    private global::elnoVex.utils.LayerModify layerModify_;
    public bool HasLayerModify {
      get { return hasLayerModify; }
    }
    public global::elnoVex.utils.LayerModify LayerModify {
      get { return layerModify_ ?? global::elnoVex.utils.LayerModify.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GraphicSet" field.</summary>
    public const int GraphicSetFieldNumber = 7;
    /// <summary>
    /// GraphicSet is field 7, tag 58.
    /// </summary>
    private bool hasGraphicSet;
    private global::elnoVex.utils.GraphicSet graphicSet_;
    public bool HasGraphicSet {
      get { return hasGraphicSet; }
    }
    public global::elnoVex.utils.GraphicSet GraphicSet {
      get { return graphicSet_ ?? global::elnoVex.utils.GraphicSet.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GraphicClear" field.</summary>
    public const int GraphicClearFieldNumber = 8;
    /// <summary>
    /// GraphicClear is field 8, tag 66.
    /// </summary>
    private bool hasGraphicClear;
    private global::elnoVex.utils.GraphicClear graphicClear_;
    public bool HasGraphicClear {
      get { return hasGraphicClear; }
    }
    public global::elnoVex.utils.GraphicClear GraphicClear {
      get { return graphicClear_ ?? global::elnoVex.utils.GraphicClear.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GraphicClearSet" field.</summary>
    public const int GraphicClearSetFieldNumber = 9;
    /// <summary>
    /// GraphicClearSet is field 9, tag 74; it is a distinct field and type from GraphicClear and
    /// GraphicSet, with its own flag.
    /// </summary>
    private bool hasGraphicClearSet;
    private global::elnoVex.utils.GraphicClearSet graphicClearSet_;
    public bool HasGraphicClearSet {
      get { return hasGraphicClearSet; }
    }
    public global::elnoVex.utils.GraphicClearSet GraphicClearSet {
      get { return graphicClearSet_ ?? global::elnoVex.utils.GraphicClearSet.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoAdd" field.</summary>
    public const int VideoAddFieldNumber = 10;
    /// <summary>
    /// VideoAdd is field 10, tag 82.
    /// </summary>
    private bool hasVideoAdd;
    private global::elnoVex.utils.VideoAdd videoAdd_;
    public bool HasVideoAdd {
      get { return hasVideoAdd; }
    }
    public global::elnoVex.utils.VideoAdd VideoAdd {
      get { return videoAdd_ ?? global::elnoVex.utils.VideoAdd.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoDelete" field.</summary>
    public const int VideoDeleteFieldNumber = 11;
    /// <summary>
    /// VideoDelete is field 11, tag 90.
    /// </summary>
    private bool hasVideoDelete;
    private global::elnoVex.utils.VideoDelete videoDelete_;
    public bool HasVideoDelete {
      get { return hasVideoDelete; }
    }
    public global::elnoVex.utils.VideoDelete VideoDelete {
      get { return videoDelete_ ?? global::elnoVex.utils.VideoDelete.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoModify" field.</summary>
    public const int VideoModifyFieldNumber = 12;
    /// <summary>
    /// VideoModify is field 12, tag 98.
    /// </summary>
    private bool hasVideoModify;
    private global::elnoVex.utils.VideoModify videoModify_;
    public bool HasVideoModify {
      get { return hasVideoModify; }
    }
    public global::elnoVex.utils.VideoModify VideoModify {
      get { return videoModify_ ?? global::elnoVex.utils.VideoModify.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoPause" field.</summary>
    public const int VideoPauseFieldNumber = 13;
    /// <summary>
    /// VideoPause is field 13, tag 106.
    /// </summary>
    private bool hasVideoPause;
    private global::elnoVex.utils.VideoPause videoPause_;
    public bool HasVideoPause {
      get { return hasVideoPause; }
    }
    public global::elnoVex.utils.VideoPause VideoPause {
      get { return videoPause_ ?? global::elnoVex.utils.VideoPause.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoPlay" field.</summary>
    public const int VideoPlayFieldNumber = 14;
    /// <summary>
    /// VideoPlay is field 14, tag 114.
    /// </summary>
    private bool hasVideoPlay;
    private global::elnoVex.utils.VideoPlay videoPlay_;
    public bool HasVideoPlay {
      get { return hasVideoPlay; }
    }
    public global::elnoVex.utils.VideoPlay VideoPlay {
      get { return videoPlay_ ?? global::elnoVex.utils.VideoPlay.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GetVideoInfo" field.</summary>
    public const int GetVideoInfoFieldNumber = 15;
    /// <summary>
    /// GetVideoInfo is field 15, tag 122, the last tag below 128 and so the last that encodes as a
    /// single varint byte.
    /// </summary>
    private bool hasGetVideoInfo;
    private global::elnoVex.utils.GetVideoInfo getVideoInfo_;
    public bool HasGetVideoInfo {
      get { return hasGetVideoInfo; }
    }
    public global::elnoVex.utils.GetVideoInfo GetVideoInfo {
      get { return getVideoInfo_ ?? global::elnoVex.utils.GetVideoInfo.DefaultInstance; }
    }
    
    /// <summary>Field number for the "LayerRaise" field.</summary>
    public const int LayerRaiseFieldNumber = 16;
    /// <summary>
    /// LayerRaise is field 16, tag 130; from here on every tag exceeds 127 and takes two varint
    /// bytes on the wire.
    /// </summary>
    private bool hasLayerRaise;
    private global::elnoVex.utils.LayerRaise layerRaise_;
    public bool HasLayerRaise {
      get { return hasLayerRaise; }
    }
    public global::elnoVex.utils.LayerRaise LayerRaise {
      get { return layerRaise_ ?? global::elnoVex.utils.LayerRaise.DefaultInstance; }
    }
    
    /// <summary>Field number for the "NTPServerSet" field.</summary>
    public const int NTPServerSetFieldNumber = 17;
    private bool hasNTPServerSet;
    /// <summary>
    /// The backing name lowercases only the first letter of NTPServerSet, giving nTPServerSet_. The
    /// field is number 17, tag 138.
    /// </summary>
    private global::elnoVex.utils.NTPServerSet nTPServerSet_;
    public bool HasNTPServerSet {
      get { return hasNTPServerSet; }
    }
    public global::elnoVex.utils.NTPServerSet NTPServerSet {
      get { return nTPServerSet_ ?? global::elnoVex.utils.NTPServerSet.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GroupModification" field.</summary>
    public const int GroupModificationFieldNumber = 18;
    /// <summary>
    /// GroupModification is field 18, tag 146.
    /// </summary>
    private bool hasGroupModification;
    private global::elnoVex.utils.GroupModification groupModification_;
    public bool HasGroupModification {
      get { return hasGroupModification; }
    }
    public global::elnoVex.utils.GroupModification GroupModification {
      get { return groupModification_ ?? global::elnoVex.utils.GroupModification.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GroupPlay" field.</summary>
    public const int GroupPlayFieldNumber = 19;
    /// <summary>
    /// GroupPlay is field 19, tag 154.
    /// </summary>
    private bool hasGroupPlay;
    private global::elnoVex.utils.GroupPlay groupPlay_;
    public bool HasGroupPlay {
      get { return hasGroupPlay; }
    }
    public global::elnoVex.utils.GroupPlay GroupPlay {
      get { return groupPlay_ ?? global::elnoVex.utils.GroupPlay.DefaultInstance; }
    }
    
    /// <summary>Field number for the "FileDownload" field.</summary>
    public const int FileDownloadFieldNumber = 21;
    /// <summary>
    /// FileDownload is field 21, tag 170; numbering goes from GroupPlay's 19 straight to 21, so no
    /// field in this class uses tag 162.
    /// </summary>
    private bool hasFileDownload;
    private global::elnoVex.utils.FileDownload fileDownload_;
    public bool HasFileDownload {
      get { return hasFileDownload; }
    }
    public global::elnoVex.utils.FileDownload FileDownload {
      get { return fileDownload_ ?? global::elnoVex.utils.FileDownload.DefaultInstance; }
    }
    
    /// <summary>Field number for the "FileInstall" field.</summary>
    public const int FileInstallFieldNumber = 22;
    /// <summary>
    /// FileInstall is field 22, tag 178.
    /// </summary>
    private bool hasFileInstall;
    private global::elnoVex.utils.FileInstall fileInstall_;
    public bool HasFileInstall {
      get { return hasFileInstall; }
    }
    public global::elnoVex.utils.FileInstall FileInstall {
      get { return fileInstall_ ?? global::elnoVex.utils.FileInstall.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoSnapshot" field.</summary>
    public const int VideoSnapshotFieldNumber = 23;
    /// <summary>
    /// VideoSnapshot is field 23, tag 186.
    /// </summary>
    private bool hasVideoSnapshot;
    private global::elnoVex.utils.VideoSnapshot videoSnapshot_;
    public bool HasVideoSnapshot {
      get { return hasVideoSnapshot; }
    }
    public global::elnoVex.utils.VideoSnapshot VideoSnapshot {
      get { return videoSnapshot_ ?? global::elnoVex.utils.VideoSnapshot.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoStepForward" field.</summary>
    public const int VideoStepForwardFieldNumber = 24;
    /// <summary>
    /// VideoStepForward is field 24, tag 194.
    /// </summary>
    private bool hasVideoStepForward;
    private global::elnoVex.utils.VideoStepForward videoStepForward_;
    public bool HasVideoStepForward {
      get { return hasVideoStepForward; }
    }
    public global::elnoVex.utils.VideoStepForward VideoStepForward {
      get { return videoStepForward_ ?? global::elnoVex.utils.VideoStepForward.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoStepBackward" field.</summary>
    public const int VideoStepBackwardFieldNumber = 25;
    /// <summary>
    /// VideoStepBackward is field 25, tag 202.
    /// </summary>
    private bool hasVideoStepBackward;
    private global::elnoVex.utils.VideoStepBackward videoStepBackward_;
    public bool HasVideoStepBackward {
      get { return hasVideoStepBackward; }
    }
    public global::elnoVex.utils.VideoStepBackward VideoStepBackward {
      get { return videoStepBackward_ ?? global::elnoVex.utils.VideoStepBackward.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GroupStepForward" field.</summary>
    public const int GroupStepForwardFieldNumber = 26;
    /// <summary>
    /// GroupStepForward is field 26, tag 210.
    /// </summary>
    private bool hasGroupStepForward;
    private global::elnoVex.utils.GroupStepForward groupStepForward_;
    public bool HasGroupStepForward {
      get { return hasGroupStepForward; }
    }
    public global::elnoVex.utils.GroupStepForward GroupStepForward {
      get { return groupStepForward_ ?? global::elnoVex.utils.GroupStepForward.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GroupStepBackward" field.</summary>
    public const int GroupStepBackwardFieldNumber = 27;
    /// <summary>
    /// GroupStepBackward is field 27, tag 218.
    /// </summary>
    private bool hasGroupStepBackward;
    private global::elnoVex.utils.GroupStepBackward groupStepBackward_;
    public bool HasGroupStepBackward {
      get { return hasGroupStepBackward; }
    }
    public global::elnoVex.utils.GroupStepBackward GroupStepBackward {
      get { return groupStepBackward_ ?? global::elnoVex.utils.GroupStepBackward.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GroupModificationMulti" field.</summary>
    public const int GroupModificationMultiFieldNumber = 28;
    /// <summary>
    /// GroupModificationMulti is field 28, tag 226, with a flag separate from hasGroupModification.
    /// </summary>
    private bool hasGroupModificationMulti;
    private global::elnoVex.utils.GroupModificationMulti groupModificationMulti_;
    public bool HasGroupModificationMulti {
      get { return hasGroupModificationMulti; }
    }
    public global::elnoVex.utils.GroupModificationMulti GroupModificationMulti {
      get { return groupModificationMulti_ ?? global::elnoVex.utils.GroupModificationMulti.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoOverlay" field.</summary>
    public const int VideoOverlayFieldNumber = 29;
    /// <summary>
    /// VideoOverlay is field 29, tag 234.
    /// </summary>
    private bool hasVideoOverlay;
    private global::elnoVex.utils.VideoOverlay videoOverlay_;
    public bool HasVideoOverlay {
      get { return hasVideoOverlay; }
    }
    public global::elnoVex.utils.VideoOverlay VideoOverlay {
      get { return videoOverlay_ ?? global::elnoVex.utils.VideoOverlay.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GetVideoStats" field.</summary>
    public const int GetVideoStatsFieldNumber = 30;
    /// <summary>
    /// GetVideoStats is field 30, tag 242.
    /// </summary>
    private bool hasGetVideoStats;
    private global::elnoVex.utils.GetVideoStats getVideoStats_;
    public bool HasGetVideoStats {
      get { return hasGetVideoStats; }
    }
    public global::elnoVex.utils.GetVideoStats GetVideoStats {
      get { return getVideoStats_ ?? global::elnoVex.utils.GetVideoStats.DefaultInstance; }
    }
    
    /// <summary>Field number for the "Syslogmark" field.</summary>
    public const int SyslogmarkFieldNumber = 31;
    /// <summary>
    /// The property and flag use the spelling Syslogmark, matching the entry in _msgFieldNames,
    /// while the value type is SyslogMark with a capital M. The field is number 31, tag 250.
    /// </summary>
    private bool hasSyslogmark;
    private global::elnoVex.utils.SyslogMark syslogmark_;
    public bool HasSyslogmark {
      get { return hasSyslogmark; }
    }
    /// <summary>
    /// Falls back to SyslogMark.DefaultInstance, using the type's spelling rather than the
    /// property's.
    /// </summary>
    public global::elnoVex.utils.SyslogMark Syslogmark {
      get { return syslogmark_ ?? global::elnoVex.utils.SyslogMark.DefaultInstance; }
    }
    
    /// <summary>Field number for the "TimeZoneSet" field.</summary>
    public const int TimeZoneSetFieldNumber = 32;
    /// <summary>
    /// TimeZoneSet is field 32, tag 258.
    /// </summary>
    private bool hasTimeZoneSet;
    private global::elnoVex.utils.TimeZoneSet timeZoneSet_;
    public bool HasTimeZoneSet {
      get { return hasTimeZoneSet; }
    }
    public global::elnoVex.utils.TimeZoneSet TimeZoneSet {
      get { return timeZoneSet_ ?? global::elnoVex.utils.TimeZoneSet.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoSetMaxToPrimary" field.</summary>
    public const int VideoSetMaxToPrimaryFieldNumber = 33;
    /// <summary>
    /// VideoSetMaxToPrimary is field 33, tag 266.
    /// </summary>
    private bool hasVideoSetMaxToPrimary;
    private global::elnoVex.utils.VideoSetMaxToPrimary videoSetMaxToPrimary_;
    public bool HasVideoSetMaxToPrimary {
      get { return hasVideoSetMaxToPrimary; }
    }
    public global::elnoVex.utils.VideoSetMaxToPrimary VideoSetMaxToPrimary {
      get { return videoSetMaxToPrimary_ ?? global::elnoVex.utils.VideoSetMaxToPrimary.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoSetMaxToSecondary" field.</summary>
    public const int VideoSetMaxToSecondaryFieldNumber = 34;
    /// <summary>
    /// VideoSetMaxToSecondary is field 34, tag 274.
    /// </summary>
    private bool hasVideoSetMaxToSecondary;
    private global::elnoVex.utils.VideoSetMaxToSecondary videoSetMaxToSecondary_;
    public bool HasVideoSetMaxToSecondary {
      get { return hasVideoSetMaxToSecondary; }
    }
    public global::elnoVex.utils.VideoSetMaxToSecondary VideoSetMaxToSecondary {
      get { return videoSetMaxToSecondary_ ?? global::elnoVex.utils.VideoSetMaxToSecondary.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoSetMaxToIFrame" field.</summary>
    public const int VideoSetMaxToIFrameFieldNumber = 35;
    /// <summary>
    /// VideoSetMaxToIFrame is field 35, tag 282.
    /// </summary>
    private bool hasVideoSetMaxToIFrame;
    private global::elnoVex.utils.VideoSetMaxToIFrame videoSetMaxToIFrame_;
    public bool HasVideoSetMaxToIFrame {
      get { return hasVideoSetMaxToIFrame; }
    }
    public global::elnoVex.utils.VideoSetMaxToIFrame VideoSetMaxToIFrame {
      get { return videoSetMaxToIFrame_ ?? global::elnoVex.utils.VideoSetMaxToIFrame.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoElementControl" field.</summary>
    public const int VideoElementControlFieldNumber = 36;
    /// <summary>
    /// VideoElementControl is field 36, tag 290.
    /// </summary>
    private bool hasVideoElementControl;
    private global::elnoVex.utils.VideoElementControl videoElementControl_;
    public bool HasVideoElementControl {
      get { return hasVideoElementControl; }
    }
    public global::elnoVex.utils.VideoElementControl VideoElementControl {
      get { return videoElementControl_ ?? global::elnoVex.utils.VideoElementControl.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoRotate" field.</summary>
    public const int VideoRotateFieldNumber = 37;
    /// <summary>
    /// VideoRotate is field 37, tag 298.
    /// </summary>
    private bool hasVideoRotate;
    private global::elnoVex.utils.VideoRotate videoRotate_;
    public bool HasVideoRotate {
      get { return hasVideoRotate; }
    }
    public global::elnoVex.utils.VideoRotate VideoRotate {
      get { return videoRotate_ ?? global::elnoVex.utils.VideoRotate.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoQueueFrames" field.</summary>
    public const int VideoQueueFramesFieldNumber = 38;
    /// <summary>
    /// VideoQueueFrames is field 38, tag 306.
    /// </summary>
    private bool hasVideoQueueFrames;
    private global::elnoVex.utils.VideoQueueFrames videoQueueFrames_;
    public bool HasVideoQueueFrames {
      get { return hasVideoQueueFrames; }
    }
    public global::elnoVex.utils.VideoQueueFrames VideoQueueFrames {
      get { return videoQueueFrames_ ?? global::elnoVex.utils.VideoQueueFrames.DefaultInstance; }
    }
    
    /// <summary>Field number for the "AudioAdd" field.</summary>
    public const int AudioAddFieldNumber = 39;
    /// <summary>
    /// AudioAdd is field 39, tag 314, the first entry of the name table because of alphabetical
    /// order.
    /// </summary>
    private bool hasAudioAdd;
    private global::elnoVex.utils.AudioAdd audioAdd_;
    public bool HasAudioAdd {
      get { return hasAudioAdd; }
    }
    public global::elnoVex.utils.AudioAdd AudioAdd {
      get { return audioAdd_ ?? global::elnoVex.utils.AudioAdd.DefaultInstance; }
    }
    
    /// <summary>Field number for the "AudioDelete" field.</summary>
    public const int AudioDeleteFieldNumber = 40;
    /// <summary>
    /// AudioDelete is field 40, tag 322.
    /// </summary>
    private bool hasAudioDelete;
    private global::elnoVex.utils.AudioDelete audioDelete_;
    public bool HasAudioDelete {
      get { return hasAudioDelete; }
    }
    public global::elnoVex.utils.AudioDelete AudioDelete {
      get { return audioDelete_ ?? global::elnoVex.utils.AudioDelete.DefaultInstance; }
    }
    
    /// <summary>Field number for the "AudioPause" field.</summary>
    public const int AudioPauseFieldNumber = 41;
    /// <summary>
    /// AudioPause is field 41, tag 330.
    /// </summary>
    private bool hasAudioPause;
    private global::elnoVex.utils.AudioPause audioPause_;
    public bool HasAudioPause {
      get { return hasAudioPause; }
    }
    public global::elnoVex.utils.AudioPause AudioPause {
      get { return audioPause_ ?? global::elnoVex.utils.AudioPause.DefaultInstance; }
    }
    
    /// <summary>Field number for the "AudioPlay" field.</summary>
    public const int AudioPlayFieldNumber = 42;
    /// <summary>
    /// AudioPlay is field 42, tag 338.
    /// </summary>
    private bool hasAudioPlay;
    private global::elnoVex.utils.AudioPlay audioPlay_;
    public bool HasAudioPlay {
      get { return hasAudioPlay; }
    }
    public global::elnoVex.utils.AudioPlay AudioPlay {
      get { return audioPlay_ ?? global::elnoVex.utils.AudioPlay.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GetAudioInfo" field.</summary>
    public const int GetAudioInfoFieldNumber = 43;
    /// <summary>
    /// GetAudioInfo is field 43, tag 346.
    /// </summary>
    private bool hasGetAudioInfo;
    private global::elnoVex.utils.GetAudioInfo getAudioInfo_;
    public bool HasGetAudioInfo {
      get { return hasGetAudioInfo; }
    }
    public global::elnoVex.utils.GetAudioInfo GetAudioInfo {
      get { return getAudioInfo_ ?? global::elnoVex.utils.GetAudioInfo.DefaultInstance; }
    }
    
    /// <summary>Field number for the "GetVideoCellInfo" field.</summary>
    public const int GetVideoCellInfoFieldNumber = 44;
    /// <summary>
    /// GetVideoCellInfo is field 44, tag 354.
    /// </summary>
    private bool hasGetVideoCellInfo;
    private global::elnoVex.utils.GetVideoCellInfo getVideoCellInfo_;
    public bool HasGetVideoCellInfo {
      get { return hasGetVideoCellInfo; }
    }
    public global::elnoVex.utils.GetVideoCellInfo GetVideoCellInfo {
      get { return getVideoCellInfo_ ?? global::elnoVex.utils.GetVideoCellInfo.DefaultInstance; }
    }
    
    /// <summary>Field number for the "AuthenticationUpdate" field.</summary>
    public const int AuthenticationUpdateFieldNumber = 45;
    /// <summary>
    /// AuthenticationUpdate is field 45, tag 362.
    /// </summary>
    private bool hasAuthenticationUpdate;
    private global::elnoVex.utils.AuthenticationUpdate authenticationUpdate_;
    public bool HasAuthenticationUpdate {
      get { return hasAuthenticationUpdate; }
    }
    public global::elnoVex.utils.AuthenticationUpdate AuthenticationUpdate {
      get { return authenticationUpdate_ ?? global::elnoVex.utils.AuthenticationUpdate.DefaultInstance; }
    }
    
    /// <summary>Field number for the "SpinnerConfigure" field.</summary>
    public const int SpinnerConfigureFieldNumber = 46;
    /// <summary>
    /// SpinnerConfigure is field 46, tag 370.
    /// </summary>
    private bool hasSpinnerConfigure;
    private global::elnoVex.utils.SpinnerConfigure spinnerConfigure_;
    public bool HasSpinnerConfigure {
      get { return hasSpinnerConfigure; }
    }
    public global::elnoVex.utils.SpinnerConfigure SpinnerConfigure {
      get { return spinnerConfigure_ ?? global::elnoVex.utils.SpinnerConfigure.DefaultInstance; }
    }
    
    /// <summary>Field number for the "SpinnerShow" field.</summary>
    public const int SpinnerShowFieldNumber = 47;
    /// <summary>
    /// SpinnerShow is field 47, tag 378.
    /// </summary>
    private bool hasSpinnerShow;
    private global::elnoVex.utils.SpinnerShow spinnerShow_;
    public bool HasSpinnerShow {
      get { return hasSpinnerShow; }
    }
    public global::elnoVex.utils.SpinnerShow SpinnerShow {
      get { return spinnerShow_ ?? global::elnoVex.utils.SpinnerShow.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoStop" field.</summary>
    public const int VideoStopFieldNumber = 48;
    /// <summary>
    /// VideoStop is field 48, tag 386, the last entry in both static arrays.
    /// </summary>
    private bool hasVideoStop;
    private global::elnoVex.utils.VideoStop videoStop_;
    public bool HasVideoStop {
      get { return hasVideoStop; }
    }
    public global::elnoVex.utils.VideoStop VideoStop {
      get { return videoStop_ ?? global::elnoVex.utils.VideoStop.DefaultInstance; }
    }
    
    /// <summary>Field number for the "EnableLiveTimestamp" field.</summary>
    public const int EnableLiveTimestampFieldNumber = 49;
    /// <summary>
    /// EnableLiveTimestamp is field 49, tag 394.
    /// </summary>
    private bool hasEnableLiveTimestamp;
    private global::elnoVex.utils.EnableLiveTimestamp enableLiveTimestamp_;
    public bool HasEnableLiveTimestamp {
      get { return hasEnableLiveTimestamp; }
    }
    public global::elnoVex.utils.EnableLiveTimestamp EnableLiveTimestamp {
      get { return enableLiveTimestamp_ ?? global::elnoVex.utils.EnableLiveTimestamp.DefaultInstance; }
    }
    
    /// <summary>Field number for the "ConfigureAnalyticsOverlay" field.</summary>
    public const int ConfigureAnalyticsOverlayFieldNumber = 50;
    /// <summary>
    /// ConfigureAnalyticsOverlay is field 50, tag 402.
    /// </summary>
    private bool hasConfigureAnalyticsOverlay;
    private global::elnoVex.utils.ConfigureAnalyticsOverlay configureAnalyticsOverlay_;
    public bool HasConfigureAnalyticsOverlay {
      get { return hasConfigureAnalyticsOverlay; }
    }
    public global::elnoVex.utils.ConfigureAnalyticsOverlay ConfigureAnalyticsOverlay {
      get { return configureAnalyticsOverlay_ ?? global::elnoVex.utils.ConfigureAnalyticsOverlay.DefaultInstance; }
    }
    
    /// <summary>Field number for the "ConfigureLatencyMeasurementMode" field.</summary>
    public const int ConfigureLatencyMeasurementModeFieldNumber = 51;
    /// <summary>
    /// ConfigureLatencyMeasurementMode is field 51, tag 410.
    /// </summary>
    private bool hasConfigureLatencyMeasurementMode;
    private global::elnoVex.utils.ConfigureLatencyMeasurementMode configureLatencyMeasurementMode_;
    public bool HasConfigureLatencyMeasurementMode {
      get { return hasConfigureLatencyMeasurementMode; }
    }
    public global::elnoVex.utils.ConfigureLatencyMeasurementMode ConfigureLatencyMeasurementMode {
      get { return configureLatencyMeasurementMode_ ?? global::elnoVex.utils.ConfigureLatencyMeasurementMode.DefaultInstance; }
    }
    
    /// <summary>Field number for the "PtzNotification" field.</summary>
    public const int PtzNotificationFieldNumber = 52;
    /// <summary>
    /// PtzNotification is field 52, tag 418.
    /// </summary>
    private bool hasPtzNotification;
    private global::elnoVex.utils.PtzNotification ptzNotification_;
    public bool HasPtzNotification {
      get { return hasPtzNotification; }
    }
    public global::elnoVex.utils.PtzNotification PtzNotification {
      get { return ptzNotification_ ?? global::elnoVex.utils.PtzNotification.DefaultInstance; }
    }
    
    /// <summary>Field number for the "ConfigureLineCounters" field.</summary>
    public const int ConfigureLineCountersFieldNumber = 53;
    /// <summary>
    /// ConfigureLineCounters is field 53, tag 426.
    /// </summary>
    private bool hasConfigureLineCounters;
    private global::elnoVex.utils.ConfigureLineCounters configureLineCounters_;
    public bool HasConfigureLineCounters {
      get { return hasConfigureLineCounters; }
    }
    public global::elnoVex.utils.ConfigureLineCounters ConfigureLineCounters {
      get { return configureLineCounters_ ?? global::elnoVex.utils.ConfigureLineCounters.DefaultInstance; }
    }
    
    /// <summary>Field number for the "LineCounterStartValues" field.</summary>
    public const int LineCounterStartValuesFieldNumber = 54;
    /// <summary>
    /// LineCounterStartValues is field 54, tag 434.
    /// </summary>
    private bool hasLineCounterStartValues;
    private global::elnoVex.utils.LineCounterStartValues lineCounterStartValues_;
    public bool HasLineCounterStartValues {
      get { return hasLineCounterStartValues; }
    }
    public global::elnoVex.utils.LineCounterStartValues LineCounterStartValues {
      get { return lineCounterStartValues_ ?? global::elnoVex.utils.LineCounterStartValues.DefaultInstance; }
    }
    
    /// <summary>Field number for the "LineCounterSelection" field.</summary>
    public const int LineCounterSelectionFieldNumber = 55;
    /// <summary>
    /// LineCounterSelection is field 55, tag 442.
    /// </summary>
    private bool hasLineCounterSelection;
    private global::elnoVex.utils.LineCounterSelection lineCounterSelection_;
    public bool HasLineCounterSelection {
      get { return hasLineCounterSelection; }
    }
    public global::elnoVex.utils.LineCounterSelection LineCounterSelection {
      get { return lineCounterSelection_ ?? global::elnoVex.utils.LineCounterSelection.DefaultInstance; }
    }
    
    /// <summary>Field number for the "VideoSetLowLatencyMode" field.</summary>
    public const int VideoSetLowLatencyModeFieldNumber = 56;
    /// <summary>
    /// VideoSetLowLatencyMode is field 56, tag 450.
    /// </summary>
    private bool hasVideoSetLowLatencyMode;
    private global::elnoVex.utils.VideoSetLowLatencyMode videoSetLowLatencyMode_;
    public bool HasVideoSetLowLatencyMode {
      get { return hasVideoSetLowLatencyMode; }
    }
    public global::elnoVex.utils.VideoSetLowLatencyMode VideoSetLowLatencyMode {
      get { return videoSetLowLatencyMode_ ?? global::elnoVex.utils.VideoSetLowLatencyMode.DefaultInstance; }
    }
    
    /// <summary>Field number for the "FtpSetPassword" field.</summary>
    public const int FtpSetPasswordFieldNumber = 57;
    /// <summary>
    /// FtpSetPassword is field 57, the highest number here, so its tag 57 * 8 + 2 = 458 is the
    /// largest value in _msgFieldTags.
    /// </summary>
    private bool hasFtpSetPassword;
    private global::elnoVex.utils.FtpSetPassword ftpSetPassword_;
    public bool HasFtpSetPassword {
      get { return hasFtpSetPassword; }
    }
    /// <summary>
    /// Like every message getter here, this returns FtpSetPassword.DefaultInstance when the field
    /// is unset, so read HasFtpSetPassword first.
    /// </summary>
    public global::elnoVex.utils.FtpSetPassword FtpSetPassword {
      get { return ftpSetPassword_ ?? global::elnoVex.utils.FtpSetPassword.DefaultInstance; }
    }
    
    /// <summary>
    /// -1 marks the encoded size as not yet computed. A real size is never negative, while an empty
    /// message encodes to zero bytes, so 0 is a valid cached size and could not serve as the
    /// marker.
    /// </summary>
    private int memoizedSerializedSize = -1;
  }
  
}
