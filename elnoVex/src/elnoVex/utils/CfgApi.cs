//------------------------------------------------------------
// THIS FILE WAS AUTO-GENERATED - DO NOT MODIFY
//------------------------------------------------------------

#pragma warning disable 1591, 0612, 3021, 649
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace elnoVex.utils {
  #region Messages

  /// <summary>
  /// Builds the runtime schema objects for the Cfg_Api protocol-buffer messages once per
  /// application domain and keeps them in internal static fields, one MessageDescriptor and one
  /// FieldAccessorTable for each message class named in the type arguments. The static constructor
  /// decodes a Base64 block into a serialized file descriptor and passes it, with an empty
  /// dependency list, to the protocol-buffers runtime. In the callback it stores the root
  /// FileDescriptor, then fills the fields for MessageTypes indices 0 through 70 and builds each
  /// accessor table from a list of property names. Every index and every name list must line up, by
  /// position, with the message and field order inside the serialized schema. RegisterAllExtensions
  /// leaves the registry it receives unchanged.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class CfgApi {
    #region Static variables
    /// <summary>
    /// Each field named internal__static_Cfg_Api_..._Descriptor is written only once, inside the
    /// callback of the static constructor, from Descriptor.MessageTypes at a fixed index. Because
    /// any use of a static member runs the type initializer first, code reading these fields sees
    /// them filled, unless the initializer threw, in which case every later access throws
    /// TypeInitializationException instead of returning null.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_Coordinates__Descriptor;
    /// <summary>
    /// Each FieldAccessorTable is typed on a message class and its nested Builder, so one table
    /// serves both reading a built message and setting values on a builder; it is built right after
    /// its descriptor, since its constructor needs that descriptor.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.Coordinates, global::elnoVex.utils.Coordinates.Builder> internal__static_Cfg_Api_Coordinates__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_Size__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.Size, global::elnoVex.utils.Size.Builder> internal__static_Cfg_Api_Size__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_NormalizedCoordinates__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.NormalizedCoordinates, global::elnoVex.utils.NormalizedCoordinates.Builder> internal__static_Cfg_Api_NormalizedCoordinates__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_NormalizedSize__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.NormalizedSize, global::elnoVex.utils.NormalizedSize.Builder> internal__static_Cfg_Api_NormalizedSize__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_PlayParams__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.PlayParams, global::elnoVex.utils.PlayParams.Builder> internal__static_Cfg_Api_PlayParams__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_DesktopConnect__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.DesktopConnect, global::elnoVex.utils.DesktopConnect.Builder> internal__static_Cfg_Api_DesktopConnect__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_LayerAdd__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LayerAdd, global::elnoVex.utils.LayerAdd.Builder> internal__static_Cfg_Api_LayerAdd__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_LayerDelete__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LayerDelete, global::elnoVex.utils.LayerDelete.Builder> internal__static_Cfg_Api_LayerDelete__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_LayerModify__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LayerModify, global::elnoVex.utils.LayerModify.Builder> internal__static_Cfg_Api_LayerModify__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GraphicSet__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GraphicSet, global::elnoVex.utils.GraphicSet.Builder> internal__static_Cfg_Api_GraphicSet__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GraphicClear__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GraphicClear, global::elnoVex.utils.GraphicClear.Builder> internal__static_Cfg_Api_GraphicClear__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GraphicClearSet__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GraphicClearSet, global::elnoVex.utils.GraphicClearSet.Builder> internal__static_Cfg_Api_GraphicClearSet__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_SpinnerConfigure__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.SpinnerConfigure, global::elnoVex.utils.SpinnerConfigure.Builder> internal__static_Cfg_Api_SpinnerConfigure__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_SpinnerShow__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.SpinnerShow, global::elnoVex.utils.SpinnerShow.Builder> internal__static_Cfg_Api_SpinnerShow__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_PtzNotification__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.PtzNotification, global::elnoVex.utils.PtzNotification.Builder> internal__static_Cfg_Api_PtzNotification__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_LineCounterConfig__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LineCounterConfig, global::elnoVex.utils.LineCounterConfig.Builder> internal__static_Cfg_Api_LineCounterConfig__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_ConfigureLineCounters__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.ConfigureLineCounters, global::elnoVex.utils.ConfigureLineCounters.Builder> internal__static_Cfg_Api_ConfigureLineCounters__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_LineCounterStartValues__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LineCounterStartValues, global::elnoVex.utils.LineCounterStartValues.Builder> internal__static_Cfg_Api_LineCounterStartValues__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_LineCounterSelection__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LineCounterSelection, global::elnoVex.utils.LineCounterSelection.Builder> internal__static_Cfg_Api_LineCounterSelection__FieldAccessorTable;
    /// <summary>
    /// The VideoAdd pair holds the widest request layout outside the two envelope messages; its
    /// table covers 19 property names, and every one must match a property on VideoAdd and on
    /// VideoAdd.Builder.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoAdd__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoAdd, global::elnoVex.utils.VideoAdd.Builder> internal__static_Cfg_Api_VideoAdd__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoStop__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoStop, global::elnoVex.utils.VideoStop.Builder> internal__static_Cfg_Api_VideoStop__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_EnableLiveTimestamp__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.EnableLiveTimestamp, global::elnoVex.utils.EnableLiveTimestamp.Builder> internal__static_Cfg_Api_EnableLiveTimestamp__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_ConfigureAnalyticsOverlay__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.ConfigureAnalyticsOverlay, global::elnoVex.utils.ConfigureAnalyticsOverlay.Builder> internal__static_Cfg_Api_ConfigureAnalyticsOverlay__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_ConfigureLatencyMeasurementMode__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.ConfigureLatencyMeasurementMode, global::elnoVex.utils.ConfigureLatencyMeasurementMode.Builder> internal__static_Cfg_Api_ConfigureLatencyMeasurementMode__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoElementControl__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoElementControl, global::elnoVex.utils.VideoElementControl.Builder> internal__static_Cfg_Api_VideoElementControl__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoDelete__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoDelete, global::elnoVex.utils.VideoDelete.Builder> internal__static_Cfg_Api_VideoDelete__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoModify__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoModify, global::elnoVex.utils.VideoModify.Builder> internal__static_Cfg_Api_VideoModify__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoCellChange__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoCellChange, global::elnoVex.utils.VideoCellChange.Builder> internal__static_Cfg_Api_VideoCellChange__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoPlay__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoPlay, global::elnoVex.utils.VideoPlay.Builder> internal__static_Cfg_Api_VideoPlay__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoPause__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoPause, global::elnoVex.utils.VideoPause.Builder> internal__static_Cfg_Api_VideoPause__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoSetLowLatencyMode__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoSetLowLatencyMode, global::elnoVex.utils.VideoSetLowLatencyMode.Builder> internal__static_Cfg_Api_VideoSetLowLatencyMode__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoSnapshot__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoSnapshot, global::elnoVex.utils.VideoSnapshot.Builder> internal__static_Cfg_Api_VideoSnapshot__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoStepForward__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoStepForward, global::elnoVex.utils.VideoStepForward.Builder> internal__static_Cfg_Api_VideoStepForward__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoStepBackward__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoStepBackward, global::elnoVex.utils.VideoStepBackward.Builder> internal__static_Cfg_Api_VideoStepBackward__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoOverlay__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoOverlay, global::elnoVex.utils.VideoOverlay.Builder> internal__static_Cfg_Api_VideoOverlay__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoRotate__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoRotate, global::elnoVex.utils.VideoRotate.Builder> internal__static_Cfg_Api_VideoRotate__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoQueueFrames__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoQueueFrames, global::elnoVex.utils.VideoQueueFrames.Builder> internal__static_Cfg_Api_VideoQueueFrames__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_LayerRaise__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LayerRaise, global::elnoVex.utils.LayerRaise.Builder> internal__static_Cfg_Api_LayerRaise__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GetVideoInfo__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GetVideoInfo, global::elnoVex.utils.GetVideoInfo.Builder> internal__static_Cfg_Api_GetVideoInfo__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GetVideoStats__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GetVideoStats, global::elnoVex.utils.GetVideoStats.Builder> internal__static_Cfg_Api_GetVideoStats__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GetVideoCellInfo__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GetVideoCellInfo, global::elnoVex.utils.GetVideoCellInfo.Builder> internal__static_Cfg_Api_GetVideoCellInfo__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_NTPServerSet__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.NTPServerSet, global::elnoVex.utils.NTPServerSet.Builder> internal__static_Cfg_Api_NTPServerSet__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GroupModification__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GroupModification, global::elnoVex.utils.GroupModification.Builder> internal__static_Cfg_Api_GroupModification__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GroupModificationMulti__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GroupModificationMulti, global::elnoVex.utils.GroupModificationMulti.Builder> internal__static_Cfg_Api_GroupModificationMulti__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GroupPlay__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GroupPlay, global::elnoVex.utils.GroupPlay.Builder> internal__static_Cfg_Api_GroupPlay__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GroupStepForward__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GroupStepForward, global::elnoVex.utils.GroupStepForward.Builder> internal__static_Cfg_Api_GroupStepForward__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GroupStepBackward__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GroupStepBackward, global::elnoVex.utils.GroupStepBackward.Builder> internal__static_Cfg_Api_GroupStepBackward__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_TimeZoneSet__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.TimeZoneSet, global::elnoVex.utils.TimeZoneSet.Builder> internal__static_Cfg_Api_TimeZoneSet__FieldAccessorTable;
    /// <summary>
    /// The TSStatus table is built from 13 names, several of them id lists, so this pair carries
    /// the most entries of any status-type message in the file.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_TSStatus__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.TSStatus, global::elnoVex.utils.TSStatus.Builder> internal__static_Cfg_Api_TSStatus__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_TSGroupStatus__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.TSGroupStatus, global::elnoVex.utils.TSGroupStatus.Builder> internal__static_Cfg_Api_TSGroupStatus__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_FileDownload__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.FileDownload, global::elnoVex.utils.FileDownload.Builder> internal__static_Cfg_Api_FileDownload__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_FileInstall__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.FileInstall, global::elnoVex.utils.FileInstall.Builder> internal__static_Cfg_Api_FileInstall__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_SyslogMark__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.SyslogMark, global::elnoVex.utils.SyslogMark.Builder> internal__static_Cfg_Api_SyslogMark__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoSetMaxToPrimary__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoSetMaxToPrimary, global::elnoVex.utils.VideoSetMaxToPrimary.Builder> internal__static_Cfg_Api_VideoSetMaxToPrimary__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoSetMaxToSecondary__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoSetMaxToSecondary, global::elnoVex.utils.VideoSetMaxToSecondary.Builder> internal__static_Cfg_Api_VideoSetMaxToSecondary__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoSetMaxToIFrame__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoSetMaxToIFrame, global::elnoVex.utils.VideoSetMaxToIFrame.Builder> internal__static_Cfg_Api_VideoSetMaxToIFrame__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_AudioAdd__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.AudioAdd, global::elnoVex.utils.AudioAdd.Builder> internal__static_Cfg_Api_AudioAdd__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_AudioDelete__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.AudioDelete, global::elnoVex.utils.AudioDelete.Builder> internal__static_Cfg_Api_AudioDelete__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_AudioPlay__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.AudioPlay, global::elnoVex.utils.AudioPlay.Builder> internal__static_Cfg_Api_AudioPlay__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_AudioPause__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.AudioPause, global::elnoVex.utils.AudioPause.Builder> internal__static_Cfg_Api_AudioPause__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_GetAudioInfo__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GetAudioInfo, global::elnoVex.utils.GetAudioInfo.Builder> internal__static_Cfg_Api_GetAudioInfo__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_AuthenticationUpdate__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.AuthenticationUpdate, global::elnoVex.utils.AuthenticationUpdate.Builder> internal__static_Cfg_Api_AuthenticationUpdate__FieldAccessorTable;
    /// <summary>
    /// The VideoStats table has 20 names, the longest list apart from Msg and ResponseMsg, so an
    /// error in its order shifts the most fields at once.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoStats__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoStats, global::elnoVex.utils.VideoStats.Builder> internal__static_Cfg_Api_VideoStats__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_Timestamp__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.Timestamp, global::elnoVex.utils.Timestamp.Builder> internal__static_Cfg_Api_Timestamp__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_Buffering__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.Buffering, global::elnoVex.utils.Buffering.Builder> internal__static_Cfg_Api_Buffering__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_LineCounter__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LineCounter, global::elnoVex.utils.LineCounter.Builder> internal__static_Cfg_Api_LineCounter__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_VideoInfo__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoInfo, global::elnoVex.utils.VideoInfo.Builder> internal__static_Cfg_Api_VideoInfo__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_ErrorInfo__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.ErrorInfo, global::elnoVex.utils.ErrorInfo.Builder> internal__static_Cfg_Api_ErrorInfo__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_FtpSetPassword__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.FtpSetPassword, global::elnoVex.utils.FtpSetPassword.Builder> internal__static_Cfg_Api_FtpSetPassword__FieldAccessorTable;
    /// <summary>
    /// The Msg descriptor comes from index 69 and its table from 56 names: MsgId and Cmd first,
    /// then one name for each of 54 further fields, most of which reuse the names of other message
    /// classes in this file.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_Msg__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.Msg, global::elnoVex.utils.Msg.Builder> internal__static_Cfg_Api_Msg__FieldAccessorTable;
    /// <summary>
    /// The ResponseMsg descriptor is the last one filled, from index 70; its table uses 19 names,
    /// starting with MsgId and Cmd like Msg does.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_Cfg_Api_ResponseMsg__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.ResponseMsg, global::elnoVex.utils.ResponseMsg.Builder> internal__static_Cfg_Api_ResponseMsg__FieldAccessorTable;
    #endregion
    #region Descriptor
    /// <summary>
    /// Reading this property triggers the type initializer the first time, so callers get the root
    /// built in the static constructor; MessageTypes on the returned object is what every index
    /// below reads.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      // Returns the backing field as it stands; the callback sets it before any message descriptor
      // is read, so within this class it is already set whenever a MessageTypes index is taken.
      get { return descriptor; }
    }
    /// <summary>
    /// Set only on the first step of the callback; no other code in this class writes it, so after
    /// the type initializer finishes it stays the same object for the life of the application
    /// domain.
    /// </summary>
    private static pbd::FileDescriptor descriptor;
    
    /// <summary>
    /// The runtime runs this type initializer once and blocks other threads that touch CfgApi until
    /// it finishes, so all fields become visible together. If any step throws (bad Base64, a
    /// descriptor that fails to build, an index past the end of MessageTypes, or a name with no
    /// matching property), CfgApi becomes unusable for the rest of the application domain.
    /// </summary>
    static CfgApi() {
      // The literal pieces are joined by string.Concat before decoding, so where a piece ends has
      // no effect on the bytes; Convert.FromBase64String throws FormatException if the joined text
      // has a character outside the Base64 alphabet or a length that is not a multiple of four.
      // Each piece is 60 characters and the last ends with one padding character, so a change to
      // any piece must keep the whole text a valid Base64 string.
      byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
              "Cg1DZmdfQXBpLnByb3RvEgdDZmdfQXBpIi4KC0Nvb3JkaW5hdGVzEgkKAXgY",
              "ASACKAUSCQoBeRgCIAIoBRIJCgF6GAMgASgNIiUKBFNpemUSDQoFd2lkdGgY",
              "ASACKAUSDgoGaGVpZ2h0GAIgAigFIi0KFU5vcm1hbGl6ZWRDb29yZGluYXRl",
              "cxIJCgF4GAEgAigCEgkKAXkYAiACKAIiLwoOTm9ybWFsaXplZFNpemUSDQoF",
              "d2lkdGgYASACKAISDgoGaGVpZ2h0GAIgAigCIj0KClBsYXlQYXJhbXMSDgoG",
              "YW5jaG9yGAEgASgDEhAKCGluaXRpYXRlGAIgASgDEg0KBXNwZWVkGAMgASgB",
              "IkwKDkRlc2t0b3BDb25uZWN0EhEKCWlwQWRkcmVzcxgBIAEoCRIMCgRwb3J0",
              "GAIgAigNEhkKEWVuY3J5cHRlZFBhc3N3b3JkGAMgASgMIk8KCExheWVyQWRk",
              "EiYKCHBvc2l0aW9uGAEgAigLMhQuQ2ZnX0FwaS5Db29yZGluYXRlcxIbCgRz",
              "aXplGAIgAigLMg0uQ2ZnX0FwaS5TaXplIh0KC0xheWVyRGVsZXRlEg4KBmhh",
              "bmRsZRgBIAIoDSJiCgtMYXllck1vZGlmeRIOCgZoYW5kbGUYASACKA0SJgoI",
              "cG9zaXRpb24YAiACKAsyFC5DZmdfQXBpLkNvb3JkaW5hdGVzEhsKBHNpemUY",
              "AyACKAsyDS5DZmdfQXBpLlNpemUicAoKR3JhcGhpY1NldBIOCgZoYW5kbGUY",
              "ASACKA0SJgoIcG9zaXRpb24YAiACKAsyFC5DZmdfQXBpLkNvb3JkaW5hdGVz",
              "EhsKBHNpemUYAyACKAsyDS5DZmdfQXBpLlNpemUSDQoFaW1hZ2UYBCACKAwi",
              "YwoMR3JhcGhpY0NsZWFyEg4KBmhhbmRsZRgBIAIoDRImCghwb3NpdGlvbhgC",
              "IAIoCzIULkNmZ19BcGkuQ29vcmRpbmF0ZXMSGwoEc2l6ZRgDIAIoCzINLkNm",
              "Z19BcGkuU2l6ZSLKAQoPR3JhcGhpY0NsZWFyU2V0Eg4KBmhhbmRsZRgBIAIo",
              "DRIrCg1jbGVhclBvc2l0aW9uGAIgAigLMhQuQ2ZnX0FwaS5Db29yZGluYXRl",
              "cxIgCgljbGVhclNpemUYAyACKAsyDS5DZmdfQXBpLlNpemUSKQoLc2V0UG9z",
              "aXRpb24YBCACKAsyFC5DZmdfQXBpLkNvb3JkaW5hdGVzEh4KB3NldFNpemUY",
              "BSACKAsyDS5DZmdfQXBpLlNpemUSDQoFaW1hZ2UYBiACKAwiUgoQU3Bpbm5l",
              "ckNvbmZpZ3VyZRIgCglmcmFtZVNpemUYASACKAsyDS5DZmdfQXBpLlNpemUS",
              "DgoGZnJhbWVzGAIgAygMEgwKBHJhdGUYAyACKAIiMQoLU3Bpbm5lclNob3cS",
              "FAoMc3RyZWFtSGFuZGxlGAEgAigNEgwKBHNob3cYAiACKAgiUgoPUHR6Tm90",
              "aWZpY2F0aW9uEhQKDHN0cmVhbUhhbmRsZRgBIAIoDRIQCghpbk1vdGlvbhgC",
              "IAIoCBIXCg9ldmVudFRpbWVJbk1TZWMYAyACKAMiOAoRTGluZUNvdW50ZXJD",
              "b25maWcSEAoIdHlwZU5hbWUYASACKAkSEQoJbGluZUNvbG9yGAIgAigNImQK",
              "FUNvbmZpZ3VyZUxpbmVDb3VudGVycxIUCgxzdHJlYW1IYW5kbGUYASACKA0S",
              "NQoRbGluZUNvdW50ZXJDb25maWcYAiADKAsyGi5DZmdfQXBpLkxpbmVDb3Vu",
              "dGVyQ29uZmlnIkkKFkxpbmVDb3VudGVyU3RhcnRWYWx1ZXMSFAoMc3RyZWFt",
              "SGFuZGxlGAEgAigNEhkKEXN0YXJ0VGltZU1ldGFkYXRhGAIgAigJIk4KFExp",
              "bmVDb3VudGVyU2VsZWN0aW9uEhQKDHN0cmVhbUhhbmRsZRgBIAIoDRIMCgRH",
              "VUlEGAIgAigJEhIKCmlzU2VsZWN0ZWQYAyACKAgitgMKCFZpZGVvQWRkEgsK",
              "A3VybBgBIAIoCRImCghwb3NpdGlvbhgCIAIoCzIULkNmZ19BcGkuQ29vcmRp",
              "bmF0ZXMSGwoEc2l6ZRgDIAIoCzINLkNmZ19BcGkuU2l6ZRIOCgZhbmNob3IY",
              "BCABKAMSEAoIaW5pdGlhdGUYBSABKAMSDQoFc3BlZWQYBiABKAESEAoIcm90",
              "YXRpb24YByABKAUSDgoGaGFuZGxlGAggAigNEhMKC3htbFBpcGVsaW5lGAkg",
              "ASgJEhQKDHNlY29uZGFyeXVybBgKIAEoCRIkCgZzdW1vZGUYCyABKA4yFC5D",
              "ZmdfQXBpLlN0YXJ0VXBNb2RlEhAKCGZvcmNlVGNwGAwgASgIEhUKDWVuY3J5",
              "cHRlZEF1dGgYDSABKAwSEgoKcHVsbFJhdGVNcxgOIAEoARIXCg9lbmFibGVH",
              "cHVEZWNvZGUYDyABKAgSFAoMc3RyZXRjaFRvRml0GBAgASgIEhYKDmFsbG93",
              "QnVmZmVyaW5nGBEgASgIEhsKE2VuYWJsZUxpdmVUaW1lc3RhbXAYEiABKAgS",
              "EwoLbWV0YWRhdGF1cmwYEyABKAkiGwoJVmlkZW9TdG9wEg4KBmhhbmRsZRgB",
              "IAIoDSI2ChNFbmFibGVMaXZlVGltZXN0YW1wEg4KBmhhbmRsZRgBIAIoDRIP",
              "CgdlbmFibGVkGAIgAigIIloKGUNvbmZpZ3VyZUFuYWx5dGljc092ZXJsYXkS",
              "DgoGaGFuZGxlGAEgAigNEhUKDW1vdGlvbkVuYWJsZWQYAiACKAgSFgoOZHJh",
              "d2luZ0VuYWJsZWQYAyACKAgiQgofQ29uZmlndXJlTGF0ZW5jeU1lYXN1cmVt",
              "ZW50TW9kZRIOCgZoYW5kbGUYASACKA0SDwoHZW5hYmxlZBgCIAIoCCJWChNW",
              "aWRlb0VsZW1lbnRDb250cm9sEg4KBmhhbmRsZRgBIAIoDRIRCgllbGVtZW50",
              "SWQYAiACKA0SDgoGbGVuZ3RoGAMgAigNEgwKBGRhdGEYBCACKAwiHQoLVmlk",
              "ZW9EZWxldGUSDgoGaGFuZGxlGAEgAigNItABCgtWaWRlb01vZGlmeRIOCgZo",
              "YW5kbGUYASACKA0SCwoDdXJsGAIgAigJEiYKCHBvc2l0aW9uGAMgAigLMhQu",
              "Q2ZnX0FwaS5Db29yZGluYXRlcxIbCgRzaXplGAQgAigLMg0uQ2ZnX0FwaS5T",
              "aXplEjQKDGNyb3BQb3NpdGlvbhgFIAEoCzIeLkNmZ19BcGkuTm9ybWFsaXpl",
              "ZENvb3JkaW5hdGVzEikKCGNyb3BTaXplGAYgASgLMhcuQ2ZnX0FwaS5Ob3Jt",
              "YWxpemVkU2l6ZSKjAQoPVmlkZW9DZWxsQ2hhbmdlEiYKCHBvc2l0aW9uGAEg",
              "AigLMhQuQ2ZnX0FwaS5Db29yZGluYXRlcxIbCgRzaXplGAIgAigLMg0uQ2Zn",
              "X0FwaS5TaXplEioKDGNyb3BQb3NpdGlvbhgDIAIoCzIULkNmZ19BcGkuQ29v",
              "cmRpbmF0ZXMSHwoIY3JvcFNpemUYBCACKAsyDS5DZmdfQXBpLlNpemUiRAoJ",
              "VmlkZW9QbGF5Eg4KBmhhbmRsZRgBIAIoDRInCgpwbGF5cGFyYW1zGAIgAigL",
              "MhMuQ2ZnX0FwaS5QbGF5UGFyYW1zIhwKClZpZGVvUGF1c2USDgoGaGFuZGxl",
              "GAEgAigNIkIKFlZpZGVvU2V0TG93TGF0ZW5jeU1vZGUSFAoMc3RyZWFtSGFu",
              "ZGxlGAEgAigNEhIKCmxvd0xhdGVuY3kYAiACKAgiPwoNVmlkZW9TbmFwc2hv",
              "dBIOCgZoYW5kbGUYASACKA0SHgoHcmVzU2l6ZRgCIAEoCzINLkNmZ19BcGku",
              "U2l6ZSIyChBWaWRlb1N0ZXBGb3J3YXJkEg4KBmhhbmRsZRgBIAIoDRIOCgZh",
              "bmNob3IYAiACKAMiMwoRVmlkZW9TdGVwQmFja3dhcmQSDgoGaGFuZGxlGAEg",
              "AigNEg4KBmFuY2hvchgCIAIoAyKtAQoMVmlkZW9PdmVybGF5Eg4KBmhhbmRs",
              "ZRgBIAIoDRIVCg1zaG91bGRkaXNwbGF5GAIgASgIEhMKC3JpZ2h0bWFyZ2lu",
              "GAMgASgFEg8KB3RleHRyZ2IYBCABKA0SEAoIYmtnbmRyZ2IYBSABKA0SFAoM",
              "YmtnbmRvcGFjaXR5GAYgASgCEhQKDHdpZGdldGhlaWdodBgHIAEoDRISCgp0",
              "aW1lZm9ybWF0GAggASgJIi8KC1ZpZGVvUm90YXRlEg4KBmhhbmRsZRgBIAIo",
              "DRIQCghyb3RhdGlvbhgCIAIoBSJLChBWaWRlb1F1ZXVlRnJhbWVzEg4KBmhh",
              "bmRsZRgBIAIoDRInCgpwbGF5cGFyYW1zGAIgAigLMhMuQ2ZnX0FwaS5QbGF5",
              "UGFyYW1zIhwKCkxheWVyUmFpc2USDgoGaGFuZGxlGAEgAigNIh4KDEdldFZp",
              "ZGVvSW5mbxIOCgZoYW5kbGUYASACKA0iHwoNR2V0VmlkZW9TdGF0cxIOCgZo",
              "YW5kbGUYASACKA0iIgoQR2V0VmlkZW9DZWxsSW5mbxIOCgZoYW5kbGUYASAC",
              "KA0iOAoMTlRQU2VydmVyU2V0EgwKBG50cDEYASACKAkSDAoEbnRwMhgCIAEo",
              "CRIMCgRudHAzGAMgASgJIiMKEUdyb3VwTW9kaWZpY2F0aW9uEg4KBmhhbmRs",
              "ZRgBIAIoDSIoChZHcm91cE1vZGlmaWNhdGlvbk11bHRpEg4KBmhhbmRsZRgB",
              "IAMoDSI0CglHcm91cFBsYXkSJwoKcGxheXBhcmFtcxgBIAIoCzITLkNmZ19B",
              "cGkuUGxheVBhcmFtcyIiChBHcm91cFN0ZXBGb3J3YXJkEg4KBmFuY2hvchgB",
              "IAIoAyIjChFHcm91cFN0ZXBCYWNrd2FyZBIOCgZhbmNob3IYASACKAMiGQoL",
              "VGltZVpvbmVTZXQSCgoCdHoYASACKAkiogIKCFRTU3RhdHVzEhIKCkxvY2tT",
              "dGF0dXMYASACKAgSEQoJTG9ja093bmVyGAIgAigJEhsKE0NvbmZpZ3VyYXRp",
              "b25TdGF0dXMYAyACKAkSEgoKTGF5ZXJDb3VudBgEIAIoBRIYChBWaWRlb1N0",
              "cmVhbUNvdW50GAUgAigFEg8KB0NQVUxvYWQYBiACKAUSEAoITGF5ZXJJZHMY",
              "ByADKA0SEAoIVmlkZW9JZHMYCCADKA0SGAoQRGVza3RvcENvbm5lY3RlZBgJ",
              "IAEoCBISCgpBcGlWZXJzaW9uGAogAigJEhUKDVN5c3RlbVZlcnNpb24YCyAC",
              "KAkSGAoQQXVkaW9TdHJlYW1Db3VudBgMIAEoBRIQCghBdWRpb0lkcxgNIAMo",
              "DSIgCg1UU0dyb3VwU3RhdHVzEg8KB0hhbmRsZXMYASADKA0iNgoMRmlsZURv",
              "d25sb2FkEhQKDGNoZWNrc3VtUGF0aBgBIAEoCRIQCghmaWxlUGF0aBgCIAEo",
              "CSIfCgtGaWxlSW5zdGFsbBIQCghmaWxlTmFtZRgBIAEoCSIZCgpTeXNsb2dN",
              "YXJrEgsKA3RhZxgBIAEoCSImChRWaWRlb1NldE1heFRvUHJpbWFyeRIOCgZo",
              "YW5kbGUYASACKA0iKAoWVmlkZW9TZXRNYXhUb1NlY29uZGFyeRIOCgZoYW5k",
              "bGUYASACKA0iJQoTVmlkZW9TZXRNYXhUb0lGcmFtZRIOCgZoYW5kbGUYASAC",
              "KA0ibwoIQXVkaW9BZGQSCwoDdXJsGAEgAigJEg4KBmFuY2hvchgCIAEoAxIQ",
              "Cghpbml0aWF0ZRgDIAEoAxINCgVzcGVlZBgEIAEoARITCgt4bWxQaXBlbGlu",
              "ZRgFIAEoCRIQCghmb3JjZVRjcBgGIAEoCCIdCgtBdWRpb0RlbGV0ZRIOCgZo",
              "YW5kbGUYASACKA0iRAoJQXVkaW9QbGF5Eg4KBmhhbmRsZRgBIAIoDRInCgpw",
              "bGF5cGFyYW1zGAIgAigLMhMuQ2ZnX0FwaS5QbGF5UGFyYW1zIhwKCkF1ZGlv",
              "UGF1c2USDgoGaGFuZGxlGAEgAigNIh4KDEdldEF1ZGlvSW5mbxIOCgZoYW5k",
              "bGUYASACKA0iLQoUQXV0aGVudGljYXRpb25VcGRhdGUSFQoNZW5jcnlwdGVk",
              "QXV0aBgBIAIoDCLZBAoKVmlkZW9TdGF0cxIPCgdiaXRyYXRlGAEgASgFEhYK",
              "Dm51bUxvc3RQYWNrZXRzGAIgASgFEikKC2N1cnJlbnRNb2RlGAMgASgOMhQu",
              "Q2ZnX0FwaS5TdGFydFVwTW9kZRIQCghydHhDb3VudBgEIAEoBRIgChhpc0dw",
              "dUFjY2VsZXJhdGlvbkVuYWJsZWQYBSABKAgSGAoQaXNJRnJhbWVPbmx5TW9k",
              "ZRgGIAEoCBIYChBkZWNvZGVkRnJhbWVyYXRlGAcgASgCEhoKEnZ4ZFN0YXJ0",
              "VGltZUluVVNlYxgIIAEoAxIiChpydHNwQ29ubmVjdFN0YXJ0VGltZUluVVNl",
              "YxgJIAEoAxIfChdydHNwQ29tbVN0YXJ0VGltZUluVVNlYxgKIAEoAxIbChNy",
              "dHNwUGxheTFUaW1lSW5VU2VjGAsgASgDEhsKE3J0c3BQbGF5MlRpbWVJblVT",
              "ZWMYDCABKAMSHQoVZmlyc3RQYWNrZXRUaW1lSW5VU2VjGA0gASgDEiIKGmZp",
              "cnN0SUZyYW1lU3RhcnRUaW1lSW5VU2VjGA4gASgDEiAKGGZpcnN0SUZyYW1l",
              "RW5kVGltZUluVVNlYxgPIAEoAxIcChRmaXJzdEZyYW1lVGltZUluVVNlYxgQ",
              "IAEoAxIdChVwaXBlbGluZUxhdGVuY3lJbk1TZWMYESABKAUSGQoRcmVuZGVy",
              "ZWRGcmFtZXJhdGUYEiABKAISFwoPbGF0ZUZyYW1lc1JhdGlvGBMgASgCEh4K",
              "FmF2Z0ZyYW1lTGF0ZW5lc3NJblVTZWMYFCABKAUiHQoJVGltZXN0YW1wEhAK",
              "CHRpbWVJbk1zGAEgAigDIkcKCUJ1ZmZlcmluZxIQCgh0aW1lSW5NcxgBIAIo",
              "AxITCgtwZXJjZW50RnVsbBgCIAIoBRITCgtzZWxmQmxvY2tlZBgDIAIoCCIq",
              "CgtMaW5lQ291bnRlchIMCgRHVUlEGAEgAigJEg0KBWNvdW50GAIgAigNIvgB",
              "CglWaWRlb0luZm8SGwoEZGltcxgBIAEoCzINLkNmZ19BcGkuU2l6ZRIRCglm",
              "cmFtZVJhdGUYAiABKAISCwoDdXJsGAMgASgJEiUKCXRyYW5zcG9ydBgEIAEo",
              "DjISLkNmZ19BcGkuVHJhbnNwb3J0EhYKDm11bHRpY2FzdEdyb3VwGAUgASgJ",
              "EhUKDWNsaWVudFBvcnRNaW4YBiABKAUSFQoNY2xpZW50UG9ydE1heBgHIAEo",
              "BRIoCghlbmNvZGluZxgIIAEoDjIWLkNmZ19BcGkuVmlkZW9FbmNvZGluZxIX",
              "Cg9lbmNvZGluZ1Byb2ZpbGUYCSABKAkifAoJRXJyb3JJbmZvEhEKCWVycm9y",
              "Q29kZRgBIAIoDRIRCglkZWJ1Z0luZm8YAiABKAkSFgoOcmVxdWVzdE1lc3Nh",
              "Z2UYAyABKAkSFwoPcmVzcG9uc2VNZXNzYWdlGAQgASgJEhgKEHJlcXVlc3RU",
              "aW1lc3RhbXAYBSABKAMiKwoORnRwU2V0UGFzc3dvcmQSGQoRZW5jcnlwdGVk",
              "UGFzc3dvcmQYASABKAwitRUKA01zZxINCgVtc2dJZBgBIAIoDRIdCgNjbWQY",
              "AiACKA4yEC5DZmdfQXBpLkNtZFR5cGUSLwoOZGVza3RvcENvbm5lY3QYAyAB",
              "KAsyFy5DZmdfQXBpLkRlc2t0b3BDb25uZWN0EiMKCGxheWVyQWRkGAQgASgL",
              "MhEuQ2ZnX0FwaS5MYXllckFkZBIpCgtsYXllckRlbGV0ZRgFIAEoCzIULkNm",
              "Z19BcGkuTGF5ZXJEZWxldGUSKQoLbGF5ZXJNb2RpZnkYBiABKAsyFC5DZmdf",
              "QXBpLkxheWVyTW9kaWZ5EicKCmdyYXBoaWNTZXQYByABKAsyEy5DZmdfQXBp",
              "LkdyYXBoaWNTZXQSKwoMZ3JhcGhpY0NsZWFyGAggASgLMhUuQ2ZnX0FwaS5H",
              "cmFwaGljQ2xlYXISMQoPZ3JhcGhpY0NsZWFyU2V0GAkgASgLMhguQ2ZnX0Fw",
              "aS5HcmFwaGljQ2xlYXJTZXQSIwoIdmlkZW9BZGQYCiABKAsyES5DZmdfQXBp",
              "LlZpZGVvQWRkEikKC3ZpZGVvRGVsZXRlGAsgASgLMhQuQ2ZnX0FwaS5WaWRl",
              "b0RlbGV0ZRIpCgt2aWRlb01vZGlmeRgMIAEoCzIULkNmZ19BcGkuVmlkZW9N",
              "b2RpZnkSJwoKdmlkZW9QYXVzZRgNIAEoCzITLkNmZ19BcGkuVmlkZW9QYXVz",
              "ZRIlCgl2aWRlb1BsYXkYDiABKAsyEi5DZmdfQXBpLlZpZGVvUGxheRIrCgxn",
              "ZXRWaWRlb0luZm8YDyABKAsyFS5DZmdfQXBpLkdldFZpZGVvSW5mbxInCgps",
              "YXllclJhaXNlGBAgASgLMhMuQ2ZnX0FwaS5MYXllclJhaXNlEisKDE5UUFNl",
              "cnZlclNldBgRIAEoCzIVLkNmZ19BcGkuTlRQU2VydmVyU2V0EjUKEUdyb3Vw",
              "TW9kaWZpY2F0aW9uGBIgASgLMhouQ2ZnX0FwaS5Hcm91cE1vZGlmaWNhdGlv",
              "bhIlCglHcm91cFBsYXkYEyABKAsyEi5DZmdfQXBpLkdyb3VwUGxheRIrCgxm",
              "aWxlRG93bmxvYWQYFSABKAsyFS5DZmdfQXBpLkZpbGVEb3dubG9hZBIpCgtm",
              "aWxlSW5zdGFsbBgWIAEoCzIULkNmZ19BcGkuRmlsZUluc3RhbGwSLQoNdmlk",
              "ZW9TbmFwc2hvdBgXIAEoCzIWLkNmZ19BcGkuVmlkZW9TbmFwc2hvdBIzChB2",
              "aWRlb1N0ZXBGb3J3YXJkGBggASgLMhkuQ2ZnX0FwaS5WaWRlb1N0ZXBGb3J3",
              "YXJkEjUKEXZpZGVvU3RlcEJhY2t3YXJkGBkgASgLMhouQ2ZnX0FwaS5WaWRl",
              "b1N0ZXBCYWNrd2FyZBIzChBncm91cFN0ZXBGb3J3YXJkGBogASgLMhkuQ2Zn",
              "X0FwaS5Hcm91cFN0ZXBGb3J3YXJkEjUKEWdyb3VwU3RlcEJhY2t3YXJkGBsg",
              "ASgLMhouQ2ZnX0FwaS5Hcm91cFN0ZXBCYWNrd2FyZBI/ChZncm91cE1vZGlm",
              "aWNhdGlvbk11bHRpGBwgASgLMh8uQ2ZnX0FwaS5Hcm91cE1vZGlmaWNhdGlv",
              "bk11bHRpEisKDHZpZGVvT3ZlcmxheRgdIAEoCzIVLkNmZ19BcGkuVmlkZW9P",
              "dmVybGF5Ei0KDWdldFZpZGVvU3RhdHMYHiABKAsyFi5DZmdfQXBpLkdldFZp",
              "ZGVvU3RhdHMSJwoKc3lzbG9nbWFyaxgfIAEoCzITLkNmZ19BcGkuU3lzbG9n",
              "TWFyaxIpCgtUaW1lWm9uZVNldBggIAEoCzIULkNmZ19BcGkuVGltZVpvbmVT",
              "ZXQSOwoUdmlkZW9TZXRNYXhUb1ByaW1hcnkYISABKAsyHS5DZmdfQXBpLlZp",
              "ZGVvU2V0TWF4VG9QcmltYXJ5Ej8KFnZpZGVvU2V0TWF4VG9TZWNvbmRhcnkY",
              "IiABKAsyHy5DZmdfQXBpLlZpZGVvU2V0TWF4VG9TZWNvbmRhcnkSOQoTdmlk",
              "ZW9TZXRNYXhUb0lGcmFtZRgjIAEoCzIcLkNmZ19BcGkuVmlkZW9TZXRNYXhU",
              "b0lGcmFtZRI5ChN2aWRlb0VsZW1lbnRDb250cm9sGCQgASgLMhwuQ2ZnX0Fw",
              "aS5WaWRlb0VsZW1lbnRDb250cm9sEikKC3ZpZGVvUm90YXRlGCUgASgLMhQu",
              "Q2ZnX0FwaS5WaWRlb1JvdGF0ZRIzChB2aWRlb1F1ZXVlRnJhbWVzGCYgASgL",
              "MhkuQ2ZnX0FwaS5WaWRlb1F1ZXVlRnJhbWVzEiMKCGF1ZGlvQWRkGCcgASgL",
              "MhEuQ2ZnX0FwaS5BdWRpb0FkZBIpCgthdWRpb0RlbGV0ZRgoIAEoCzIULkNm",
              "Z19BcGkuQXVkaW9EZWxldGUSJwoKYXVkaW9QYXVzZRgpIAEoCzITLkNmZ19B",
              "cGkuQXVkaW9QYXVzZRIlCglhdWRpb1BsYXkYKiABKAsyEi5DZmdfQXBpLkF1",
              "ZGlvUGxheRIrCgxnZXRBdWRpb0luZm8YKyABKAsyFS5DZmdfQXBpLkdldEF1",
              "ZGlvSW5mbxIzChBnZXRWaWRlb0NlbGxJbmZvGCwgASgLMhkuQ2ZnX0FwaS5H",
              "ZXRWaWRlb0NlbGxJbmZvEjsKFEF1dGhlbnRpY2F0aW9uVXBkYXRlGC0gASgL",
              "Mh0uQ2ZnX0FwaS5BdXRoZW50aWNhdGlvblVwZGF0ZRIzChBzcGlubmVyQ29u",
              "ZmlndXJlGC4gASgLMhkuQ2ZnX0FwaS5TcGlubmVyQ29uZmlndXJlEikKC3Nw",
              "aW5uZXJTaG93GC8gASgLMhQuQ2ZnX0FwaS5TcGlubmVyU2hvdxIlCgl2aWRl",
              "b1N0b3AYMCABKAsyEi5DZmdfQXBpLlZpZGVvU3RvcBI5ChNlbmFibGVMaXZl",
              "VGltZXN0YW1wGDEgASgLMhwuQ2ZnX0FwaS5FbmFibGVMaXZlVGltZXN0YW1w",
              "EkUKGWNvbmZpZ3VyZUFuYWx5dGljc092ZXJsYXkYMiABKAsyIi5DZmdfQXBp",
              "LkNvbmZpZ3VyZUFuYWx5dGljc092ZXJsYXkSUQofY29uZmlndXJlTGF0ZW5j",
              "eU1lYXN1cmVtZW50TW9kZRgzIAEoCzIoLkNmZ19BcGkuQ29uZmlndXJlTGF0",
              "ZW5jeU1lYXN1cmVtZW50TW9kZRIxCg9wdHpOb3RpZmljYXRpb24YNCABKAsy",
              "GC5DZmdfQXBpLlB0ek5vdGlmaWNhdGlvbhI9ChVjb25maWd1cmVMaW5lQ291",
              "bnRlcnMYNSABKAsyHi5DZmdfQXBpLkNvbmZpZ3VyZUxpbmVDb3VudGVycxI/",
              "ChZsaW5lQ291bnRlclN0YXJ0VmFsdWVzGDYgASgLMh8uQ2ZnX0FwaS5MaW5l",
              "Q291bnRlclN0YXJ0VmFsdWVzEjsKFGxpbmVDb3VudGVyU2VsZWN0aW9uGDcg",
              "ASgLMh0uQ2ZnX0FwaS5MaW5lQ291bnRlclNlbGVjdGlvbhI/ChZ2aWRlb1Nl",
              "dExvd0xhdGVuY3lNb2RlGDggASgLMh8uQ2ZnX0FwaS5WaWRlb1NldExvd0xh",
              "dGVuY3lNb2RlEi8KDmZ0cFNldFBhc3N3b3JkGDkgASgLMhcuQ2ZnX0FwaS5G",
              "dHBTZXRQYXNzd29yZCLwBAoLUmVzcG9uc2VNc2cSDQoFbXNnSWQYASACKA0S",
              "HQoDY21kGAIgAigOMhAuQ2ZnX0FwaS5DbWRUeXBlEg4KBnN0YXR1cxgDIAIo",
              "BRIOCgZoYW5kbGUYBCABKA0SGwoEZGltcxgFIAEoCzINLkNmZ19BcGkuU2l6",
              "ZRIMCgRuYW1lGAYgASgJEiMKCHRzc3RhdHVzGAcgASgLMhEuQ2ZnX0FwaS5U",
              "U1N0YXR1cxINCgV2YWx1ZRgIIAEoCRITCgtzaW5nbGVWYWx1ZRgJIAEoAhIU",
              "Cgxsb25nSW50VmFsdWUYCiABKAMSLQoNdHNncm91cHN0YXR1cxgLIAEoCzIW",
              "LkNmZ19BcGkuVFNHcm91cFN0YXR1cxI2ChB2aWRlb0VsZW1lbnREYXRhGAwg",
              "ASgLMhwuQ2ZnX0FwaS5WaWRlb0VsZW1lbnRDb250cm9sEjEKD3ZpZGVvQ2Vs",
              "bENoYW5nZRgNIAEoCzIYLkNmZ19BcGkuVmlkZW9DZWxsQ2hhbmdlEicKCnZp",
              "ZGVvU3RhdHMYDiABKAsyEy5DZmdfQXBpLlZpZGVvU3RhdHMSJQoJdmlkZW9J",
              "bmZvGA8gASgLMhIuQ2ZnX0FwaS5WaWRlb0luZm8SJQoJZXJyb3JJbmZvGBAg",
              "ASgLMhIuQ2ZnX0FwaS5FcnJvckluZm8SJQoJdGltZXN0YW1wGBEgASgLMhIu",
              "Q2ZnX0FwaS5UaW1lc3RhbXASJQoJYnVmZmVyaW5nGBIgASgLMhIuQ2ZnX0Fw",
              "aS5CdWZmZXJpbmcSKgoMbGluZUNvdW50ZXJzGBMgAygLMhQuQ2ZnX0FwaS5M",
              "aW5lQ291bnRlcio9Cg1DZmdBcGlWZXJzaW9uEhUKEUNGR19NQUpPUl9WRVJT",
              "SU9OEAISFQoRQ0ZHX01JTk9SX1ZFUlNJT04QACrKDQoHQ21kVHlwZRIICgRM",
              "T0NLEAASCgoGVU5MT0NLEAESEwoPREVTS1RPUF9DT05ORUNUEAISFgoSREVT",
              "S1RPUF9ESVNDT05ORUNUEAMSEAoMRk9SQ0VfVU5MT0NLEAQSEAoMQ0xFQVJf",
              "Q09ORklHEAUSDgoKS0VFUF9BTElWRRAGEgoKBlJFQk9PVBAHEgkKBUVWRU5U",
              "EAgSDQoJQ01EX0VSUk9SEAkSDQoJTEFZRVJfQUREEAoSEAoMTEFZRVJfREVM",
              "RVRFEAsSEAoMTEFZRVJfTU9ESUZZEAwSDwoLR1JBUEhJQ19TRVQQDRIRCg1H",
              "UkFQSElDX0NMRUFSEA4SFQoRR1JBUEhJQ19DTEVBUl9TRVQQDxIQCgxHUkFQ",
              "SElDX01PVkUQEBIPCgtMQVlFUl9SQUlTRRATEg0KCVZJREVPX0FERBAUEhAK",
              "DFZJREVPX0RFTEVURRAVEhAKDFZJREVPX01PRElGWRAWEg4KClZJREVPX1BM",
              "QVkQFxIOCgpWSURFT19TVE9QEBgSDwoLVklERU9fUEFVU0UQGRINCglWSURF",
              "T19GRlcQGhINCglWSURFT19SV0QQGxIRCg1WSURFT19HRVRJTkZPEBwSDwoL",
              "VklERU9fRVZFTlQQHRINCglWWERfRVJST1IQIRISCg5WSURFT19TTkFQU0hP",
              "VBAiEhUKEVZJREVPX1NURVBGT1JXQVJEECMSFgoSVklERU9fU1RFUEJBQ0tX",
              "QVJEECQSEQoNVklERU9fT1ZFUkxBWRAlEhAKDFZJREVPX1JPVEFURRAmEhYK",
              "ElZJREVPX0dFVF9DRUxMSU5GTxAnEhMKD0dST1VQX0FERF9WSURFTxAoEhYK",
              "EkdST1VQX0RFTEVURV9WSURFTxApEhQKEEdST1VQX1BMQVlfVklERU8QKhIV",
              "ChFHUk9VUF9QQVVTRV9WSURFTxArEhsKF0dST1VQX1NURVBGT1JXQVJEX1ZJ",
              "REVPECwSHAoYR1JPVVBfU1RFUEJBQ0tXQVJEX1ZJREVPEC0SGQoVR1JPVVBf",
              "QUREX01VTFRJX1ZJREVPEC4SHAoYR1JPVVBfREVMRVRFX01VTFRJX1ZJREVP",
              "EC8SFwoTR1JPVVBfQUREX0FMTF9WSURFTxAwEhoKFkdST1VQX0RFTEVURV9B",
              "TExfVklERU8QMRIKCgZJRF9HRVQQMhISCg5SRVNPTFVUSU9OX0dFVBAzEhIK",
              "Dk5UUF9TRVJWRVJfU0VUEDQSDgoKU1RBVFVTX0dFVBA1EgwKCFRJTUVfR0VU",
              "EDYSFAoQR1JPVVBfU1RBVFVTX0dFVBA3EhAKDFNOQVBTSE9UX0dFVBA4EhMK",
              "D1ZJREVPX1NUQVRTX0dFVBA5EhAKDFRJTUVaT05FX1NFVBA6EhEKDUZJTEVf",
              "RE9XTkxPQUQQPBIQCgxGSUxFX0lOU1RBTEwQPRIUChBJTlNUQUxMX1ZBTElE",
              "QVRFED4SFAoQUkVTVE9SRV9ERUZBVUxUUxA/Eg4KClNZU0xPR19HRVQQQBIP",
              "CgtTWVNMT0dfTUFSSxBBEhwKGFZJREVPX1NFVF9NQVhfVE9fUFJJTUFSWRBC",
              "Eh4KGlZJREVPX1NFVF9NQVhfVE9fU0VDT05EQVJZEEMSGwoXVklERU9fU0VU",
              "X01BWF9UT19JRlJBTUUQRBIZChVWSURFT19FTEVNRU5UX0NPTlRST0wQRRIW",
              "ChJWSURFT19RVUVVRV9GUkFNRVMQRhINCglBVURJT19BREQQUBIQCgxBVURJ",
              "T19ERUxFVEUQURIOCgpBVURJT19QTEFZEFISDwoLQVVESU9fUEFVU0UQUxIR",
              "Cg1BVURJT19HRVRJTkZPEFQSDwoLQVVESU9fRVZFTlQQVRIZChVBVVRIRU5U",
              "SUNBVElPTl9VUERBVEUQVhIVChFTUElOTkVSX0NPTkZJR1VSRRBXEhAKDFNQ",
              "SU5ORVJfU0hPVxBYEhkKFUVOQUJMRV9MSVZFX1RJTUVTVEFNUBBZEh8KG0NP",
              "TkZJR1VSRV9BTkFMWVRJQ1NfT1ZFUkxBWRBaEiYKIkNPTkZJR1VSRV9MQVRF",
              "TkNZX01FQVNVUkVNRU5UX01PREUQWxIUChBQVFpfTk9USUZJQ0FUSU9OEFwS",
              "GwoXQ09ORklHVVJFX0xJTkVfQ09VTlRFUlMQXRIhCh1TRVRfTElORV9DT1VO",
              "VEVSX1NUQVJUX1ZBTFVFUxBeEh4KGlNFVF9MSU5FX0NPVU5URVJfU0VMRUNU",
              "SU9OEF8SHgoaVklERU9fU0VUX0xPV19MQVRFTkNZX01PREUQYBIUChBGVFBf",
              "U0VUX1BBU1NXT1JEEGEqaQoLU3RhcnRVcE1vZGUSFgoSUFJJTUFSWV9GVUxM",
              "X0ZSQU1FEAASEgoOUFJJTUFSWV9JRlJBTUUQARIYChRTRUNPTkRBUllfRlVM",
              "TF9GUkFNRRACEhQKEFNFQ09OREFSWV9JRlJBTUUQAyr7AQoGU3RhdHVzEgYK",
              "Ak9LEAASCwoHTlVMX1BUUhAMEgsKB0lOVl9WQUwQDRINCglJTlNVRl9NRU0Q",
              "DhIKCgZJTl9VU0UQDxIOCgpOT1RfSU5fVVNFEBASDAoIVElNRV9PVVQQERIR",
              "Cg1JTVBFUk1JU1NJQkxFEBISCwoHU1lTX0VSUhAXEhIKDlJFU1BPTlNFX0VS",
              "Uk9SECcSDAoITk9TT0NLRVQQLhIQCgxESVNDT05ORUNURUQQLxINCglTRU5E",
              "RVJST1IQMBIPCgtDTURfVU5LTk9XThAxEhMKD0FQSV9WRVJTSU9OX0VSUhAy",
              "Eg0KCU5PVF9SRUFEWRAzKqMBCgVFdmVudBIOCgpFVkVOVF9OT05FEAASEgoO",
              "RVZFTlRfSElHSF9DUFUQARIUChBFVkVOVF9OT1JNQUxfQ1BVEAISGgoWRVZF",
              "TlRfSU5TVEFMTF9DT01QTEVURRADEhgKFEVWRU5UX01JTk9SX01JU01BVENI",
              "EAQSFwoTRVZFTlRfU1lTVEVNX1NUQVRVUxAFEhEKDUVWRU5UX0xPV19DUFUQ",
              "Bip4CgVFcnJvchIOCgpFUlJPUl9OT05FEAASEQoNRVJST1JfSU5TVEFMTBAB",
              "EhgKFEVSUk9SX01BSk9SX01JU01BVENIEAMSFQoRRVJST1JfVU5LTk9XTl9D",
              "TUQQBBIbChdFUlJPUl9NSU5PUl9VTlNVUFBPUlRFRBAFKqADCgpWaWRlb0V2",
              "ZW50Eg8KC1ZFVkVOVF9OT05FEAASGQoVVkVWRU5UX1NXSVRDSF9QUklNQVJZ",
              "EAESGwoXVkVWRU5UX1NXSVRDSF9TRUNPTkRBUlkQAhIcChhWRVZFTlRfU1dJ",
              "VENIX0ZVTExfRlJBTUUQAxIYChRWRVZFTlRfU1dJVENIX0lGUkFNRRAEEhkK",
              "FVZFVkVOVF9TV0lUQ0hfRElTQUJMRRAFEhgKFFZFVkVOVF9TV0lUQ0hfRU5B",
              "QkxFEAYSEwoPVkVWRU5UX1ZJREVPT1VUEAcSGgoWVkVWRU5UX0FQUF9FTkRP",
              "RlNUUkVBTRAIEhQKEFZFVkVOVF9ORVRXT1JLRE4QDRIWChJWRVZFTlRfVU5L",
              "Tk9XTl9DTUQQDxIWChJWRVZFTlRfU1RSRUFNRVZFTlQQEBIXChNWRVZFTlRf",
              "VkNFTExDSEFOR0VEEBESFAoQVkVWRU5UX1RJTUVTVEFNUBASEhQKEFZFVkVO",
              "VF9CVUZGRVJJTkcQExIgChxWRVZFTlRfTElORV9DT1VOVEVSU19DSEFOR0VE",
              "EBQqlAEKCkF1ZGlvRXZlbnQSDwoLQUVWRU5UX05PTkUQABITCg9BRVZFTlRf",
              "QVVESU9PVVQQAxIaChZBRVZFTlRfQVBQX0VORE9GU1RSRUFNEAQSFAoQQUVW",
              "RU5UX05FVFdPUktEThAJEhYKEkFFVkVOVF9VTktOT1dOX0NNRBALEhYKEkFF",
              "VkVOVF9TVFJFQU1FVkVOVBAMKssBCghWeGRFcnJvchIRCg1WWERFUlJPUl9O",
              "T05FEAASFgoSVlhERVJST1JfUlRTUEVSUk9SEAISFgoSVlhERVJST1JfSFRU",
              "UEVSUk9SEAMSGAoUVlhERVJST1JfU1RSRUFNRVJST1IQBRIZChVWWERFUlJP",
              "Ul9TVFJFQU1CVUZGRVIQBhIZChVWWERFUlJPUl9QTEFZRVJfREVBVEgQCRIU",
              "ChBWWERFUlJPUl9GQUlMVVJFEAoSFgoSVlhERVJST1JfU0lHTkFMRVJSEAsq",
              "ogEKD1JUU1BfRVJST1JfQ09ERRIbChdSVFNQX1VOS05PV05fRVJST1JfQ09E",
              "RRAAEiMKH1JUU1BfQ09OTkVDVF9GQUlMVVJFX0VSUk9SX0NPREUQARIoCiRS",
              "VFNQX05PX1VEUF9QS1RTX1JFQ0VJVkVEX0VSUk9SX0NPREUQAhIjCh9SVFNQ",
              "X1JFQ0VJVkVfRkFJTFVSRV9FUlJPUl9DT0RFEAMq0AEKEVNUUkVBTV9FUlJP",
              "Ul9DT0RFEh0KGVNUUkVBTV9VTktOT1dOX0VSUk9SX0NPREUQABI0CjBTVFJF",
              "QU1fSU5TVUZGSUNJRU5UX05FVFdPUktfQkFORFdJRFRIX0VSUk9SX0NPREUQ",
              "ARIgChxTVFJFQU1fSFdSRVNPVVJDRVNfRVhIQVVTVEVEEAISFwoTU1RSRUFN",
              "X0lOQ0FQQUJMRV9IVxADEhMKD1NUUkVBTV9CQURfREFUQRAEEhYKElNUUkVB",
              "TV9CQURfVkVSU0lPThAFKi4KD0hUVFBfRVJST1JfQ09ERRIbChdIVFRQX1VO",
              "S05PV05fRVJST1JfQ09ERRAAKjgKDVZpZGVvRW5jb2RpbmcSCAoESDI2NBAA",
              "EgkKBU1QRUc0EAESCAoESlBFRxACEggKBEgyNjUQAyo4CglUcmFuc3BvcnQS",
              "BwoDVENQEAASDwoLVURQX1VOSUNBU1QQARIRCg1VRFBfTVVMVElDQVNUEAI="));
      // The empty array means no other file descriptor is supplied, so the serialized schema can
      // only refer to its own messages; if it listed an import, the runtime could not match it and
      // building the file would fail inside this initializer.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, (root) => {
            // This assignment has to come first in the callback: every line below reads
            // Descriptor.MessageTypes, and the Descriptor property returns this field, so moving
            // it lower would make the first index access throw NullReferenceException.
            descriptor = root;
            // MessageTypes lists the file's top-level messages in the order the serialized schema
            // declares them, so index 0 here, and each index after it, is correct only while that
            // order holds; inserting a message in the schema moves every later index by one.
            internal__static_Cfg_Api_Coordinates__Descriptor = Descriptor.MessageTypes[0];
            // The table pairs the k-th name with the k-th field of the descriptor and looks up
            // properties of that name on Coordinates and Coordinates.Builder; three names here
            // cover fields 0, 1 and 2, so the list must follow the schema's field order and not
            // alphabetical or any other order.
            internal__static_Cfg_Api_Coordinates__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.Coordinates, global::elnoVex.utils.Coordinates.Builder>(internal__static_Cfg_Api_Coordinates__Descriptor,
                    new string[] { "X", "Y", "Z", });
            // Size comes from index 1 with two names, Width then Height, taken as fields 0 and 1;
            // swapping them would bind each accessor to the other field's property.
            internal__static_Cfg_Api_Size__Descriptor = Descriptor.MessageTypes[1];
            internal__static_Cfg_Api_Size__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.Size, global::elnoVex.utils.Size.Builder>(internal__static_Cfg_Api_Size__Descriptor,
                    new string[] { "Width", "Height", });
            // NormalizedCoordinates at index 2 reuses two of the three names given to Coordinates,
            // but the table is bound to its own classes, so the two types do not share accessors.
            internal__static_Cfg_Api_NormalizedCoordinates__Descriptor = Descriptor.MessageTypes[2];
            internal__static_Cfg_Api_NormalizedCoordinates__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.NormalizedCoordinates, global::elnoVex.utils.NormalizedCoordinates.Builder>(internal__static_Cfg_Api_NormalizedCoordinates__Descriptor,
                    new string[] { "X", "Y", });
            // NormalizedSize at index 3 has the same two names as Size; since each table is keyed
            // by its own message and builder types, a change to one of these lists does not affect
            // the other.
            internal__static_Cfg_Api_NormalizedSize__Descriptor = Descriptor.MessageTypes[3];
            internal__static_Cfg_Api_NormalizedSize__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.NormalizedSize, global::elnoVex.utils.NormalizedSize.Builder>(internal__static_Cfg_Api_NormalizedSize__Descriptor,
                    new string[] { "Width", "Height", });
            // PlayParams at index 4 gets Anchor, Initiate and Speed; the same three names reappear
            // at positions 3 to 5 of the VideoAdd list and 1 to 3 of the AudioAdd list, each
            // matched against that message's own properties.
            internal__static_Cfg_Api_PlayParams__Descriptor = Descriptor.MessageTypes[4];
            internal__static_Cfg_Api_PlayParams__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.PlayParams, global::elnoVex.utils.PlayParams.Builder>(internal__static_Cfg_Api_PlayParams__Descriptor,
                    new string[] { "Anchor", "Initiate", "Speed", });
            // DesktopConnect at index 5 has three names; the table only reaches the properties by
            // name and does nothing with the values they hold, so any handling of
            // EncryptedPassword happens outside this class.
            internal__static_Cfg_Api_DesktopConnect__Descriptor = Descriptor.MessageTypes[5];
            internal__static_Cfg_Api_DesktopConnect__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.DesktopConnect, global::elnoVex.utils.DesktopConnect.Builder>(internal__static_Cfg_Api_DesktopConnect__Descriptor,
                    new string[] { "IpAddress", "Port", "EncryptedPassword", });
            // LayerAdd at index 6 maps Position to field 0 and Size to field 1, with no Handle
            // name in its list.
            internal__static_Cfg_Api_LayerAdd__Descriptor = Descriptor.MessageTypes[6];
            internal__static_Cfg_Api_LayerAdd__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LayerAdd, global::elnoVex.utils.LayerAdd.Builder>(internal__static_Cfg_Api_LayerAdd__Descriptor,
                    new string[] { "Position", "Size", });
            // LayerDelete at index 7 has one name, so Handle must be the descriptor's first field
            // for the pairing to hold.
            internal__static_Cfg_Api_LayerDelete__Descriptor = Descriptor.MessageTypes[7];
            internal__static_Cfg_Api_LayerDelete__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LayerDelete, global::elnoVex.utils.LayerDelete.Builder>(internal__static_Cfg_Api_LayerDelete__Descriptor,
                    new string[] { "Handle", });
            // LayerModify at index 8 puts Handle first and then Position and Size, so Position is
            // field 1 here but field 0 in LayerAdd; copying the LayerAdd list would shift both
            // names by one and leave the third field without a property.
            internal__static_Cfg_Api_LayerModify__Descriptor = Descriptor.MessageTypes[8];
            internal__static_Cfg_Api_LayerModify__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LayerModify, global::elnoVex.utils.LayerModify.Builder>(internal__static_Cfg_Api_LayerModify__Descriptor,
                    new string[] { "Handle", "Position", "Size", });
            // GraphicSet at index 9 extends the LayerModify order with Image as field 3, so Image
            // pairs with the fourth descriptor field.
            internal__static_Cfg_Api_GraphicSet__Descriptor = Descriptor.MessageTypes[9];
            internal__static_Cfg_Api_GraphicSet__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GraphicSet, global::elnoVex.utils.GraphicSet.Builder>(internal__static_Cfg_Api_GraphicSet__Descriptor,
                    new string[] { "Handle", "Position", "Size", "Image", });
            // GraphicClear at index 10 uses exactly the three names of LayerModify in the same
            // order, but is bound to GraphicClear and its Builder.
            internal__static_Cfg_Api_GraphicClear__Descriptor = Descriptor.MessageTypes[10];
            internal__static_Cfg_Api_GraphicClear__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GraphicClear, global::elnoVex.utils.GraphicClear.Builder>(internal__static_Cfg_Api_GraphicClear__Descriptor,
                    new string[] { "Handle", "Position", "Size", });
            // GraphicClearSet at index 11 takes six names: Handle, then a ClearPosition and
            // ClearSize pair, then a SetPosition and SetSize pair, then Image as field 5.
            internal__static_Cfg_Api_GraphicClearSet__Descriptor = Descriptor.MessageTypes[11];
            internal__static_Cfg_Api_GraphicClearSet__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GraphicClearSet, global::elnoVex.utils.GraphicClearSet.Builder>(internal__static_Cfg_Api_GraphicClearSet__Descriptor,
                    new string[] { "Handle", "ClearPosition", "ClearSize", "SetPosition", "SetSize", "Image", });
            // SpinnerConfigure at index 12 lists FrameSize, Frames and Rate for fields 0 to 2.
            internal__static_Cfg_Api_SpinnerConfigure__Descriptor = Descriptor.MessageTypes[12];
            internal__static_Cfg_Api_SpinnerConfigure__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.SpinnerConfigure, global::elnoVex.utils.SpinnerConfigure.Builder>(internal__static_Cfg_Api_SpinnerConfigure__Descriptor,
                    new string[] { "FrameSize", "Frames", "Rate", });
            // SpinnerShow at index 13 starts with StreamHandle, not Handle; the lookup matches
            // property names exactly, so using the shorter name here would fail only when this
            // initializer runs.
            internal__static_Cfg_Api_SpinnerShow__Descriptor = Descriptor.MessageTypes[13];
            internal__static_Cfg_Api_SpinnerShow__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.SpinnerShow, global::elnoVex.utils.SpinnerShow.Builder>(internal__static_Cfg_Api_SpinnerShow__Descriptor,
                    new string[] { "StreamHandle", "Show", });
            // PtzNotification at index 14 takes StreamHandle, InMotion and EventTimeInMSec,
            // keeping StreamHandle as field 0 like SpinnerShow.
            internal__static_Cfg_Api_PtzNotification__Descriptor = Descriptor.MessageTypes[14];
            internal__static_Cfg_Api_PtzNotification__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.PtzNotification, global::elnoVex.utils.PtzNotification.Builder>(internal__static_Cfg_Api_PtzNotification__Descriptor,
                    new string[] { "StreamHandle", "InMotion", "EventTimeInMSec", });
            // LineCounterConfig at index 15 has two names, TypeName and LineColor.
            internal__static_Cfg_Api_LineCounterConfig__Descriptor = Descriptor.MessageTypes[15];
            internal__static_Cfg_Api_LineCounterConfig__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LineCounterConfig, global::elnoVex.utils.LineCounterConfig.Builder>(internal__static_Cfg_Api_LineCounterConfig__Descriptor,
                    new string[] { "TypeName", "LineColor", });
            // ConfigureLineCounters at index 16 has a second name equal to the class name at index
            // 15; here it names a property of ConfigureLineCounters and is resolved on that class,
            // not on LineCounterConfig.
            internal__static_Cfg_Api_ConfigureLineCounters__Descriptor = Descriptor.MessageTypes[16];
            internal__static_Cfg_Api_ConfigureLineCounters__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.ConfigureLineCounters, global::elnoVex.utils.ConfigureLineCounters.Builder>(internal__static_Cfg_Api_ConfigureLineCounters__Descriptor,
                    new string[] { "StreamHandle", "LineCounterConfig", });
            // LineCounterStartValues at index 17 pairs StreamHandle with field 0 and
            // StartTimeMetadata with field 1.
            internal__static_Cfg_Api_LineCounterStartValues__Descriptor = Descriptor.MessageTypes[17];
            internal__static_Cfg_Api_LineCounterStartValues__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LineCounterStartValues, global::elnoVex.utils.LineCounterStartValues.Builder>(internal__static_Cfg_Api_LineCounterStartValues__Descriptor,
                    new string[] { "StreamHandle", "StartTimeMetadata", });
            // LineCounterSelection at index 18 uses GUID in capitals; reflection lookup is
            // case-sensitive, so the property on both LineCounterSelection and its Builder must be
            // spelled the same way.
            internal__static_Cfg_Api_LineCounterSelection__Descriptor = Descriptor.MessageTypes[18];
            internal__static_Cfg_Api_LineCounterSelection__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LineCounterSelection, global::elnoVex.utils.LineCounterSelection.Builder>(internal__static_Cfg_Api_LineCounterSelection__Descriptor,
                    new string[] { "StreamHandle", "GUID", "IsSelected", });
            // VideoAdd at index 19 has 19 names; tracing the pairing, field 0 is Url, field 7 is
            // Handle and field 18 is Metadataurl, so unlike most messages here Handle is not the
            // first entry, and adding a field anywhere but the end shifts every name after it.
            internal__static_Cfg_Api_VideoAdd__Descriptor = Descriptor.MessageTypes[19];
            internal__static_Cfg_Api_VideoAdd__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoAdd, global::elnoVex.utils.VideoAdd.Builder>(internal__static_Cfg_Api_VideoAdd__Descriptor,
                    new string[] { "Url", "Position", "Size", "Anchor", "Initiate", "Speed", "Rotation", "Handle", "XmlPipeline", "Secondaryurl", "Sumode", "ForceTcp", "EncryptedAuth", "PullRateMs", "EnableGpuDecode", "StretchToFit", "AllowBuffering", "EnableLiveTimestamp", "Metadataurl", });
            // VideoStop at index 20 holds a single Handle name.
            internal__static_Cfg_Api_VideoStop__Descriptor = Descriptor.MessageTypes[20];
            internal__static_Cfg_Api_VideoStop__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoStop, global::elnoVex.utils.VideoStop.Builder>(internal__static_Cfg_Api_VideoStop__Descriptor,
                    new string[] { "Handle", });
            // EnableLiveTimestamp at index 21 is a class whose name matches the property name at
            // position 17 of the VideoAdd list; the two are resolved separately and are not linked
            // by this table.
            internal__static_Cfg_Api_EnableLiveTimestamp__Descriptor = Descriptor.MessageTypes[21];
            internal__static_Cfg_Api_EnableLiveTimestamp__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.EnableLiveTimestamp, global::elnoVex.utils.EnableLiveTimestamp.Builder>(internal__static_Cfg_Api_EnableLiveTimestamp__Descriptor,
                    new string[] { "Handle", "Enabled", });
            // ConfigureAnalyticsOverlay at index 22 lists Handle, MotionEnabled and DrawingEnabled
            // as fields 0 to 2.
            internal__static_Cfg_Api_ConfigureAnalyticsOverlay__Descriptor = Descriptor.MessageTypes[22];
            internal__static_Cfg_Api_ConfigureAnalyticsOverlay__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.ConfigureAnalyticsOverlay, global::elnoVex.utils.ConfigureAnalyticsOverlay.Builder>(internal__static_Cfg_Api_ConfigureAnalyticsOverlay__Descriptor,
                    new string[] { "Handle", "MotionEnabled", "DrawingEnabled", });
            // ConfigureLatencyMeasurementMode at index 23 has the same two names as
            // EnableLiveTimestamp, Handle then Enabled, in its own table.
            internal__static_Cfg_Api_ConfigureLatencyMeasurementMode__Descriptor = Descriptor.MessageTypes[23];
            internal__static_Cfg_Api_ConfigureLatencyMeasurementMode__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.ConfigureLatencyMeasurementMode, global::elnoVex.utils.ConfigureLatencyMeasurementMode.Builder>(internal__static_Cfg_Api_ConfigureLatencyMeasurementMode__Descriptor,
                    new string[] { "Handle", "Enabled", });
            // VideoElementControl at index 24 has four names ending with Length and Data; Length
            // here is a message property resolved like any other, with no link to the size of Data
            // in this code.
            internal__static_Cfg_Api_VideoElementControl__Descriptor = Descriptor.MessageTypes[24];
            internal__static_Cfg_Api_VideoElementControl__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoElementControl, global::elnoVex.utils.VideoElementControl.Builder>(internal__static_Cfg_Api_VideoElementControl__Descriptor,
                    new string[] { "Handle", "ElementId", "Length", "Data", });
            // VideoDelete at index 25 again has only Handle.
            internal__static_Cfg_Api_VideoDelete__Descriptor = Descriptor.MessageTypes[25];
            internal__static_Cfg_Api_VideoDelete__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoDelete, global::elnoVex.utils.VideoDelete.Builder>(internal__static_Cfg_Api_VideoDelete__Descriptor,
                    new string[] { "Handle", });
            // VideoModify at index 26 repeats the Handle, Url, Position, Size start and adds
            // CropPosition and CropSize as fields 4 and 5; note that Url is field 1 here but field
            // 0 in VideoAdd.
            internal__static_Cfg_Api_VideoModify__Descriptor = Descriptor.MessageTypes[26];
            internal__static_Cfg_Api_VideoModify__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoModify, global::elnoVex.utils.VideoModify.Builder>(internal__static_Cfg_Api_VideoModify__Descriptor,
                    new string[] { "Handle", "Url", "Position", "Size", "CropPosition", "CropSize", });
            // VideoCellChange at index 27 has no Handle, so its field 0 pairs with Position and
            // fields 2 and 3 with the Crop names.
            internal__static_Cfg_Api_VideoCellChange__Descriptor = Descriptor.MessageTypes[27];
            internal__static_Cfg_Api_VideoCellChange__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoCellChange, global::elnoVex.utils.VideoCellChange.Builder>(internal__static_Cfg_Api_VideoCellChange__Descriptor,
                    new string[] { "Position", "Size", "CropPosition", "CropSize", });
            // VideoPlay at index 28 spells the second name Playparams with a lower-case p, which
            // must match the property exactly; the class it carries is PlayParams with a capital
            // P.
            internal__static_Cfg_Api_VideoPlay__Descriptor = Descriptor.MessageTypes[28];
            internal__static_Cfg_Api_VideoPlay__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoPlay, global::elnoVex.utils.VideoPlay.Builder>(internal__static_Cfg_Api_VideoPlay__Descriptor,
                    new string[] { "Handle", "Playparams", });
            // VideoPause at index 29 keeps just Handle.
            internal__static_Cfg_Api_VideoPause__Descriptor = Descriptor.MessageTypes[29];
            internal__static_Cfg_Api_VideoPause__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoPause, global::elnoVex.utils.VideoPause.Builder>(internal__static_Cfg_Api_VideoPause__Descriptor,
                    new string[] { "Handle", });
            // VideoSetLowLatencyMode at index 30 starts with StreamHandle like the spinner and
            // line counter messages, not Handle, followed by LowLatency.
            internal__static_Cfg_Api_VideoSetLowLatencyMode__Descriptor = Descriptor.MessageTypes[30];
            internal__static_Cfg_Api_VideoSetLowLatencyMode__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoSetLowLatencyMode, global::elnoVex.utils.VideoSetLowLatencyMode.Builder>(internal__static_Cfg_Api_VideoSetLowLatencyMode__Descriptor,
                    new string[] { "StreamHandle", "LowLatency", });
            // VideoSnapshot at index 31 pairs Handle with field 0 and ResSize with field 1.
            internal__static_Cfg_Api_VideoSnapshot__Descriptor = Descriptor.MessageTypes[31];
            internal__static_Cfg_Api_VideoSnapshot__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoSnapshot, global::elnoVex.utils.VideoSnapshot.Builder>(internal__static_Cfg_Api_VideoSnapshot__Descriptor,
                    new string[] { "Handle", "ResSize", });
            // VideoStepForward at index 32 and VideoStepBackward at index 33 both take Handle and
            // Anchor, each bound to its own classes.
            internal__static_Cfg_Api_VideoStepForward__Descriptor = Descriptor.MessageTypes[32];
            internal__static_Cfg_Api_VideoStepForward__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoStepForward, global::elnoVex.utils.VideoStepForward.Builder>(internal__static_Cfg_Api_VideoStepForward__Descriptor,
                    new string[] { "Handle", "Anchor", });
            internal__static_Cfg_Api_VideoStepBackward__Descriptor = Descriptor.MessageTypes[33];
            internal__static_Cfg_Api_VideoStepBackward__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoStepBackward, global::elnoVex.utils.VideoStepBackward.Builder>(internal__static_Cfg_Api_VideoStepBackward__Descriptor,
                    new string[] { "Handle", "Anchor", });
            // VideoOverlay at index 34 has eight names that capitalize only the first letter, such
            // as Shoulddisplay and Bkgndopacity; these strings must match the property names as
            // written, not a camel-cased form.
            internal__static_Cfg_Api_VideoOverlay__Descriptor = Descriptor.MessageTypes[34];
            internal__static_Cfg_Api_VideoOverlay__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoOverlay, global::elnoVex.utils.VideoOverlay.Builder>(internal__static_Cfg_Api_VideoOverlay__Descriptor,
                    new string[] { "Handle", "Shoulddisplay", "Rightmargin", "Textrgb", "Bkgndrgb", "Bkgndopacity", "Widgetheight", "Timeformat", });
            // VideoRotate at index 35 takes Handle and Rotation; Rotation is also field 6 of
            // VideoAdd, resolved separately there.
            internal__static_Cfg_Api_VideoRotate__Descriptor = Descriptor.MessageTypes[35];
            internal__static_Cfg_Api_VideoRotate__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoRotate, global::elnoVex.utils.VideoRotate.Builder>(internal__static_Cfg_Api_VideoRotate__Descriptor,
                    new string[] { "Handle", "Rotation", });
            // VideoQueueFrames at index 36 uses the same two names as VideoPlay, Handle then
            // Playparams.
            internal__static_Cfg_Api_VideoQueueFrames__Descriptor = Descriptor.MessageTypes[36];
            internal__static_Cfg_Api_VideoQueueFrames__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoQueueFrames, global::elnoVex.utils.VideoQueueFrames.Builder>(internal__static_Cfg_Api_VideoQueueFrames__Descriptor,
                    new string[] { "Handle", "Playparams", });
            // LayerRaise at index 37 has one Handle name.
            internal__static_Cfg_Api_LayerRaise__Descriptor = Descriptor.MessageTypes[37];
            internal__static_Cfg_Api_LayerRaise__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LayerRaise, global::elnoVex.utils.LayerRaise.Builder>(internal__static_Cfg_Api_LayerRaise__Descriptor,
                    new string[] { "Handle", });
            // GetVideoInfo, GetVideoStats and GetVideoCellInfo sit at indices 38, 39 and 40, each
            // with a one-name Handle list.
            internal__static_Cfg_Api_GetVideoInfo__Descriptor = Descriptor.MessageTypes[38];
            internal__static_Cfg_Api_GetVideoInfo__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GetVideoInfo, global::elnoVex.utils.GetVideoInfo.Builder>(internal__static_Cfg_Api_GetVideoInfo__Descriptor,
                    new string[] { "Handle", });
            internal__static_Cfg_Api_GetVideoStats__Descriptor = Descriptor.MessageTypes[39];
            internal__static_Cfg_Api_GetVideoStats__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GetVideoStats, global::elnoVex.utils.GetVideoStats.Builder>(internal__static_Cfg_Api_GetVideoStats__Descriptor,
                    new string[] { "Handle", });
            internal__static_Cfg_Api_GetVideoCellInfo__Descriptor = Descriptor.MessageTypes[40];
            internal__static_Cfg_Api_GetVideoCellInfo__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GetVideoCellInfo, global::elnoVex.utils.GetVideoCellInfo.Builder>(internal__static_Cfg_Api_GetVideoCellInfo__Descriptor,
                    new string[] { "Handle", });
            // NTPServerSet at index 41 has three names, Ntp1 to Ntp3, paired in that order with
            // fields 0 to 2.
            internal__static_Cfg_Api_NTPServerSet__Descriptor = Descriptor.MessageTypes[41];
            internal__static_Cfg_Api_NTPServerSet__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.NTPServerSet, global::elnoVex.utils.NTPServerSet.Builder>(internal__static_Cfg_Api_NTPServerSet__Descriptor,
                    new string[] { "Ntp1", "Ntp2", "Ntp3", });
            // GroupModification at index 42 and GroupModificationMulti at index 43 both list only
            // Handle; the runtime picks a single-value or list accessor from each descriptor
            // field, so the same name can stand for different field shapes in the two messages.
            internal__static_Cfg_Api_GroupModification__Descriptor = Descriptor.MessageTypes[42];
            internal__static_Cfg_Api_GroupModification__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GroupModification, global::elnoVex.utils.GroupModification.Builder>(internal__static_Cfg_Api_GroupModification__Descriptor,
                    new string[] { "Handle", });
            internal__static_Cfg_Api_GroupModificationMulti__Descriptor = Descriptor.MessageTypes[43];
            internal__static_Cfg_Api_GroupModificationMulti__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GroupModificationMulti, global::elnoVex.utils.GroupModificationMulti.Builder>(internal__static_Cfg_Api_GroupModificationMulti__Descriptor,
                    new string[] { "Handle", });
            // GroupPlay at index 44 has no Handle at all; its only name, Playparams, pairs with
            // field 0.
            internal__static_Cfg_Api_GroupPlay__Descriptor = Descriptor.MessageTypes[44];
            internal__static_Cfg_Api_GroupPlay__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GroupPlay, global::elnoVex.utils.GroupPlay.Builder>(internal__static_Cfg_Api_GroupPlay__Descriptor,
                    new string[] { "Playparams", });
            // GroupStepForward at index 45 and GroupStepBackward at index 46 each take only
            // Anchor, the second name of the per-video step messages.
            internal__static_Cfg_Api_GroupStepForward__Descriptor = Descriptor.MessageTypes[45];
            internal__static_Cfg_Api_GroupStepForward__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GroupStepForward, global::elnoVex.utils.GroupStepForward.Builder>(internal__static_Cfg_Api_GroupStepForward__Descriptor,
                    new string[] { "Anchor", });
            internal__static_Cfg_Api_GroupStepBackward__Descriptor = Descriptor.MessageTypes[46];
            internal__static_Cfg_Api_GroupStepBackward__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GroupStepBackward, global::elnoVex.utils.GroupStepBackward.Builder>(internal__static_Cfg_Api_GroupStepBackward__Descriptor,
                    new string[] { "Anchor", });
            // TimeZoneSet at index 47 has one name, Tz, paired with field 0.
            internal__static_Cfg_Api_TimeZoneSet__Descriptor = Descriptor.MessageTypes[47];
            internal__static_Cfg_Api_TimeZoneSet__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.TimeZoneSet, global::elnoVex.utils.TimeZoneSet.Builder>(internal__static_Cfg_Api_TimeZoneSet__Descriptor,
                    new string[] { "Tz", });
            // TSStatus at index 48 has 13 names; LayerIds and VideoIds are positions 6 and 7,
            // while AudioStreamCount and AudioIds come last at 11 and 12 rather than beside the
            // video counts.
            internal__static_Cfg_Api_TSStatus__Descriptor = Descriptor.MessageTypes[48];
            internal__static_Cfg_Api_TSStatus__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.TSStatus, global::elnoVex.utils.TSStatus.Builder>(internal__static_Cfg_Api_TSStatus__Descriptor,
                    new string[] { "LockStatus", "LockOwner", "ConfigurationStatus", "LayerCount", "VideoStreamCount", "CPULoad", "LayerIds", "VideoIds", "DesktopConnected", "ApiVersion", "SystemVersion", "AudioStreamCount", "AudioIds", });
            // TSGroupStatus at index 49 uses the plural Handles, unlike the Handle name used
            // elsewhere.
            internal__static_Cfg_Api_TSGroupStatus__Descriptor = Descriptor.MessageTypes[49];
            internal__static_Cfg_Api_TSGroupStatus__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.TSGroupStatus, global::elnoVex.utils.TSGroupStatus.Builder>(internal__static_Cfg_Api_TSGroupStatus__Descriptor,
                    new string[] { "Handles", });
            // FileDownload at index 50 lists ChecksumPath before FilePath, so ChecksumPath is
            // field 0.
            internal__static_Cfg_Api_FileDownload__Descriptor = Descriptor.MessageTypes[50];
            internal__static_Cfg_Api_FileDownload__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.FileDownload, global::elnoVex.utils.FileDownload.Builder>(internal__static_Cfg_Api_FileDownload__Descriptor,
                    new string[] { "ChecksumPath", "FilePath", });
            // FileInstall at index 51 and SyslogMark at index 52 each take one name, FileName and
            // Tag.
            internal__static_Cfg_Api_FileInstall__Descriptor = Descriptor.MessageTypes[51];
            internal__static_Cfg_Api_FileInstall__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.FileInstall, global::elnoVex.utils.FileInstall.Builder>(internal__static_Cfg_Api_FileInstall__Descriptor,
                    new string[] { "FileName", });
            internal__static_Cfg_Api_SyslogMark__Descriptor = Descriptor.MessageTypes[52];
            internal__static_Cfg_Api_SyslogMark__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.SyslogMark, global::elnoVex.utils.SyslogMark.Builder>(internal__static_Cfg_Api_SyslogMark__Descriptor,
                    new string[] { "Tag", });
            // VideoSetMaxToPrimary, VideoSetMaxToSecondary and VideoSetMaxToIFrame follow at
            // indices 53, 54 and 55, each with a one-name Handle list.
            internal__static_Cfg_Api_VideoSetMaxToPrimary__Descriptor = Descriptor.MessageTypes[53];
            internal__static_Cfg_Api_VideoSetMaxToPrimary__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoSetMaxToPrimary, global::elnoVex.utils.VideoSetMaxToPrimary.Builder>(internal__static_Cfg_Api_VideoSetMaxToPrimary__Descriptor,
                    new string[] { "Handle", });
            internal__static_Cfg_Api_VideoSetMaxToSecondary__Descriptor = Descriptor.MessageTypes[54];
            internal__static_Cfg_Api_VideoSetMaxToSecondary__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoSetMaxToSecondary, global::elnoVex.utils.VideoSetMaxToSecondary.Builder>(internal__static_Cfg_Api_VideoSetMaxToSecondary__Descriptor,
                    new string[] { "Handle", });
            internal__static_Cfg_Api_VideoSetMaxToIFrame__Descriptor = Descriptor.MessageTypes[55];
            internal__static_Cfg_Api_VideoSetMaxToIFrame__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoSetMaxToIFrame, global::elnoVex.utils.VideoSetMaxToIFrame.Builder>(internal__static_Cfg_Api_VideoSetMaxToIFrame__Descriptor,
                    new string[] { "Handle", });
            // AudioAdd at index 56 has six names that echo part of VideoAdd (Url, the three play
            // names, XmlPipeline, ForceTcp) but with no Position, Size or Handle, so positions
            // differ: ForceTcp is field 5 here and field 11 in VideoAdd.
            internal__static_Cfg_Api_AudioAdd__Descriptor = Descriptor.MessageTypes[56];
            internal__static_Cfg_Api_AudioAdd__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.AudioAdd, global::elnoVex.utils.AudioAdd.Builder>(internal__static_Cfg_Api_AudioAdd__Descriptor,
                    new string[] { "Url", "Anchor", "Initiate", "Speed", "XmlPipeline", "ForceTcp", });
            // AudioDelete at index 57 has a single Handle name.
            internal__static_Cfg_Api_AudioDelete__Descriptor = Descriptor.MessageTypes[57];
            internal__static_Cfg_Api_AudioDelete__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.AudioDelete, global::elnoVex.utils.AudioDelete.Builder>(internal__static_Cfg_Api_AudioDelete__Descriptor,
                    new string[] { "Handle", });
            // AudioPlay at index 58 mirrors VideoPlay with Handle and Playparams.
            internal__static_Cfg_Api_AudioPlay__Descriptor = Descriptor.MessageTypes[58];
            internal__static_Cfg_Api_AudioPlay__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.AudioPlay, global::elnoVex.utils.AudioPlay.Builder>(internal__static_Cfg_Api_AudioPlay__Descriptor,
                    new string[] { "Handle", "Playparams", });
            // AudioPause at index 59 and GetAudioInfo at index 60 each keep a one-name Handle
            // list.
            internal__static_Cfg_Api_AudioPause__Descriptor = Descriptor.MessageTypes[59];
            internal__static_Cfg_Api_AudioPause__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.AudioPause, global::elnoVex.utils.AudioPause.Builder>(internal__static_Cfg_Api_AudioPause__Descriptor,
                    new string[] { "Handle", });
            internal__static_Cfg_Api_GetAudioInfo__Descriptor = Descriptor.MessageTypes[60];
            internal__static_Cfg_Api_GetAudioInfo__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.GetAudioInfo, global::elnoVex.utils.GetAudioInfo.Builder>(internal__static_Cfg_Api_GetAudioInfo__Descriptor,
                    new string[] { "Handle", });
            // AuthenticationUpdate at index 61 has only EncryptedAuth, the same name as position
            // 12 of the VideoAdd list.
            internal__static_Cfg_Api_AuthenticationUpdate__Descriptor = Descriptor.MessageTypes[61];
            internal__static_Cfg_Api_AuthenticationUpdate__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.AuthenticationUpdate, global::elnoVex.utils.AuthenticationUpdate.Builder>(internal__static_Cfg_Api_AuthenticationUpdate__Descriptor,
                    new string[] { "EncryptedAuth", });
            // VideoStats at index 62 has 20 names; Bitrate pairs with field 0, the run of names
            // ending in InUSec fills positions 7 to 15, and AvgFrameLatenessInUSec is field 19.
            internal__static_Cfg_Api_VideoStats__Descriptor = Descriptor.MessageTypes[62];
            internal__static_Cfg_Api_VideoStats__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoStats, global::elnoVex.utils.VideoStats.Builder>(internal__static_Cfg_Api_VideoStats__Descriptor,
                    new string[] { "Bitrate", "NumLostPackets", "CurrentMode", "RtxCount", "IsGpuAccelerationEnabled", "IsIFrameOnlyMode", "DecodedFramerate", "VxdStartTimeInUSec", "RtspConnectStartTimeInUSec", "RtspCommStartTimeInUSec", "RtspPlay1TimeInUSec", "RtspPlay2TimeInUSec", "FirstPacketTimeInUSec", "FirstIFrameStartTimeInUSec", "FirstIFrameEndTimeInUSec", "FirstFrameTimeInUSec", "PipelineLatencyInMSec", "RenderedFramerate", "LateFramesRatio", "AvgFrameLatenessInUSec", });
            // Timestamp at index 63 has one name, TimeInMs; Buffering at index 64 reuses it as
            // field 0 before PercentFull and SelfBlocked.
            internal__static_Cfg_Api_Timestamp__Descriptor = Descriptor.MessageTypes[63];
            internal__static_Cfg_Api_Timestamp__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.Timestamp, global::elnoVex.utils.Timestamp.Builder>(internal__static_Cfg_Api_Timestamp__Descriptor,
                    new string[] { "TimeInMs", });
            internal__static_Cfg_Api_Buffering__Descriptor = Descriptor.MessageTypes[64];
            internal__static_Cfg_Api_Buffering__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.Buffering, global::elnoVex.utils.Buffering.Builder>(internal__static_Cfg_Api_Buffering__Descriptor,
                    new string[] { "TimeInMs", "PercentFull", "SelfBlocked", });
            // LineCounter at index 65 takes GUID and Count, with GUID spelled in capitals as in
            // LineCounterSelection.
            internal__static_Cfg_Api_LineCounter__Descriptor = Descriptor.MessageTypes[65];
            internal__static_Cfg_Api_LineCounter__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.LineCounter, global::elnoVex.utils.LineCounter.Builder>(internal__static_Cfg_Api_LineCounter__Descriptor,
                    new string[] { "GUID", "Count", });
            // VideoInfo at index 66 has nine names; Dims is field 0, ClientPortMin and
            // ClientPortMax are fields 5 and 6, and EncodingProfile is field 8.
            internal__static_Cfg_Api_VideoInfo__Descriptor = Descriptor.MessageTypes[66];
            internal__static_Cfg_Api_VideoInfo__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.VideoInfo, global::elnoVex.utils.VideoInfo.Builder>(internal__static_Cfg_Api_VideoInfo__Descriptor,
                    new string[] { "Dims", "FrameRate", "Url", "Transport", "MulticastGroup", "ClientPortMin", "ClientPortMax", "Encoding", "EncodingProfile", });
            // ErrorInfo at index 67 lists ErrorCode first and RequestTimestamp last as field 4.
            internal__static_Cfg_Api_ErrorInfo__Descriptor = Descriptor.MessageTypes[67];
            internal__static_Cfg_Api_ErrorInfo__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.ErrorInfo, global::elnoVex.utils.ErrorInfo.Builder>(internal__static_Cfg_Api_ErrorInfo__Descriptor,
                    new string[] { "ErrorCode", "DebugInfo", "RequestMessage", "ResponseMessage", "RequestTimestamp", });
            // FtpSetPassword at index 68 uses EncryptedPassword, the same name as field 2 of
            // DesktopConnect, in a one-name list.
            internal__static_Cfg_Api_FtpSetPassword__Descriptor = Descriptor.MessageTypes[68];
            internal__static_Cfg_Api_FtpSetPassword__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.FtpSetPassword, global::elnoVex.utils.FtpSetPassword.Builder>(internal__static_Cfg_Api_FtpSetPassword__Descriptor,
                    new string[] { "EncryptedPassword", });
            // Msg at index 69 has 56 names; MsgId and Cmd are fields 0 and 1, DesktopConnect is
            // field 2 and FtpSetPassword is field 55. Syslogmark is written with a lower-case m,
            // unlike the class SyslogMark, so the string follows the Msg property name.
            internal__static_Cfg_Api_Msg__Descriptor = Descriptor.MessageTypes[69];
            internal__static_Cfg_Api_Msg__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.Msg, global::elnoVex.utils.Msg.Builder>(internal__static_Cfg_Api_Msg__Descriptor,
                    new string[] { "MsgId", "Cmd", "DesktopConnect", "LayerAdd", "LayerDelete", "LayerModify", "GraphicSet", "GraphicClear", "GraphicClearSet", "VideoAdd", "VideoDelete", "VideoModify", "VideoPause", "VideoPlay", "GetVideoInfo", "LayerRaise", "NTPServerSet", "GroupModification", "GroupPlay", "FileDownload", "FileInstall", "VideoSnapshot", "VideoStepForward", "VideoStepBackward", "GroupStepForward", "GroupStepBackward", "GroupModificationMulti", "VideoOverlay", "GetVideoStats", "Syslogmark", "TimeZoneSet", "VideoSetMaxToPrimary", "VideoSetMaxToSecondary", "VideoSetMaxToIFrame", "VideoElementControl", "VideoRotate", "VideoQueueFrames", "AudioAdd", "AudioDelete", "AudioPause", "AudioPlay", "GetAudioInfo", "GetVideoCellInfo", "AuthenticationUpdate", "SpinnerConfigure", "SpinnerShow", "VideoStop", "EnableLiveTimestamp", "ConfigureAnalyticsOverlay", "ConfigureLatencyMeasurementMode", "PtzNotification", "ConfigureLineCounters", "LineCounterStartValues", "LineCounterSelection", "VideoSetLowLatencyMode", "FtpSetPassword", });
            // ResponseMsg at index 70 is the last MessageTypes entry read; its 19 names run from
            // MsgId to LineCounters, with Tsstatus and Tsgroupstatus in lower case after the first
            // letter.
            internal__static_Cfg_Api_ResponseMsg__Descriptor = Descriptor.MessageTypes[70];
            internal__static_Cfg_Api_ResponseMsg__FieldAccessorTable = 
                new pb::FieldAccess.FieldAccessorTable<global::elnoVex.utils.ResponseMsg, global::elnoVex.utils.ResponseMsg.Builder>(internal__static_Cfg_Api_ResponseMsg__Descriptor,
                    new string[] { "MsgId", "Cmd", "Status", "Handle", "Dims", "Name", "Tsstatus", "Value", "SingleValue", "LongIntValue", "Tsgroupstatus", "VideoElementData", "VideoCellChange", "VideoStats", "VideoInfo", "ErrorInfo", "Timestamp", "Buffering", "LineCounters", });
            // The callback's return value is an extension registry for the runtime; null means
            // none is supplied, which fits a schema for which RegisterAllExtensions adds nothing.
            return null;
          });
    }
    #endregion
    #region Extensions
    /// <summary>
    /// Has no body, so the registry passed in comes back unchanged; it can be called any number of
    /// times, including with a registry shared with other schemas.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
  }
  #endregion
  
}
#endregion Designer generated code
