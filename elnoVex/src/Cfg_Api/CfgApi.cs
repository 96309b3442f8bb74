/*
 * Builds the protocol-buffer schema for the Cfg_Api command set at run time and links it to the C#
 * message classes in this namespace. The first time any static member is touched, the static
 * constructor turns an embedded Base64 blob into bytes and hands them to the Protocol Buffers
 * library. The library parses the bytes into a FileDescriptor and passes it back through a
 * callback. That callback stores the root, then walks the message types by index. For each type it
 * records the MessageDescriptor and a FieldAccessorTable that binds the type's fields to the
 * property names of its message and builder classes. Every static field is internal and is written
 * only inside that callback, so the whole set is complete, or type initialization has failed,
 * before other code in the assembly can read any of it.
 */
namespace Cfg_Api {
  /// <summary>
  /// With Just My Code enabled, a debugger treats every member here as non-user code and steps over
  /// it, including the long static constructor, instead of stopping inside. The class is static and
  /// has no instance state; all of its data is the shared schema built once per application domain.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public static class CfgApi {
    #region Static variables
    /// <summary>
    /// Each message type gets two fields: its MessageDescriptor and a FieldAccessorTable whose
    /// generic arguments tie it to the message class and that class's Builder. All 116 fields start
    /// as null and are set only by the assigner delegate in the static constructor, in the same
    /// order as they are declared. The descriptor in each pair comes from one index of the file's
    /// message types, and the table built from it must use that same descriptor.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_Coordinates__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.Coordinates, global::Cfg_Api.Coordinates.Builder> internal__static_Cfg_Api_Coordinates__FieldAccessorTable;
    /// <summary>
    /// Size and NormalizedSize, two pairs further down, list the same property names but are
    /// separate types. Each has its own descriptor and its own table, so a change to one never
    /// reaches the other.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_Size__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.Size, global::Cfg_Api.Size.Builder> internal__static_Cfg_Api_Size__FieldAccessorTable;
    /// <summary>
    /// NormalizedCoordinates sits at index 2 and has only two named fields. Coordinates at index 0
    /// has three, so the two types cannot share a table even though their leading names agree.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_NormalizedCoordinates__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.NormalizedCoordinates, global::Cfg_Api.NormalizedCoordinates.Builder> internal__static_Cfg_Api_NormalizedCoordinates__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_NormalizedSize__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.NormalizedSize, global::Cfg_Api.NormalizedSize.Builder> internal__static_Cfg_Api_NormalizedSize__FieldAccessorTable;
    /// <summary>
    /// PlayParams has its own descriptor because several other types hold it as a single property
    /// named Playparams instead of repeating its fields. The play-related types further down depend
    /// on this pair through their own tables.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_PlayParams__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.PlayParams, global::Cfg_Api.PlayParams.Builder> internal__static_Cfg_Api_PlayParams__FieldAccessorTable;
    /// <summary>
    /// DesktopConnect is index 5. Its table is built with three property names, one of them a
    /// password field held in the encrypted form its name suggests.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_DesktopConnect__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.DesktopConnect, global::Cfg_Api.DesktopConnect.Builder> internal__static_Cfg_Api_DesktopConnect__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_LayerAdd__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.LayerAdd, global::Cfg_Api.LayerAdd.Builder> internal__static_Cfg_Api_LayerAdd__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_LayerDelete__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.LayerDelete, global::Cfg_Api.LayerDelete.Builder> internal__static_Cfg_Api_LayerDelete__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_LayerModify__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.LayerModify, global::Cfg_Api.LayerModify.Builder> internal__static_Cfg_Api_LayerModify__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GraphicSet__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GraphicSet, global::Cfg_Api.GraphicSet.Builder> internal__static_Cfg_Api_GraphicSet__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GraphicClear__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GraphicClear, global::Cfg_Api.GraphicClear.Builder> internal__static_Cfg_Api_GraphicClear__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GraphicClearSet__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GraphicClearSet, global::Cfg_Api.GraphicClearSet.Builder> internal__static_Cfg_Api_GraphicClearSet__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_SpinnerConfigure__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.SpinnerConfigure, global::Cfg_Api.SpinnerConfigure.Builder> internal__static_Cfg_Api_SpinnerConfigure__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_SpinnerShow__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.SpinnerShow, global::Cfg_Api.SpinnerShow.Builder> internal__static_Cfg_Api_SpinnerShow__FieldAccessorTable;
    /// <summary>
    /// VideoAdd's table has the most names of any type except the two envelope types, Msg and
    /// ResponseMsg, so it is the most sensitive to a mismatch between the name array and the
    /// class's properties.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoAdd__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoAdd, global::Cfg_Api.VideoAdd.Builder> internal__static_Cfg_Api_VideoAdd__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoElementControl__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoElementControl, global::Cfg_Api.VideoElementControl.Builder> internal__static_Cfg_Api_VideoElementControl__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoDelete__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoDelete, global::Cfg_Api.VideoDelete.Builder> internal__static_Cfg_Api_VideoDelete__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoModify__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoModify, global::Cfg_Api.VideoModify.Builder> internal__static_Cfg_Api_VideoModify__FieldAccessorTable;
    /// <summary>
    /// VideoCellChange is not named among Msg's properties. It appears as a property of
    /// ResponseMsg, and its descriptor is filled from index 18 like any other type.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoCellChange__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoCellChange, global::Cfg_Api.VideoCellChange.Builder> internal__static_Cfg_Api_VideoCellChange__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoPlay__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoPlay, global::Cfg_Api.VideoPlay.Builder> internal__static_Cfg_Api_VideoPlay__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoPause__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoPause, global::Cfg_Api.VideoPause.Builder> internal__static_Cfg_Api_VideoPause__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoSnapshot__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoSnapshot, global::Cfg_Api.VideoSnapshot.Builder> internal__static_Cfg_Api_VideoSnapshot__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoStepForward__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoStepForward, global::Cfg_Api.VideoStepForward.Builder> internal__static_Cfg_Api_VideoStepForward__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoStepBackward__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoStepBackward, global::Cfg_Api.VideoStepBackward.Builder> internal__static_Cfg_Api_VideoStepBackward__FieldAccessorTable;
    /// <summary>
    /// VideoOverlay is index 24. Its table carries eight property names written as single
    /// run-together words, and those spellings must match the class exactly.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoOverlay__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoOverlay, global::Cfg_Api.VideoOverlay.Builder> internal__static_Cfg_Api_VideoOverlay__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoRotate__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoRotate, global::Cfg_Api.VideoRotate.Builder> internal__static_Cfg_Api_VideoRotate__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoQueueFrames__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoQueueFrames, global::Cfg_Api.VideoQueueFrames.Builder> internal__static_Cfg_Api_VideoQueueFrames__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_LayerRaise__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.LayerRaise, global::Cfg_Api.LayerRaise.Builder> internal__static_Cfg_Api_LayerRaise__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GetVideoInfo__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GetVideoInfo, global::Cfg_Api.GetVideoInfo.Builder> internal__static_Cfg_Api_GetVideoInfo__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GetVideoStats__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GetVideoStats, global::Cfg_Api.GetVideoStats.Builder> internal__static_Cfg_Api_GetVideoStats__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GetVideoCellInfo__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GetVideoCellInfo, global::Cfg_Api.GetVideoCellInfo.Builder> internal__static_Cfg_Api_GetVideoCellInfo__FieldAccessorTable;
    /// <summary>
    /// NTPServerSet is index 31. Its table lists three numbered server properties in ascending
    /// order.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_NTPServerSet__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.NTPServerSet, global::Cfg_Api.NTPServerSet.Builder> internal__static_Cfg_Api_NTPServerSet__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GroupModification__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GroupModification, global::Cfg_Api.GroupModification.Builder> internal__static_Cfg_Api_GroupModification__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GroupModificationMulti__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GroupModificationMulti, global::Cfg_Api.GroupModificationMulti.Builder> internal__static_Cfg_Api_GroupModificationMulti__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GroupPlay__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GroupPlay, global::Cfg_Api.GroupPlay.Builder> internal__static_Cfg_Api_GroupPlay__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GroupStepForward__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GroupStepForward, global::Cfg_Api.GroupStepForward.Builder> internal__static_Cfg_Api_GroupStepForward__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GroupStepBackward__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GroupStepBackward, global::Cfg_Api.GroupStepBackward.Builder> internal__static_Cfg_Api_GroupStepBackward__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_TimeZoneSet__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.TimeZoneSet, global::Cfg_Api.TimeZoneSet.Builder> internal__static_Cfg_Api_TimeZoneSet__FieldAccessorTable;
    /// <summary>
    /// TSStatus and TSGroupStatus, the next pair, are reached from ResponseMsg through its Tsstatus
    /// and Tsgroupstatus properties. Neither is named in Msg's property list.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_TSStatus__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.TSStatus, global::Cfg_Api.TSStatus.Builder> internal__static_Cfg_Api_TSStatus__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_TSGroupStatus__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.TSGroupStatus, global::Cfg_Api.TSGroupStatus.Builder> internal__static_Cfg_Api_TSGroupStatus__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_FileDownload__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.FileDownload, global::Cfg_Api.FileDownload.Builder> internal__static_Cfg_Api_FileDownload__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_FileInstall__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.FileInstall, global::Cfg_Api.FileInstall.Builder> internal__static_Cfg_Api_FileInstall__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_SyslogMark__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.SyslogMark, global::Cfg_Api.SyslogMark.Builder> internal__static_Cfg_Api_SyslogMark__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoSetMaxToPrimary__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoSetMaxToPrimary, global::Cfg_Api.VideoSetMaxToPrimary.Builder> internal__static_Cfg_Api_VideoSetMaxToPrimary__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoSetMaxToSecondary__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoSetMaxToSecondary, global::Cfg_Api.VideoSetMaxToSecondary.Builder> internal__static_Cfg_Api_VideoSetMaxToSecondary__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoSetMaxToIFrame__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoSetMaxToIFrame, global::Cfg_Api.VideoSetMaxToIFrame.Builder> internal__static_Cfg_Api_VideoSetMaxToIFrame__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_AudioAdd__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.AudioAdd, global::Cfg_Api.AudioAdd.Builder> internal__static_Cfg_Api_AudioAdd__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_AudioDelete__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.AudioDelete, global::Cfg_Api.AudioDelete.Builder> internal__static_Cfg_Api_AudioDelete__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_AudioPlay__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.AudioPlay, global::Cfg_Api.AudioPlay.Builder> internal__static_Cfg_Api_AudioPlay__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_AudioPause__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.AudioPause, global::Cfg_Api.AudioPause.Builder> internal__static_Cfg_Api_AudioPause__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_GetAudioInfo__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GetAudioInfo, global::Cfg_Api.GetAudioInfo.Builder> internal__static_Cfg_Api_GetAudioInfo__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_AuthenticationUpdate__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.AuthenticationUpdate, global::Cfg_Api.AuthenticationUpdate.Builder> internal__static_Cfg_Api_AuthenticationUpdate__FieldAccessorTable;
    /// <summary>
    /// VideoStats, Timestamp, VideoInfo and ErrorInfo, indices 52 to 55, are each named as
    /// properties of ResponseMsg. None of them is named in Msg's list.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoStats__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoStats, global::Cfg_Api.VideoStats.Builder> internal__static_Cfg_Api_VideoStats__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_Timestamp__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.Timestamp, global::Cfg_Api.Timestamp.Builder> internal__static_Cfg_Api_Timestamp__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_VideoInfo__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoInfo, global::Cfg_Api.VideoInfo.Builder> internal__static_Cfg_Api_VideoInfo__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_ErrorInfo__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.ErrorInfo, global::Cfg_Api.ErrorInfo.Builder> internal__static_Cfg_Api_ErrorInfo__FieldAccessorTable;
    /// <summary>
    /// Msg is index 56 and ResponseMsg is index 57, the last two types. Both tables begin with the
    /// names MsgId and Cmd, and each then lists the properties that hold the other types.
    /// </summary>
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_Msg__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.Msg, global::Cfg_Api.Msg.Builder> internal__static_Cfg_Api_Msg__FieldAccessorTable;
    internal static global::Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_Cfg_Api_ResponseMsg__Descriptor;
    internal static global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.ResponseMsg, global::Cfg_Api.ResponseMsg.Builder> internal__static_Cfg_Api_ResponseMsg__FieldAccessorTable;
    #endregion
    #region Descriptor
    /// <summary>
    /// Leaves the registry as it was. The schema is built with an empty dependency list, and this
    /// method adds no extension, so code that calls RegisterAllExtensions for every schema file
    /// gets no effect from this one. The body never reads the argument, so a null registry causes
    /// no exception here.
    /// </summary>
    public static void RegisterAllExtensions(global::Google.ProtocolBuffers.ExtensionRegistry registry) {
    }
    /// <summary>
    /// Gives other code the root FileDescriptor. Reading it first runs the static constructor if
    /// that has not happened yet, so a successful read returns the value the assigner stored. If
    /// building the descriptor failed, the runtime throws TypeInitializationException here and on
    /// every later use of the class. The assigner reads this same property right after setting the
    /// backing field.
    /// </summary>
    public static global::Google.ProtocolBuffers.Descriptors.FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Backing field for Descriptor. It is written once, as the first statement of the assigner,
    /// and nothing else changes it.
    /// </summary>
    private static global::Google.ProtocolBuffers.Descriptors.FileDescriptor descriptor;
    
    /// <summary>
    /// The runtime runs this once per application domain, before the first access to any static
    /// member. Threads that arrive while it is running wait for it to finish, so none of them sees
    /// the descriptor set while the tables are still half filled. Any exception thrown here makes
    /// the whole class unusable for the rest of the process.
    /// </summary>
    static CfgApi() {
      // The serialized schema is stored as Base64 text split across constant string literals
      // joined with +, which the language treats as one constant. Convert.FromBase64String turns
      // that text into the raw file-descriptor bytes. Text that is no longer valid Base64, for
      // example broken padding or a stray character, throws FormatException here. That exception
      // reaches callers as a TypeInitializationException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "Cg1DZmdfQXBpLnByb3RvEgdDZmdfQXBpIi4KC0Nvb3JkaW5hdGVzEgkKAXgYASACKAUSCQoBeRgCIAIoBRIJ" +
          "CgF6GAMgASgNIiUKBFNpemUSDQoFd2lkdGgYASACKAUSDgoGaGVpZ2h0GAIgAigFIi0KFU5vcm1hbGl6ZWRD" +
          "b29yZGluYXRlcxIJCgF4GAEgAigCEgkKAXkYAiACKAIiLwoOTm9ybWFsaXplZFNpemUSDQoFd2lkdGgYASAC" +
          "KAISDgoGaGVpZ2h0GAIgAigCIj0KClBsYXlQYXJhbXMSDgoGYW5jaG9yGAEgASgDEhAKCGluaXRpYXRlGAIg" +
          "ASgDEg0KBXNwZWVkGAMgASgBIkwKDkRlc2t0b3BDb25uZWN0EhEKCWlwQWRkcmVzcxgBIAEoCRIMCgRwb3J0" +
          "GAIgAigNEhkKEWVuY3J5cHRlZFBhc3N3b3JkGAMgASgMIk8KCExheWVyQWRkEiYKCHBvc2l0aW9uGAEgAigL" +
          "MhQuQ2ZnX0FwaS5Db29yZGluYXRlcxIbCgRzaXplGAIgAigLMg0uQ2ZnX0FwaS5TaXplIh0KC0xheWVyRGVs" +
          "ZXRlEg4KBmhhbmRsZRgBIAIoDSJiCgtMYXllck1vZGlmeRIOCgZoYW5kbGUYASACKA0SJgoIcG9zaXRpb24Y" +
          "AiACKAsyFC5DZmdfQXBpLkNvb3JkaW5hdGVzEhsKBHNpemUYAyACKAsyDS5DZmdfQXBpLlNpemUicAoKR3Jh" +
          "cGhpY1NldBIOCgZoYW5kbGUYASACKA0SJgoIcG9zaXRpb24YAiACKAsyFC5DZmdfQXBpLkNvb3JkaW5hdGVz" +
          "EhsKBHNpemUYAyACKAsyDS5DZmdfQXBpLlNpemUSDQoFaW1hZ2UYBCACKAwiYwoMR3JhcGhpY0NsZWFyEg4K" +
          "BmhhbmRsZRgBIAIoDRImCghwb3NpdGlvbhgCIAIoCzIULkNmZ19BcGkuQ29vcmRpbmF0ZXMSGwoEc2l6ZRgD" +
          "IAIoCzINLkNmZ19BcGkuU2l6ZSLKAQoPR3JhcGhpY0NsZWFyU2V0Eg4KBmhhbmRsZRgBIAIoDRIrCg1jbGVh" +
          "clBvc2l0aW9uGAIgAigLMhQuQ2ZnX0FwaS5Db29yZGluYXRlcxIgCgljbGVhclNpemUYAyACKAsyDS5DZmdf" +
          "QXBpLlNpemUSKQoLc2V0UG9zaXRpb24YBCACKAsyFC5DZmdfQXBpLkNvb3JkaW5hdGVzEh4KB3NldFNpemUY" +
          "BSACKAsyDS5DZmdfQXBpLlNpemUSDQoFaW1hZ2UYBiACKAwiUgoQU3Bpbm5lckNvbmZpZ3VyZRIgCglmcmFt" +
          "ZVNpemUYASACKAsyDS5DZmdfQXBpLlNpemUSDgoGZnJhbWVzGAIgAygMEgwKBHJhdGUYAyACKAIiMQoLU3Bp" +
          "bm5lclNob3cSFAoMc3RyZWFtSGFuZGxlGAEgAigNEgwKBHNob3cYAiACKAgi7AIKCFZpZGVvQWRkEgsKA3Vy" +
          "bBgBIAIoCRImCghwb3NpdGlvbhgCIAIoCzIULkNmZ19BcGkuQ29vcmRpbmF0ZXMSGwoEc2l6ZRgDIAIoCzIN" +
          "LkNmZ19BcGkuU2l6ZRIOCgZhbmNob3IYBCABKAMSEAoIaW5pdGlhdGUYBSABKAMSDQoFc3BlZWQYBiABKAES" +
          "EAoIcm90YXRpb24YByABKAUSDgoGaGFuZGxlGAggAigNEhMKC3htbFBpcGVsaW5lGAkgASgJEhQKDHNlY29u" +
          "ZGFyeXVybBgKIAEoCRIkCgZzdW1vZGUYCyABKA4yFC5DZmdfQXBpLlN0YXJ0VXBNb2RlEhAKCGZvcmNlVGNw" +
          "GAwgASgIEhUKDWVuY3J5cHRlZEF1dGgYDSABKAwSEgoKcHVsbFJhdGVNcxgOIAEoARIXCg9lbmFibGVHcHVE" +
          "ZWNvZGUYDyABKAgSFAoMc3RyZXRjaFRvRml0GBAgASgIIlYKE1ZpZGVvRWxlbWVudENvbnRyb2wSDgoGaGFu" +
          "ZGxlGAEgAigNEhEKCWVsZW1lbnRJZBgCIAIoDRIOCgZsZW5ndGgYAyACKA0SDAoEZGF0YRgEIAIoDCIdCgtW" +
          "aWRlb0RlbGV0ZRIOCgZoYW5kbGUYASACKA0i0AEKC1ZpZGVvTW9kaWZ5Eg4KBmhhbmRsZRgBIAIoDRILCgN1" +
          "cmwYAiACKAkSJgoIcG9zaXRpb24YAyACKAsyFC5DZmdfQXBpLkNvb3JkaW5hdGVzEhsKBHNpemUYBCACKAsy" +
          "DS5DZmdfQXBpLlNpemUSNAoMY3JvcFBvc2l0aW9uGAUgASgLMh4uQ2ZnX0FwaS5Ob3JtYWxpemVkQ29vcmRp" +
          "bmF0ZXMSKQoIY3JvcFNpemUYBiABKAsyFy5DZmdfQXBpLk5vcm1hbGl6ZWRTaXplIqMBCg9WaWRlb0NlbGxD" +
          "aGFuZ2USJgoIcG9zaXRpb24YASACKAsyFC5DZmdfQXBpLkNvb3JkaW5hdGVzEhsKBHNpemUYAiACKAsyDS5D" +
          "ZmdfQXBpLlNpemUSKgoMY3JvcFBvc2l0aW9uGAMgAigLMhQuQ2ZnX0FwaS5Db29yZGluYXRlcxIfCghjcm9w" +
          "U2l6ZRgEIAIoCzINLkNmZ19BcGkuU2l6ZSJECglWaWRlb1BsYXkSDgoGaGFuZGxlGAEgAigNEicKCnBsYXlw" +
          "YXJhbXMYAiACKAsyEy5DZmdfQXBpLlBsYXlQYXJhbXMiHAoKVmlkZW9QYXVzZRIOCgZoYW5kbGUYASACKA0i" +
          "PwoNVmlkZW9TbmFwc2hvdBIOCgZoYW5kbGUYASACKA0SHgoHcmVzU2l6ZRgCIAEoCzINLkNmZ19BcGkuU2l6" +
          "ZSIyChBWaWRlb1N0ZXBGb3J3YXJkEg4KBmhhbmRsZRgBIAIoDRIOCgZhbmNob3IYAiACKAMiMwoRVmlkZW9T" +
          "dGVwQmFja3dhcmQSDgoGaGFuZGxlGAEgAigNEg4KBmFuY2hvchgCIAIoAyKtAQoMVmlkZW9PdmVybGF5Eg4K" +
          "BmhhbmRsZRgBIAIoDRIVCg1zaG91bGRkaXNwbGF5GAIgASgIEhMKC3JpZ2h0bWFyZ2luGAMgASgFEg8KB3Rl" +
          "eHRyZ2IYBCABKA0SEAoIYmtnbmRyZ2IYBSABKA0SFAoMYmtnbmRvcGFjaXR5GAYgASgCEhQKDHdpZGdldGhl" +
          "aWdodBgHIAEoDRISCgp0aW1lZm9ybWF0GAggASgJIi8KC1ZpZGVvUm90YXRlEg4KBmhhbmRsZRgBIAIoDRIQ" +
          "Cghyb3RhdGlvbhgCIAIoBSJLChBWaWRlb1F1ZXVlRnJhbWVzEg4KBmhhbmRsZRgBIAIoDRInCgpwbGF5cGFy" +
          "YW1zGAIgAigLMhMuQ2ZnX0FwaS5QbGF5UGFyYW1zIhwKCkxheWVyUmFpc2USDgoGaGFuZGxlGAEgAigNIh4K" +
          "DEdldFZpZGVvSW5mbxIOCgZoYW5kbGUYASACKA0iHwoNR2V0VmlkZW9TdGF0cxIOCgZoYW5kbGUYASACKA0i" +
          "IgoQR2V0VmlkZW9DZWxsSW5mbxIOCgZoYW5kbGUYASACKA0iOAoMTlRQU2VydmVyU2V0EgwKBG50cDEYASAC" +
          "KAkSDAoEbnRwMhgCIAEoCRIMCgRudHAzGAMgASgJIiMKEUdyb3VwTW9kaWZpY2F0aW9uEg4KBmhhbmRsZRgB" +
          "IAIoDSIoChZHcm91cE1vZGlmaWNhdGlvbk11bHRpEg4KBmhhbmRsZRgBIAMoDSI0CglHcm91cFBsYXkSJwoK" +
          "cGxheXBhcmFtcxgBIAIoCzITLkNmZ19BcGkuUGxheVBhcmFtcyIiChBHcm91cFN0ZXBGb3J3YXJkEg4KBmFu" +
          "Y2hvchgBIAIoAyIjChFHcm91cFN0ZXBCYWNrd2FyZBIOCgZhbmNob3IYASACKAMiGQoLVGltZVpvbmVTZXQS" +
          "CgoCdHoYASACKAkiogIKCFRTU3RhdHVzEhIKCkxvY2tTdGF0dXMYASACKAgSEQoJTG9ja093bmVyGAIgAigJ" +
          "EhsKE0NvbmZpZ3VyYXRpb25TdGF0dXMYAyACKAkSEgoKTGF5ZXJDb3VudBgEIAIoBRIYChBWaWRlb1N0cmVh" +
          "bUNvdW50GAUgAigFEg8KB0NQVUxvYWQYBiACKAUSEAoITGF5ZXJJZHMYByADKA0SEAoIVmlkZW9JZHMYCCAD" +
          "KA0SGAoQRGVza3RvcENvbm5lY3RlZBgJIAEoCBISCgpBcGlWZXJzaW9uGAogAigJEhUKDVN5c3RlbVZlcnNp" +
          "b24YCyACKAkSGAoQQXVkaW9TdHJlYW1Db3VudBgMIAEoBRIQCghBdWRpb0lkcxgNIAMoDSIgCg1UU0dyb3Vw" +
          "U3RhdHVzEg8KB0hhbmRsZXMYASADKA0iNgoMRmlsZURvd25sb2FkEhQKDGNoZWNrc3VtUGF0aBgBIAEoCRIQ" +
          "CghmaWxlUGF0aBgCIAEoCSIfCgtGaWxlSW5zdGFsbBIQCghmaWxlTmFtZRgBIAEoCSIZCgpTeXNsb2dNYXJr" +
          "EgsKA3RhZxgBIAEoCSImChRWaWRlb1NldE1heFRvUHJpbWFyeRIOCgZoYW5kbGUYASACKA0iKAoWVmlkZW9T" +
          "ZXRNYXhUb1NlY29uZGFyeRIOCgZoYW5kbGUYASACKA0iJQoTVmlkZW9TZXRNYXhUb0lGcmFtZRIOCgZoYW5k" +
          "bGUYASACKA0ibwoIQXVkaW9BZGQSCwoDdXJsGAEgAigJEg4KBmFuY2hvchgCIAEoAxIQCghpbml0aWF0ZRgD" +
          "IAEoAxINCgVzcGVlZBgEIAEoARITCgt4bWxQaXBlbGluZRgFIAEoCRIQCghmb3JjZVRjcBgGIAEoCCIdCgtB" +
          "dWRpb0RlbGV0ZRIOCgZoYW5kbGUYASACKA0iRAoJQXVkaW9QbGF5Eg4KBmhhbmRsZRgBIAIoDRInCgpwbGF5" +
          "cGFyYW1zGAIgAigLMhMuQ2ZnX0FwaS5QbGF5UGFyYW1zIhwKCkF1ZGlvUGF1c2USDgoGaGFuZGxlGAEgAigN" +
          "Ih4KDEdldEF1ZGlvSW5mbxIOCgZoYW5kbGUYASACKA0iLQoUQXV0aGVudGljYXRpb25VcGRhdGUSFQoNZW5j" +
          "cnlwdGVkQXV0aBgBIAIoDCKuAQoKVmlkZW9TdGF0cxIPCgdiaXRyYXRlGAEgASgFEhYKDm51bUxvc3RQYWNr" +
          "ZXRzGAIgASgFEikKC2N1cnJlbnRNb2RlGAMgASgOMhQuQ2ZnX0FwaS5TdGFydFVwTW9kZRIQCghydHhDb3Vu" +
          "dBgEIAEoBRIgChhpc0dwdUFjY2VsZXJhdGlvbkVuYWJsZWQYBSABKAgSGAoQaXNJRnJhbWVPbmx5TW9kZRgG" +
          "IAEoCCIdCglUaW1lc3RhbXASEAoIdGltZUluTXMYASACKAMi+AEKCVZpZGVvSW5mbxIbCgRkaW1zGAEgASgL" +
          "Mg0uQ2ZnX0FwaS5TaXplEhEKCWZyYW1lUmF0ZRgCIAEoAhILCgN1cmwYAyABKAkSJQoJdHJhbnNwb3J0GAQg" +
          "ASgOMhIuQ2ZnX0FwaS5UcmFuc3BvcnQSFgoObXVsdGljYXN0R3JvdXAYBSABKAkSFQoNY2xpZW50UG9ydE1p" +
          "bhgGIAEoBRIVCg1jbGllbnRQb3J0TWF4GAcgASgFEigKCGVuY29kaW5nGAggASgOMhYuQ2ZnX0FwaS5WaWRl" +
          "b0VuY29kaW5nEhcKD2VuY29kaW5nUHJvZmlsZRgJIAEoCSJiCglFcnJvckluZm8SEQoJZXJyb3JDb2RlGAEg" +
          "AigNEhEKCWRlYnVnSW5mbxgCIAEoCRIWCg5yZXF1ZXN0TWVzc2FnZRgDIAEoCRIXCg9yZXNwb25zZU1lc3Nh" +
          "Z2UYBCABKAki1xAKA01zZxINCgVtc2dJZBgBIAIoDRIdCgNjbWQYAiACKA4yEC5DZmdfQXBpLkNtZFR5cGUS" +
          "LwoOZGVza3RvcENvbm5lY3QYAyABKAsyFy5DZmdfQXBpLkRlc2t0b3BDb25uZWN0EiMKCGxheWVyQWRkGAQg" +
          "ASgLMhEuQ2ZnX0FwaS5MYXllckFkZBIpCgtsYXllckRlbGV0ZRgFIAEoCzIULkNmZ19BcGkuTGF5ZXJEZWxl" +
          "dGUSKQoLbGF5ZXJNb2RpZnkYBiABKAsyFC5DZmdfQXBpLkxheWVyTW9kaWZ5EicKCmdyYXBoaWNTZXQYByAB" +
          "KAsyEy5DZmdfQXBpLkdyYXBoaWNTZXQSKwoMZ3JhcGhpY0NsZWFyGAggASgLMhUuQ2ZnX0FwaS5HcmFwaGlj" +
          "Q2xlYXISMQoPZ3JhcGhpY0NsZWFyU2V0GAkgASgLMhguQ2ZnX0FwaS5HcmFwaGljQ2xlYXJTZXQSIwoIdmlk" +
          "ZW9BZGQYCiABKAsyES5DZmdfQXBpLlZpZGVvQWRkEikKC3ZpZGVvRGVsZXRlGAsgASgLMhQuQ2ZnX0FwaS5W" +
          "aWRlb0RlbGV0ZRIpCgt2aWRlb01vZGlmeRgMIAEoCzIULkNmZ19BcGkuVmlkZW9Nb2RpZnkSJwoKdmlkZW9Q" +
          "YXVzZRgNIAEoCzITLkNmZ19BcGkuVmlkZW9QYXVzZRIlCgl2aWRlb1BsYXkYDiABKAsyEi5DZmdfQXBpLlZp" +
          "ZGVvUGxheRIrCgxnZXRWaWRlb0luZm8YDyABKAsyFS5DZmdfQXBpLkdldFZpZGVvSW5mbxInCgpsYXllclJh" +
          "aXNlGBAgASgLMhMuQ2ZnX0FwaS5MYXllclJhaXNlEisKDE5UUFNlcnZlclNldBgRIAEoCzIVLkNmZ19BcGku" +
          "TlRQU2VydmVyU2V0EjUKEUdyb3VwTW9kaWZpY2F0aW9uGBIgASgLMhouQ2ZnX0FwaS5Hcm91cE1vZGlmaWNh" +
          "dGlvbhIlCglHcm91cFBsYXkYEyABKAsyEi5DZmdfQXBpLkdyb3VwUGxheRIrCgxmaWxlRG93bmxvYWQYFSAB" +
          "KAsyFS5DZmdfQXBpLkZpbGVEb3dubG9hZBIpCgtmaWxlSW5zdGFsbBgWIAEoCzIULkNmZ19BcGkuRmlsZUlu" +
          "c3RhbGwSLQoNdmlkZW9TbmFwc2hvdBgXIAEoCzIWLkNmZ19BcGkuVmlkZW9TbmFwc2hvdBIzChB2aWRlb1N0" +
          "ZXBGb3J3YXJkGBggASgLMhkuQ2ZnX0FwaS5WaWRlb1N0ZXBGb3J3YXJkEjUKEXZpZGVvU3RlcEJhY2t3YXJk" +
          "GBkgASgLMhouQ2ZnX0FwaS5WaWRlb1N0ZXBCYWNrd2FyZBIzChBncm91cFN0ZXBGb3J3YXJkGBogASgLMhku" +
          "Q2ZnX0FwaS5Hcm91cFN0ZXBGb3J3YXJkEjUKEWdyb3VwU3RlcEJhY2t3YXJkGBsgASgLMhouQ2ZnX0FwaS5H" +
          "cm91cFN0ZXBCYWNrd2FyZBI/ChZncm91cE1vZGlmaWNhdGlvbk11bHRpGBwgASgLMh8uQ2ZnX0FwaS5Hcm91" +
          "cE1vZGlmaWNhdGlvbk11bHRpEisKDHZpZGVvT3ZlcmxheRgdIAEoCzIVLkNmZ19BcGkuVmlkZW9PdmVybGF5" +
          "Ei0KDWdldFZpZGVvU3RhdHMYHiABKAsyFi5DZmdfQXBpLkdldFZpZGVvU3RhdHMSJwoKc3lzbG9nbWFyaxgf" +
          "IAEoCzITLkNmZ19BcGkuU3lzbG9nTWFyaxIpCgtUaW1lWm9uZVNldBggIAEoCzIULkNmZ19BcGkuVGltZVpv" +
          "bmVTZXQSOwoUdmlkZW9TZXRNYXhUb1ByaW1hcnkYISABKAsyHS5DZmdfQXBpLlZpZGVvU2V0TWF4VG9Qcmlt" +
          "YXJ5Ej8KFnZpZGVvU2V0TWF4VG9TZWNvbmRhcnkYIiABKAsyHy5DZmdfQXBpLlZpZGVvU2V0TWF4VG9TZWNv" +
          "bmRhcnkSOQoTdmlkZW9TZXRNYXhUb0lGcmFtZRgjIAEoCzIcLkNmZ19BcGkuVmlkZW9TZXRNYXhUb0lGcmFt" +
          "ZRI5ChN2aWRlb0VsZW1lbnRDb250cm9sGCQgASgLMhwuQ2ZnX0FwaS5WaWRlb0VsZW1lbnRDb250cm9sEikK" +
          "C3ZpZGVvUm90YXRlGCUgASgLMhQuQ2ZnX0FwaS5WaWRlb1JvdGF0ZRIzChB2aWRlb1F1ZXVlRnJhbWVzGCYg" +
          "ASgLMhkuQ2ZnX0FwaS5WaWRlb1F1ZXVlRnJhbWVzEiMKCGF1ZGlvQWRkGCcgASgLMhEuQ2ZnX0FwaS5BdWRp" +
          "b0FkZBIpCgthdWRpb0RlbGV0ZRgoIAEoCzIULkNmZ19BcGkuQXVkaW9EZWxldGUSJwoKYXVkaW9QYXVzZRgp" +
          "IAEoCzITLkNmZ19BcGkuQXVkaW9QYXVzZRIlCglhdWRpb1BsYXkYKiABKAsyEi5DZmdfQXBpLkF1ZGlvUGxh" +
          "eRIrCgxnZXRBdWRpb0luZm8YKyABKAsyFS5DZmdfQXBpLkdldEF1ZGlvSW5mbxIzChBnZXRWaWRlb0NlbGxJ" +
          "bmZvGCwgASgLMhkuQ2ZnX0FwaS5HZXRWaWRlb0NlbGxJbmZvEjsKFEF1dGhlbnRpY2F0aW9uVXBkYXRlGC0g" +
          "ASgLMh0uQ2ZnX0FwaS5BdXRoZW50aWNhdGlvblVwZGF0ZRIzChBzcGlubmVyQ29uZmlndXJlGC4gASgLMhku" +
          "Q2ZnX0FwaS5TcGlubmVyQ29uZmlndXJlEikKC3NwaW5uZXJTaG93GC8gASgLMhQuQ2ZnX0FwaS5TcGlubmVy" +
          "U2hvdyKdBAoLUmVzcG9uc2VNc2cSDQoFbXNnSWQYASACKA0SHQoDY21kGAIgAigOMhAuQ2ZnX0FwaS5DbWRU" +
          "eXBlEg4KBnN0YXR1cxgDIAIoBRIOCgZoYW5kbGUYBCABKA0SGwoEZGltcxgFIAEoCzINLkNmZ19BcGkuU2l6" +
          "ZRIMCgRuYW1lGAYgASgJEiMKCHRzc3RhdHVzGAcgASgLMhEuQ2ZnX0FwaS5UU1N0YXR1cxINCgV2YWx1ZRgI" +
          "IAEoCRITCgtzaW5nbGVWYWx1ZRgJIAEoAhIUCgxsb25nSW50VmFsdWUYCiABKAMSLQoNdHNncm91cHN0YXR1" +
          "cxgLIAEoCzIWLkNmZ19BcGkuVFNHcm91cFN0YXR1cxI2ChB2aWRlb0VsZW1lbnREYXRhGAwgASgLMhwuQ2Zn" +
          "X0FwaS5WaWRlb0VsZW1lbnRDb250cm9sEjEKD3ZpZGVvQ2VsbENoYW5nZRgNIAEoCzIYLkNmZ19BcGkuVmlk" +
          "ZW9DZWxsQ2hhbmdlEicKCnZpZGVvU3RhdHMYDiABKAsyEy5DZmdfQXBpLlZpZGVvU3RhdHMSJQoJdmlkZW9J" +
          "bmZvGA8gASgLMhIuQ2ZnX0FwaS5WaWRlb0luZm8SJQoJZXJyb3JJbmZvGBAgASgLMhIuQ2ZnX0FwaS5FcnJv" +
          "ckluZm8SJQoJdGltZXN0YW1wGBEgASgLMhIuQ2ZnX0FwaS5UaW1lc3RhbXAqPQoNQ2ZnQXBpVmVyc2lvbhIV" +
          "ChFDRkdfTUFKT1JfVkVSU0lPThACEhUKEUNGR19NSU5PUl9WRVJTSU9OEAAqugsKB0NtZFR5cGUSCAoETE9D" +
          "SxAAEgoKBlVOTE9DSxABEhMKD0RFU0tUT1BfQ09OTkVDVBACEhYKEkRFU0tUT1BfRElTQ09OTkVDVBADEhAK" +
          "DEZPUkNFX1VOTE9DSxAEEhAKDENMRUFSX0NPTkZJRxAFEg4KCktFRVBfQUxJVkUQBhIKCgZSRUJPT1QQBxIJ" +
          "CgVFVkVOVBAIEg0KCUNNRF9FUlJPUhAJEg0KCUxBWUVSX0FERBAKEhAKDExBWUVSX0RFTEVURRALEhAKDExB" +
          "WUVSX01PRElGWRAMEg8KC0dSQVBISUNfU0VUEA0SEQoNR1JBUEhJQ19DTEVBUhAOEhUKEUdSQVBISUNfQ0xF" +
          "QVJfU0VUEA8SEAoMR1JBUEhJQ19NT1ZFEBASDwoLTEFZRVJfUkFJU0UQExINCglWSURFT19BREQQFBIQCgxW" +
          "SURFT19ERUxFVEUQFRIQCgxWSURFT19NT0RJRlkQFhIOCgpWSURFT19QTEFZEBcSDgoKVklERU9fU1RPUBAY" +
          "Eg8KC1ZJREVPX1BBVVNFEBkSDQoJVklERU9fRkZXEBoSDQoJVklERU9fUldEEBsSEQoNVklERU9fR0VUSU5G" +
          "TxAcEg8KC1ZJREVPX0VWRU5UEB0SDQoJVlhEX0VSUk9SECESEgoOVklERU9fU05BUFNIT1QQIhIVChFWSURF" +
          "T19TVEVQRk9SV0FSRBAjEhYKElZJREVPX1NURVBCQUNLV0FSRBAkEhEKDVZJREVPX09WRVJMQVkQJRIQCgxW" +
          "SURFT19ST1RBVEUQJhIWChJWSURFT19HRVRfQ0VMTElORk8QJxITCg9HUk9VUF9BRERfVklERU8QKBIWChJH" +
          "Uk9VUF9ERUxFVEVfVklERU8QKRIUChBHUk9VUF9QTEFZX1ZJREVPECoSFQoRR1JPVVBfUEFVU0VfVklERU8Q" +
          "KxIbChdHUk9VUF9TVEVQRk9SV0FSRF9WSURFTxAsEhwKGEdST1VQX1NURVBCQUNLV0FSRF9WSURFTxAtEhkK" +
          "FUdST1VQX0FERF9NVUxUSV9WSURFTxAuEhwKGEdST1VQX0RFTEVURV9NVUxUSV9WSURFTxAvEhcKE0dST1VQ" +
          "X0FERF9BTExfVklERU8QMBIaChZHUk9VUF9ERUxFVEVfQUxMX1ZJREVPEDESCgoGSURfR0VUEDISEgoOUkVT" +
          "T0xVVElPTl9HRVQQMxISCg5OVFBfU0VSVkVSX1NFVBA0Eg4KClNUQVRVU19HRVQQNRIMCghUSU1FX0dFVBA2" +
          "EhQKEEdST1VQX1NUQVRVU19HRVQQNxIQCgxTTkFQU0hPVF9HRVQQOBITCg9WSURFT19TVEFUU19HRVQQORIQ" +
          "CgxUSU1FWk9ORV9TRVQQOhIRCg1GSUxFX0RPV05MT0FEEDwSEAoMRklMRV9JTlNUQUxMED0SFAoQSU5TVEFM" +
          "TF9WQUxJREFURRA+EhQKEFJFU1RPUkVfREVGQVVMVFMQPxIOCgpTWVNMT0dfR0VUEEASDwoLU1lTTE9HX01B" +
          "UksQQRIcChhWSURFT19TRVRfTUFYX1RPX1BSSU1BUlkQQhIeChpWSURFT19TRVRfTUFYX1RPX1NFQ09OREFS" +
          "WRBDEhsKF1ZJREVPX1NFVF9NQVhfVE9fSUZSQU1FEEQSGQoVVklERU9fRUxFTUVOVF9DT05UUk9MEEUSFgoS" +
          "VklERU9fUVVFVUVfRlJBTUVTEEYSDQoJQVVESU9fQUREEFASEAoMQVVESU9fREVMRVRFEFESDgoKQVVESU9f" +
          "UExBWRBSEg8KC0FVRElPX1BBVVNFEFMSEQoNQVVESU9fR0VUSU5GTxBUEg8KC0FVRElPX0VWRU5UEFUSGQoV" +
          "QVVUSEVOVElDQVRJT05fVVBEQVRFEFYSFQoRU1BJTk5FUl9DT05GSUdVUkUQVxIQCgxTUElOTkVSX1NIT1cQ" +
          "WCppCgtTdGFydFVwTW9kZRIWChJQUklNQVJZX0ZVTExfRlJBTUUQABISCg5QUklNQVJZX0lGUkFNRRABEhgK" +
          "FFNFQ09OREFSWV9GVUxMX0ZSQU1FEAISFAoQU0VDT05EQVJZX0lGUkFNRRADKi4KDVZpZGVvRW5jb2RpbmcS" +
          "CAoESDI2NBAAEgkKBU1QRUc0EAESCAoESlBFRxACKjgKCVRyYW5zcG9ydBIHCgNUQ1AQABIPCgtVRFBfVU5J" +
          "Q0FTVBABEhEKDVVEUF9NVUxUSUNBU1QQAg==");
      // The library calls this delegate with the parsed root descriptor. The body fills every
      // static field of the class from that one root. It captures no local state and writes only
      // static fields, so the results outlive the constructor.
      global::Google.ProtocolBuffers.Descriptors.FileDescriptor.InternalDescriptorAssigner assigner = delegate(global::Google.ProtocolBuffers.Descriptors.FileDescriptor root) {
        // This assignment has to come first. Every later statement reaches the root through the
        // Descriptor property, which returns this field; with the order swapped, MessageTypes
        // would be read through a null reference and throw NullReferenceException.
        descriptor = root;
        // MessageTypes lists the types in the order they are declared in the schema, so
        // Coordinates is index 0 and each following pair takes the next index, up to 57 for
        // ResponseMsg. If a type is inserted or moved in the schema, every later index shifts and
        // descriptors get paired with the wrong C# classes and name arrays.
        internal__static_Cfg_Api_Coordinates__Descriptor = Descriptor.MessageTypes[0];
        // The library matches the name array to the descriptor's fields by position: X goes with
        // the first field of Coordinates, Y with the second and Z with the third. Each name must
        // be exactly a property name on both the message and its builder, because the accessors
        // are looked up by those names.
        internal__static_Cfg_Api_Coordinates__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.Coordinates, global::Cfg_Api.Coordinates.Builder>(internal__static_Cfg_Api_Coordinates__Descriptor,
            new string[] { "X", "Y", "Z", });
        internal__static_Cfg_Api_Size__Descriptor = Descriptor.MessageTypes[1];
        // Size gets the same two names, Width then Height, that NormalizedSize gets three
        // statements later. Each table is still bound to its own message and builder through its
        // generic arguments.
        internal__static_Cfg_Api_Size__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.Size, global::Cfg_Api.Size.Builder>(internal__static_Cfg_Api_Size__Descriptor,
            new string[] { "Width", "Height", });
        internal__static_Cfg_Api_NormalizedCoordinates__Descriptor = Descriptor.MessageTypes[2];
        // This array has two names, while Coordinates has three. Each array must follow its own
        // type's field count and order; it does not follow a shared layout.
        internal__static_Cfg_Api_NormalizedCoordinates__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.NormalizedCoordinates, global::Cfg_Api.NormalizedCoordinates.Builder>(internal__static_Cfg_Api_NormalizedCoordinates__Descriptor,
            new string[] { "X", "Y", });
        internal__static_Cfg_Api_NormalizedSize__Descriptor = Descriptor.MessageTypes[3];
        internal__static_Cfg_Api_NormalizedSize__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.NormalizedSize, global::Cfg_Api.NormalizedSize.Builder>(internal__static_Cfg_Api_NormalizedSize__Descriptor,
            new string[] { "Width", "Height", });
        internal__static_Cfg_Api_PlayParams__Descriptor = Descriptor.MessageTypes[4];
        // Anchor, Initiate and Speed are grouped here. VideoPlay, VideoQueueFrames, GroupPlay and
        // AudioPlay name a single Playparams property instead, while VideoAdd and AudioAdd list
        // these three names directly among their own.
        internal__static_Cfg_Api_PlayParams__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.PlayParams, global::Cfg_Api.PlayParams.Builder>(internal__static_Cfg_Api_PlayParams__Descriptor,
            new string[] { "Anchor", "Initiate", "Speed", });
        internal__static_Cfg_Api_DesktopConnect__Descriptor = Descriptor.MessageTypes[5];
        // The first name keeps the C# casing IpAddress. Position and spelling have to follow the
        // DesktopConnect class's properties, and a mismatch only shows up when this table is
        // built.
        internal__static_Cfg_Api_DesktopConnect__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.DesktopConnect, global::Cfg_Api.DesktopConnect.Builder>(internal__static_Cfg_Api_DesktopConnect__Descriptor,
            new string[] { "IpAddress", "Port", "EncryptedPassword", });
        internal__static_Cfg_Api_LayerAdd__Descriptor = Descriptor.MessageTypes[6];
        // LayerAdd is the only layer type here without a Handle name. LayerDelete, LayerModify and
        // LayerRaise each list Handle first, so for them the handle is the first field in
        // position.
        internal__static_Cfg_Api_LayerAdd__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.LayerAdd, global::Cfg_Api.LayerAdd.Builder>(internal__static_Cfg_Api_LayerAdd__Descriptor,
            new string[] { "Position", "Size", });
        internal__static_Cfg_Api_LayerDelete__Descriptor = Descriptor.MessageTypes[7];
        // LayerDelete's one-name array is identical to that of LayerRaise, VideoDelete, VideoPause
        // and several others. Because each table uses its own descriptor, these identical arrays
        // still bind to different classes.
        internal__static_Cfg_Api_LayerDelete__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.LayerDelete, global::Cfg_Api.LayerDelete.Builder>(internal__static_Cfg_Api_LayerDelete__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_LayerModify__Descriptor = Descriptor.MessageTypes[8];
        // LayerModify has the same three names, in the same order, as GraphicClear at index 10.
        // They are separate tables bound to separate classes.
        internal__static_Cfg_Api_LayerModify__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.LayerModify, global::Cfg_Api.LayerModify.Builder>(internal__static_Cfg_Api_LayerModify__Descriptor,
            new string[] { "Handle", "Position", "Size", });
        internal__static_Cfg_Api_GraphicSet__Descriptor = Descriptor.MessageTypes[9];
        // GraphicSet repeats GraphicClear's three names and adds Image at the end, so its array
        // has four entries against GraphicClear's three.
        internal__static_Cfg_Api_GraphicSet__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GraphicSet, global::Cfg_Api.GraphicSet.Builder>(internal__static_Cfg_Api_GraphicSet__Descriptor,
            new string[] { "Handle", "Position", "Size", "Image", });
        internal__static_Cfg_Api_GraphicClear__Descriptor = Descriptor.MessageTypes[10];
        internal__static_Cfg_Api_GraphicClear__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GraphicClear, global::Cfg_Api.GraphicClear.Builder>(internal__static_Cfg_Api_GraphicClear__Descriptor,
            new string[] { "Handle", "Position", "Size", });
        internal__static_Cfg_Api_GraphicClearSet__Descriptor = Descriptor.MessageTypes[11];
        // The six names come in pairs: ClearPosition and ClearSize, then SetPosition and SetSize,
        // then Image. Swapping the Clear and Set pairs in this array would attach each property to
        // the other pair's field, because matching is by position.
        internal__static_Cfg_Api_GraphicClearSet__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GraphicClearSet, global::Cfg_Api.GraphicClearSet.Builder>(internal__static_Cfg_Api_GraphicClearSet__Descriptor,
            new string[] { "Handle", "ClearPosition", "ClearSize", "SetPosition", "SetSize", "Image", });
        internal__static_Cfg_Api_SpinnerConfigure__Descriptor = Descriptor.MessageTypes[12];
        // Frames sits between FrameSize and Rate. As with every table, the order here must follow
        // the field order of SpinnerConfigure, not alphabetical order.
        internal__static_Cfg_Api_SpinnerConfigure__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.SpinnerConfigure, global::Cfg_Api.SpinnerConfigure.Builder>(internal__static_Cfg_Api_SpinnerConfigure__Descriptor,
            new string[] { "FrameSize", "Frames", "Rate", });
        internal__static_Cfg_Api_SpinnerShow__Descriptor = Descriptor.MessageTypes[13];
        // SpinnerShow names its first property StreamHandle rather than Handle, the name nearly
        // every other handle-bearing type uses.
        internal__static_Cfg_Api_SpinnerShow__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.SpinnerShow, global::Cfg_Api.SpinnerShow.Builder>(internal__static_Cfg_Api_SpinnerShow__Descriptor,
            new string[] { "StreamHandle", "Show", });
        internal__static_Cfg_Api_VideoAdd__Descriptor = Descriptor.MessageTypes[14];
        // Sixteen names, and Handle is the eighth rather than the first, unlike most video types
        // here. Url leads, the play settings are spread across positions four to six, and Rotation
        // comes just before Handle. Names such as Secondaryurl and Sumode are run together and
        // must stay exactly as the class spells them.
        internal__static_Cfg_Api_VideoAdd__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoAdd, global::Cfg_Api.VideoAdd.Builder>(internal__static_Cfg_Api_VideoAdd__Descriptor,
            new string[] { "Url", "Position", "Size", "Anchor", "Initiate", "Speed", "Rotation", "Handle", "XmlPipeline", "Secondaryurl", "Sumode", "ForceTcp", "EncryptedAuth", "PullRateMs", "EnableGpuDecode", "StretchToFit", });
        internal__static_Cfg_Api_VideoElementControl__Descriptor = Descriptor.MessageTypes[15];
        // Handle, ElementId, Length and Data, in that order. ResponseMsg also carries this type,
        // under the property name VideoElementData.
        internal__static_Cfg_Api_VideoElementControl__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoElementControl, global::Cfg_Api.VideoElementControl.Builder>(internal__static_Cfg_Api_VideoElementControl__Descriptor,
            new string[] { "Handle", "ElementId", "Length", "Data", });
        internal__static_Cfg_Api_VideoDelete__Descriptor = Descriptor.MessageTypes[16];
        internal__static_Cfg_Api_VideoDelete__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoDelete, global::Cfg_Api.VideoDelete.Builder>(internal__static_Cfg_Api_VideoDelete__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_VideoModify__Descriptor = Descriptor.MessageTypes[17];
        // VideoModify has six names. The last four, Position, Size, CropPosition and CropSize, are
        // the same four that make up all of VideoCellChange at the next index, which has neither
        // Handle nor Url.
        internal__static_Cfg_Api_VideoModify__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoModify, global::Cfg_Api.VideoModify.Builder>(internal__static_Cfg_Api_VideoModify__Descriptor,
            new string[] { "Handle", "Url", "Position", "Size", "CropPosition", "CropSize", });
        internal__static_Cfg_Api_VideoCellChange__Descriptor = Descriptor.MessageTypes[18];
        // VideoCellChange is the first type here whose array does not start with a handle-like
        // name. It is not named in Msg's list and appears only as a ResponseMsg property.
        internal__static_Cfg_Api_VideoCellChange__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoCellChange, global::Cfg_Api.VideoCellChange.Builder>(internal__static_Cfg_Api_VideoCellChange__Descriptor,
            new string[] { "Position", "Size", "CropPosition", "CropSize", });
        internal__static_Cfg_Api_VideoPlay__Descriptor = Descriptor.MessageTypes[19];
        // VideoPlay pairs Handle with a single Playparams property. The same two names in the same
        // order are used for VideoQueueFrames and AudioPlay.
        internal__static_Cfg_Api_VideoPlay__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoPlay, global::Cfg_Api.VideoPlay.Builder>(internal__static_Cfg_Api_VideoPlay__Descriptor,
            new string[] { "Handle", "Playparams", });
        internal__static_Cfg_Api_VideoPause__Descriptor = Descriptor.MessageTypes[20];
        internal__static_Cfg_Api_VideoPause__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoPause, global::Cfg_Api.VideoPause.Builder>(internal__static_Cfg_Api_VideoPause__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_VideoSnapshot__Descriptor = Descriptor.MessageTypes[21];
        // VideoSnapshot adds ResSize after Handle. No other type here uses that property name.
        internal__static_Cfg_Api_VideoSnapshot__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoSnapshot, global::Cfg_Api.VideoSnapshot.Builder>(internal__static_Cfg_Api_VideoSnapshot__Descriptor,
            new string[] { "Handle", "ResSize", });
        internal__static_Cfg_Api_VideoStepForward__Descriptor = Descriptor.MessageTypes[22];
        // VideoStepForward and VideoStepBackward, at the next index, have identical arrays, Handle
        // then Anchor. GroupStepForward and GroupStepBackward keep only Anchor.
        internal__static_Cfg_Api_VideoStepForward__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoStepForward, global::Cfg_Api.VideoStepForward.Builder>(internal__static_Cfg_Api_VideoStepForward__Descriptor,
            new string[] { "Handle", "Anchor", });
        internal__static_Cfg_Api_VideoStepBackward__Descriptor = Descriptor.MessageTypes[23];
        internal__static_Cfg_Api_VideoStepBackward__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoStepBackward, global::Cfg_Api.VideoStepBackward.Builder>(internal__static_Cfg_Api_VideoStepBackward__Descriptor,
            new string[] { "Handle", "Anchor", });
        internal__static_Cfg_Api_VideoOverlay__Descriptor = Descriptor.MessageTypes[24];
        // Eight names, all run-together words such as Shoulddisplay and Bkgndopacity. Casing must
        // match the class exactly, since a capitalised variant would name a property that does not
        // exist.
        internal__static_Cfg_Api_VideoOverlay__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoOverlay, global::Cfg_Api.VideoOverlay.Builder>(internal__static_Cfg_Api_VideoOverlay__Descriptor,
            new string[] { "Handle", "Shoulddisplay", "Rightmargin", "Textrgb", "Bkgndrgb", "Bkgndopacity", "Widgetheight", "Timeformat", });
        internal__static_Cfg_Api_VideoRotate__Descriptor = Descriptor.MessageTypes[25];
        // Rotation also appears in VideoAdd's array. Here it comes second, right after Handle.
        internal__static_Cfg_Api_VideoRotate__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoRotate, global::Cfg_Api.VideoRotate.Builder>(internal__static_Cfg_Api_VideoRotate__Descriptor,
            new string[] { "Handle", "Rotation", });
        internal__static_Cfg_Api_VideoQueueFrames__Descriptor = Descriptor.MessageTypes[26];
        // VideoQueueFrames uses the same Handle and Playparams pair as VideoPlay at index 19, but
        // through its own descriptor and classes.
        internal__static_Cfg_Api_VideoQueueFrames__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoQueueFrames, global::Cfg_Api.VideoQueueFrames.Builder>(internal__static_Cfg_Api_VideoQueueFrames__Descriptor,
            new string[] { "Handle", "Playparams", });
        internal__static_Cfg_Api_LayerRaise__Descriptor = Descriptor.MessageTypes[27];
        internal__static_Cfg_Api_LayerRaise__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.LayerRaise, global::Cfg_Api.LayerRaise.Builder>(internal__static_Cfg_Api_LayerRaise__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_GetVideoInfo__Descriptor = Descriptor.MessageTypes[28];
        // GetVideoInfo, GetVideoStats and GetVideoCellInfo, indices 28 to 30, each have a single
        // Handle name. Only the descriptor index tells them apart.
        internal__static_Cfg_Api_GetVideoInfo__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GetVideoInfo, global::Cfg_Api.GetVideoInfo.Builder>(internal__static_Cfg_Api_GetVideoInfo__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_GetVideoStats__Descriptor = Descriptor.MessageTypes[29];
        internal__static_Cfg_Api_GetVideoStats__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GetVideoStats, global::Cfg_Api.GetVideoStats.Builder>(internal__static_Cfg_Api_GetVideoStats__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_GetVideoCellInfo__Descriptor = Descriptor.MessageTypes[30];
        internal__static_Cfg_Api_GetVideoCellInfo__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GetVideoCellInfo, global::Cfg_Api.GetVideoCellInfo.Builder>(internal__static_Cfg_Api_GetVideoCellInfo__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_NTPServerSet__Descriptor = Descriptor.MessageTypes[31];
        // Ntp1, Ntp2 and Ntp3 bind in that order to the first three fields of NTPServerSet.
        internal__static_Cfg_Api_NTPServerSet__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.NTPServerSet, global::Cfg_Api.NTPServerSet.Builder>(internal__static_Cfg_Api_NTPServerSet__Descriptor,
            new string[] { "Ntp1", "Ntp2", "Ntp3", });
        internal__static_Cfg_Api_GroupModification__Descriptor = Descriptor.MessageTypes[32];
        // GroupModification and GroupModificationMulti, at the next index, both name their only
        // property Handle. Each name binds by position to its own type's first field, whatever
        // that field's shape is.
        internal__static_Cfg_Api_GroupModification__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GroupModification, global::Cfg_Api.GroupModification.Builder>(internal__static_Cfg_Api_GroupModification__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_GroupModificationMulti__Descriptor = Descriptor.MessageTypes[33];
        internal__static_Cfg_Api_GroupModificationMulti__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GroupModificationMulti, global::Cfg_Api.GroupModificationMulti.Builder>(internal__static_Cfg_Api_GroupModificationMulti__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_GroupPlay__Descriptor = Descriptor.MessageTypes[34];
        // GroupPlay holds only Playparams, with no Handle name, unlike VideoPlay and AudioPlay.
        internal__static_Cfg_Api_GroupPlay__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GroupPlay, global::Cfg_Api.GroupPlay.Builder>(internal__static_Cfg_Api_GroupPlay__Descriptor,
            new string[] { "Playparams", });
        internal__static_Cfg_Api_GroupStepForward__Descriptor = Descriptor.MessageTypes[35];
        // GroupStepForward and GroupStepBackward, at the next index, each hold only Anchor.
        internal__static_Cfg_Api_GroupStepForward__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GroupStepForward, global::Cfg_Api.GroupStepForward.Builder>(internal__static_Cfg_Api_GroupStepForward__Descriptor,
            new string[] { "Anchor", });
        internal__static_Cfg_Api_GroupStepBackward__Descriptor = Descriptor.MessageTypes[36];
        internal__static_Cfg_Api_GroupStepBackward__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GroupStepBackward, global::Cfg_Api.GroupStepBackward.Builder>(internal__static_Cfg_Api_GroupStepBackward__Descriptor,
            new string[] { "Anchor", });
        internal__static_Cfg_Api_TimeZoneSet__Descriptor = Descriptor.MessageTypes[37];
        // TimeZoneSet has one property, Tz.
        internal__static_Cfg_Api_TimeZoneSet__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.TimeZoneSet, global::Cfg_Api.TimeZoneSet.Builder>(internal__static_Cfg_Api_TimeZoneSet__Descriptor,
            new string[] { "Tz", });
        internal__static_Cfg_Api_TSStatus__Descriptor = Descriptor.MessageTypes[38];
        // Thirteen names. The casing here is capitalised, as in LockStatus and CPULoad, unlike the
        // lower-case style of the video overlay names. The repeated-looking names LayerIds,
        // VideoIds and AudioIds sit at positions seven, eight and thirteen, with other names
        // between them, so all thirteen must keep their positions.
        internal__static_Cfg_Api_TSStatus__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.TSStatus, global::Cfg_Api.TSStatus.Builder>(internal__static_Cfg_Api_TSStatus__Descriptor,
            new string[] { "LockStatus", "LockOwner", "ConfigurationStatus", "LayerCount", "VideoStreamCount", "CPULoad", "LayerIds", "VideoIds", "DesktopConnected", "ApiVersion", "SystemVersion", "AudioStreamCount", "AudioIds", });
        internal__static_Cfg_Api_TSGroupStatus__Descriptor = Descriptor.MessageTypes[39];
        // TSGroupStatus has a single property, Handles, in the plural.
        internal__static_Cfg_Api_TSGroupStatus__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.TSGroupStatus, global::Cfg_Api.TSGroupStatus.Builder>(internal__static_Cfg_Api_TSGroupStatus__Descriptor,
            new string[] { "Handles", });
        internal__static_Cfg_Api_FileDownload__Descriptor = Descriptor.MessageTypes[40];
        // FileDownload lists ChecksumPath before FilePath.
        internal__static_Cfg_Api_FileDownload__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.FileDownload, global::Cfg_Api.FileDownload.Builder>(internal__static_Cfg_Api_FileDownload__Descriptor,
            new string[] { "ChecksumPath", "FilePath", });
        internal__static_Cfg_Api_FileInstall__Descriptor = Descriptor.MessageTypes[41];
        // FileInstall has one property, FileName.
        internal__static_Cfg_Api_FileInstall__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.FileInstall, global::Cfg_Api.FileInstall.Builder>(internal__static_Cfg_Api_FileInstall__Descriptor,
            new string[] { "FileName", });
        internal__static_Cfg_Api_SyslogMark__Descriptor = Descriptor.MessageTypes[42];
        // SyslogMark's own property is Tag. Note that Msg names the property holding this type
        // Syslogmark, with a lower-case m, which is a different spelling from the type name.
        internal__static_Cfg_Api_SyslogMark__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.SyslogMark, global::Cfg_Api.SyslogMark.Builder>(internal__static_Cfg_Api_SyslogMark__Descriptor,
            new string[] { "Tag", });
        internal__static_Cfg_Api_VideoSetMaxToPrimary__Descriptor = Descriptor.MessageTypes[43];
        // VideoSetMaxToPrimary, VideoSetMaxToSecondary and VideoSetMaxToIFrame, indices 43 to 45,
        // each have only Handle.
        internal__static_Cfg_Api_VideoSetMaxToPrimary__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoSetMaxToPrimary, global::Cfg_Api.VideoSetMaxToPrimary.Builder>(internal__static_Cfg_Api_VideoSetMaxToPrimary__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_VideoSetMaxToSecondary__Descriptor = Descriptor.MessageTypes[44];
        internal__static_Cfg_Api_VideoSetMaxToSecondary__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoSetMaxToSecondary, global::Cfg_Api.VideoSetMaxToSecondary.Builder>(internal__static_Cfg_Api_VideoSetMaxToSecondary__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_VideoSetMaxToIFrame__Descriptor = Descriptor.MessageTypes[45];
        internal__static_Cfg_Api_VideoSetMaxToIFrame__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoSetMaxToIFrame, global::Cfg_Api.VideoSetMaxToIFrame.Builder>(internal__static_Cfg_Api_VideoSetMaxToIFrame__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_AudioAdd__Descriptor = Descriptor.MessageTypes[46];
        // AudioAdd's six names, Url, Anchor, Initiate, Speed, XmlPipeline and ForceTcp, all also
        // appear in VideoAdd's array, but at different positions. Each array follows its own
        // type's field order.
        internal__static_Cfg_Api_AudioAdd__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.AudioAdd, global::Cfg_Api.AudioAdd.Builder>(internal__static_Cfg_Api_AudioAdd__Descriptor,
            new string[] { "Url", "Anchor", "Initiate", "Speed", "XmlPipeline", "ForceTcp", });
        internal__static_Cfg_Api_AudioDelete__Descriptor = Descriptor.MessageTypes[47];
        // AudioDelete, AudioPause and GetAudioInfo each have only Handle. AudioPlay, between them,
        // adds Playparams.
        internal__static_Cfg_Api_AudioDelete__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.AudioDelete, global::Cfg_Api.AudioDelete.Builder>(internal__static_Cfg_Api_AudioDelete__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_AudioPlay__Descriptor = Descriptor.MessageTypes[48];
        internal__static_Cfg_Api_AudioPlay__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.AudioPlay, global::Cfg_Api.AudioPlay.Builder>(internal__static_Cfg_Api_AudioPlay__Descriptor,
            new string[] { "Handle", "Playparams", });
        internal__static_Cfg_Api_AudioPause__Descriptor = Descriptor.MessageTypes[49];
        internal__static_Cfg_Api_AudioPause__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.AudioPause, global::Cfg_Api.AudioPause.Builder>(internal__static_Cfg_Api_AudioPause__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_GetAudioInfo__Descriptor = Descriptor.MessageTypes[50];
        internal__static_Cfg_Api_GetAudioInfo__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.GetAudioInfo, global::Cfg_Api.GetAudioInfo.Builder>(internal__static_Cfg_Api_GetAudioInfo__Descriptor,
            new string[] { "Handle", });
        internal__static_Cfg_Api_AuthenticationUpdate__Descriptor = Descriptor.MessageTypes[51];
        // EncryptedAuth is the single property here, and the same name also appears in VideoAdd's
        // array.
        internal__static_Cfg_Api_AuthenticationUpdate__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.AuthenticationUpdate, global::Cfg_Api.AuthenticationUpdate.Builder>(internal__static_Cfg_Api_AuthenticationUpdate__Descriptor,
            new string[] { "EncryptedAuth", });
        internal__static_Cfg_Api_VideoStats__Descriptor = Descriptor.MessageTypes[52];
        // VideoStats has six names. CurrentMode comes third, and the two boolean-style names,
        // IsGpuAccelerationEnabled and IsIFrameOnlyMode, come last.
        internal__static_Cfg_Api_VideoStats__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoStats, global::Cfg_Api.VideoStats.Builder>(internal__static_Cfg_Api_VideoStats__Descriptor,
            new string[] { "Bitrate", "NumLostPackets", "CurrentMode", "RtxCount", "IsGpuAccelerationEnabled", "IsIFrameOnlyMode", });
        internal__static_Cfg_Api_Timestamp__Descriptor = Descriptor.MessageTypes[53];
        // Timestamp has one property, TimeInMs, and is reached from ResponseMsg's last name.
        internal__static_Cfg_Api_Timestamp__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.Timestamp, global::Cfg_Api.Timestamp.Builder>(internal__static_Cfg_Api_Timestamp__Descriptor,
            new string[] { "TimeInMs", });
        internal__static_Cfg_Api_VideoInfo__Descriptor = Descriptor.MessageTypes[54];
        // VideoInfo has nine names, starting with Dims. ResponseMsg also has a property called
        // Dims, but each name binds only within its own table.
        internal__static_Cfg_Api_VideoInfo__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.VideoInfo, global::Cfg_Api.VideoInfo.Builder>(internal__static_Cfg_Api_VideoInfo__Descriptor,
            new string[] { "Dims", "FrameRate", "Url", "Transport", "MulticastGroup", "ClientPortMin", "ClientPortMax", "Encoding", "EncodingProfile", });
        internal__static_Cfg_Api_ErrorInfo__Descriptor = Descriptor.MessageTypes[55];
        // ErrorInfo has four names: ErrorCode, DebugInfo, RequestMessage and ResponseMessage.
        internal__static_Cfg_Api_ErrorInfo__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.ErrorInfo, global::Cfg_Api.ErrorInfo.Builder>(internal__static_Cfg_Api_ErrorInfo__Descriptor,
            new string[] { "ErrorCode", "DebugInfo", "RequestMessage", "ResponseMessage", });
        internal__static_Cfg_Api_Msg__Descriptor = Descriptor.MessageTypes[56];
        // Forty-six names: MsgId and Cmd, then 44 properties, most named after the types in this
        // class. Their order follows Msg's own field order, not the order of the types, so for
        // example GetVideoInfo comes before LayerRaise. Syslogmark keeps its lower-case m. Adding
        // a field to Msg needs a name added at the matching position here.
        internal__static_Cfg_Api_Msg__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.Msg, global::Cfg_Api.Msg.Builder>(internal__static_Cfg_Api_Msg__Descriptor,
            new string[] { "MsgId", "Cmd", "DesktopConnect", "LayerAdd", "LayerDelete", "LayerModify", "GraphicSet", "GraphicClear", "GraphicClearSet", "VideoAdd", "VideoDelete", "VideoModify", "VideoPause", "VideoPlay", "GetVideoInfo", "LayerRaise", "NTPServerSet", "GroupModification", "GroupPlay", "FileDownload", "FileInstall", "VideoSnapshot", "VideoStepForward", "VideoStepBackward", "GroupStepForward", "GroupStepBackward", "GroupModificationMulti", "VideoOverlay", "GetVideoStats", "Syslogmark", "TimeZoneSet", "VideoSetMaxToPrimary", "VideoSetMaxToSecondary", "VideoSetMaxToIFrame", "VideoElementControl", "VideoRotate", "VideoQueueFrames", "AudioAdd", "AudioDelete", "AudioPause", "AudioPlay", "GetAudioInfo", "GetVideoCellInfo", "AuthenticationUpdate", "SpinnerConfigure", "SpinnerShow", });
        internal__static_Cfg_Api_ResponseMsg__Descriptor = Descriptor.MessageTypes[57];
        // Seventeen names, starting with MsgId and Cmd like Msg, then Status and Handle. The
        // value-style names Value, SingleValue and LongIntValue sit in the middle, and Timestamp
        // comes last.
        internal__static_Cfg_Api_ResponseMsg__FieldAccessorTable = new global::Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::Cfg_Api.ResponseMsg, global::Cfg_Api.ResponseMsg.Builder>(internal__static_Cfg_Api_ResponseMsg__Descriptor,
            new string[] { "MsgId", "Cmd", "Status", "Handle", "Dims", "Name", "Tsstatus", "Value", "SingleValue", "LongIntValue", "Tsgroupstatus", "VideoElementData", "VideoCellChange", "VideoStats", "VideoInfo", "ErrorInfo", "Timestamp", });
        // Returning null tells the library that no extension registry is needed. The descriptor
        // stays as first parsed rather than being parsed again with extensions, which is
        // consistent with RegisterAllExtensions adding none.
        return null;
      };
      // Parses descriptorData, links the result against the dependency array, which is empty here
      // so the schema can only refer to its own types, and then calls assigner with the finished
      // root. An error in parsing, linking or the assigner propagates out of the static
      // constructor.
      global::Google.ProtocolBuffers.Descriptors.FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new global::Google.ProtocolBuffers.Descriptors.FileDescriptor[] {
          }, assigner);
    }
    #endregion
    
  }
}
