/*
 * Reads a serialized Msg from a coded input stream into its builder, one tagged field at a time.
 * The single MergeFrom loop pulls each tag from the stream and resolves name-keyed tags through
 * the sorted _msgFieldNames table and its parallel _msgFieldTags table. It then dispatches on the
 * numeric tag: field 1 is a uint32, field 2 an enum, and fields 3 to 19 and 21 to 57 are nested
 * messages, each merged into whatever that field already holds. Anything the switch does not
 * recognise is kept in an UnknownFieldSet. That set is built lazily from the builder's existing
 * unknown fields and written back when the loop ends or an end-group tag arrives.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

namespace elnoVex.utils {
  public sealed partial class Msg : pb::GeneratedMessage<Msg, Msg.Builder> {
    public sealed partial class Builder : pb::GeneratedBuilder<Msg, Builder> {
      /// <summary>
      /// Merges fields read from input into the message under construction and returns this
      /// builder. Fields already set keep their values unless the stream sets them again: scalars
      /// are overwritten and nested messages are merged. extensionRegistry is passed on to nested
      /// reads and to unknown-field parsing. The method returns when ReadTag reports no further tag
      /// or when an end-group tag is read. It throws InvalidProtocolBufferException when a zero tag
      /// reaches the switch.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Runs before any write to result, which every case below modifies directly.
        PrepareBuilder();
        // Stays null until the first unrecognised field, so a stream holding only known fields
        // allocates no UnknownFieldSet builder and leaves UnknownFields untouched.
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        // ReadTag fills tag with the wire tag, (field number << 3) | wire type, or reports tag 0
        // with a field name for input that identifies fields by name. It returns false when input
        // is exhausted, which ends the loop.
        while (input.ReadTag(out tag, out field_name)) {
          // A binary stream supplies a nonzero tag and skips this block entirely; only
          // name-identified fields are resolved here.
          if(tag == 0 && field_name != null) {
            // Binary search needs _msgFieldNames sorted by ordinal comparison, and _msgFieldTags
            // must hold the tag for each name at the same index. A negative result means the name
            // is not a field of Msg.
            int field_ordinal = global::System.Array.BinarySearch(_msgFieldNames, field_name, global::System.StringComparer.Ordinal);
            // A found name becomes its numeric tag, so the switch handles it exactly like a
            // binary-tagged field.
            if(field_ordinal >= 0)
              tag = _msgFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                // The first unknown field seeds the builder from the current UnknownFields, so
                // unknown data kept from earlier merges is not lost.
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              // An unmatched name goes to ParseUnknownField with tag still 0 and the name
              // attached.
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              // Skipping the switch is required here, because case 0 would otherwise throw for
              // this still-zero tag.
              continue;
            }
          }
          // Each case label is a full wire tag, not a field number: case 26 is field 3 with wire
          // type 2 (3 * 8 + 2 = 26), and case 130 is field 16 (16 * 8 + 2). Label order has no
          // effect, so default appearing early changes nothing.
          switch (tag) {
            case 0: {
              // A zero tag left at this point names no field, so the stream is rejected instead of
              // being kept as unknown data.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag means this message was being read as a group inside an outer
              // message; returning at once hands the rest of the stream back to the caller.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  // Unknown fields gathered so far must be stored before this early return,
                  // because the code after the loop is skipped.
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              // Any other tag falls through to here and is kept as unknown data rather than
              // rejected. This includes field 20 (tag 162), fields above 57, and mismatched wire
              // types such as field 1 sent as tag 9 or 10.
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              // field_name is passed along so that a named but unmatched field can still be
              // recorded by name.
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // Field 1, varint wire type. hasMsgId takes the bool that ReadUInt32 returns, and
              // msgId_ is written through the ref argument, so a second occurrence replaces the
              // first value.
              result.hasMsgId = input.ReadUInt32(ref result.msgId_);
              break;
            }
            case 16: {
              object unknown;
              // Field 2, varint. ReadEnum returns true only when the number read is a defined
              // value of cmd_'s enum type; then hasCmd is set.
              if(input.ReadEnum(ref result.cmd_, out unknown)) {
                result.hasCmd = true;
              } else if(unknown is int) {
                if (unknownFields == null) {
                  unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
                }
                // The raw number is kept under field number 2 (tag 16 >> 3) so it is not lost.
                // Casting through int to ulong sign-extends, so -1 becomes 0xFFFFFFFFFFFFFFFF, the
                // 64-bit varint form protobuf uses for negative enum values.
                unknownFields.MergeVarintField(2, (ulong)(int)unknown);
              }
              break;
            }
            // Field 3, length-delimited nested message; every case below follows the same four
            // steps.
            case 26: {
              // A fresh builder is made for each occurrence of the field in the stream.
              global::elnoVex.utils.DesktopConnect.Builder subBuilder = global::elnoVex.utils.DesktopConnect.CreateBuilder();
              // If the field is already set, its current value is copied in first. A field that
              // appears twice, or was set before MergeFrom, then ends up as the merge of both
              // values rather than only the last one.
              if (result.hasDesktopConnect) {
                subBuilder.MergeFrom(DesktopConnect);
              }
              // ReadMessage reads the length prefix and parses only that many bytes into
              // subBuilder, passing the registry down.
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial skips the required-field check, so an incomplete nested value is
              // accepted here. The value is stored through the field's property rather than
              // straight into result.
              DesktopConnect = subBuilder.BuildPartial();
              break;
            }
            case 34: {
              global::elnoVex.utils.LayerAdd.Builder subBuilder = global::elnoVex.utils.LayerAdd.CreateBuilder();
              if (result.hasLayerAdd) {
                subBuilder.MergeFrom(LayerAdd);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              LayerAdd = subBuilder.BuildPartial();
              break;
            }
            case 42: {
              global::elnoVex.utils.LayerDelete.Builder subBuilder = global::elnoVex.utils.LayerDelete.CreateBuilder();
              if (result.hasLayerDelete) {
                subBuilder.MergeFrom(LayerDelete);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              LayerDelete = subBuilder.BuildPartial();
              break;
            }
            case 50: {
              global::elnoVex.utils.LayerModify.Builder subBuilder = global::elnoVex.utils.LayerModify.CreateBuilder();
              if (result.hasLayerModify) {
                subBuilder.MergeFrom(LayerModify);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              LayerModify = subBuilder.BuildPartial();
              break;
            }
            case 58: {
              global::elnoVex.utils.GraphicSet.Builder subBuilder = global::elnoVex.utils.GraphicSet.CreateBuilder();
              if (result.hasGraphicSet) {
                subBuilder.MergeFrom(GraphicSet);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GraphicSet = subBuilder.BuildPartial();
              break;
            }
            case 66: {
              global::elnoVex.utils.GraphicClear.Builder subBuilder = global::elnoVex.utils.GraphicClear.CreateBuilder();
              if (result.hasGraphicClear) {
                subBuilder.MergeFrom(GraphicClear);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GraphicClear = subBuilder.BuildPartial();
              break;
            }
            case 74: {
              global::elnoVex.utils.GraphicClearSet.Builder subBuilder = global::elnoVex.utils.GraphicClearSet.CreateBuilder();
              if (result.hasGraphicClearSet) {
                subBuilder.MergeFrom(GraphicClearSet);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GraphicClearSet = subBuilder.BuildPartial();
              break;
            }
            case 82: {
              global::elnoVex.utils.VideoAdd.Builder subBuilder = global::elnoVex.utils.VideoAdd.CreateBuilder();
              if (result.hasVideoAdd) {
                subBuilder.MergeFrom(VideoAdd);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoAdd = subBuilder.BuildPartial();
              break;
            }
            case 90: {
              global::elnoVex.utils.VideoDelete.Builder subBuilder = global::elnoVex.utils.VideoDelete.CreateBuilder();
              if (result.hasVideoDelete) {
                subBuilder.MergeFrom(VideoDelete);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoDelete = subBuilder.BuildPartial();
              break;
            }
            case 98: {
              global::elnoVex.utils.VideoModify.Builder subBuilder = global::elnoVex.utils.VideoModify.CreateBuilder();
              if (result.hasVideoModify) {
                subBuilder.MergeFrom(VideoModify);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoModify = subBuilder.BuildPartial();
              break;
            }
            case 106: {
              global::elnoVex.utils.VideoPause.Builder subBuilder = global::elnoVex.utils.VideoPause.CreateBuilder();
              if (result.hasVideoPause) {
                subBuilder.MergeFrom(VideoPause);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoPause = subBuilder.BuildPartial();
              break;
            }
            case 114: {
              global::elnoVex.utils.VideoPlay.Builder subBuilder = global::elnoVex.utils.VideoPlay.CreateBuilder();
              if (result.hasVideoPlay) {
                subBuilder.MergeFrom(VideoPlay);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoPlay = subBuilder.BuildPartial();
              break;
            }
            case 122: {
              global::elnoVex.utils.GetVideoInfo.Builder subBuilder = global::elnoVex.utils.GetVideoInfo.CreateBuilder();
              if (result.hasGetVideoInfo) {
                subBuilder.MergeFrom(GetVideoInfo);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetVideoInfo = subBuilder.BuildPartial();
              break;
            }
            case 130: {
              global::elnoVex.utils.LayerRaise.Builder subBuilder = global::elnoVex.utils.LayerRaise.CreateBuilder();
              if (result.hasLayerRaise) {
                subBuilder.MergeFrom(LayerRaise);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              LayerRaise = subBuilder.BuildPartial();
              break;
            }
            case 138: {
              global::elnoVex.utils.NTPServerSet.Builder subBuilder = global::elnoVex.utils.NTPServerSet.CreateBuilder();
              if (result.hasNTPServerSet) {
                subBuilder.MergeFrom(NTPServerSet);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              NTPServerSet = subBuilder.BuildPartial();
              break;
            }
            case 146: {
              global::elnoVex.utils.GroupModification.Builder subBuilder = global::elnoVex.utils.GroupModification.CreateBuilder();
              if (result.hasGroupModification) {
                subBuilder.MergeFrom(GroupModification);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GroupModification = subBuilder.BuildPartial();
              break;
            }
            case 154: {
              global::elnoVex.utils.GroupPlay.Builder subBuilder = global::elnoVex.utils.GroupPlay.CreateBuilder();
              if (result.hasGroupPlay) {
                subBuilder.MergeFrom(GroupPlay);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GroupPlay = subBuilder.BuildPartial();
              break;
            }
            // Field 21. No case exists for field 20 (tag 162), so that field falls to default and
            // is kept as unknown data.
            case 170: {
              global::elnoVex.utils.FileDownload.Builder subBuilder = global::elnoVex.utils.FileDownload.CreateBuilder();
              if (result.hasFileDownload) {
                subBuilder.MergeFrom(FileDownload);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              FileDownload = subBuilder.BuildPartial();
              break;
            }
            case 178: {
              global::elnoVex.utils.FileInstall.Builder subBuilder = global::elnoVex.utils.FileInstall.CreateBuilder();
              if (result.hasFileInstall) {
                subBuilder.MergeFrom(FileInstall);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              FileInstall = subBuilder.BuildPartial();
              break;
            }
            case 186: {
              global::elnoVex.utils.VideoSnapshot.Builder subBuilder = global::elnoVex.utils.VideoSnapshot.CreateBuilder();
              if (result.hasVideoSnapshot) {
                subBuilder.MergeFrom(VideoSnapshot);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoSnapshot = subBuilder.BuildPartial();
              break;
            }
            case 194: {
              global::elnoVex.utils.VideoStepForward.Builder subBuilder = global::elnoVex.utils.VideoStepForward.CreateBuilder();
              if (result.hasVideoStepForward) {
                subBuilder.MergeFrom(VideoStepForward);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoStepForward = subBuilder.BuildPartial();
              break;
            }
            case 202: {
              global::elnoVex.utils.VideoStepBackward.Builder subBuilder = global::elnoVex.utils.VideoStepBackward.CreateBuilder();
              if (result.hasVideoStepBackward) {
                subBuilder.MergeFrom(VideoStepBackward);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoStepBackward = subBuilder.BuildPartial();
              break;
            }
            case 210: {
              global::elnoVex.utils.GroupStepForward.Builder subBuilder = global::elnoVex.utils.GroupStepForward.CreateBuilder();
              if (result.hasGroupStepForward) {
                subBuilder.MergeFrom(GroupStepForward);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GroupStepForward = subBuilder.BuildPartial();
              break;
            }
            case 218: {
              global::elnoVex.utils.GroupStepBackward.Builder subBuilder = global::elnoVex.utils.GroupStepBackward.CreateBuilder();
              if (result.hasGroupStepBackward) {
                subBuilder.MergeFrom(GroupStepBackward);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GroupStepBackward = subBuilder.BuildPartial();
              break;
            }
            case 226: {
              global::elnoVex.utils.GroupModificationMulti.Builder subBuilder = global::elnoVex.utils.GroupModificationMulti.CreateBuilder();
              if (result.hasGroupModificationMulti) {
                subBuilder.MergeFrom(GroupModificationMulti);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GroupModificationMulti = subBuilder.BuildPartial();
              break;
            }
            case 234: {
              global::elnoVex.utils.VideoOverlay.Builder subBuilder = global::elnoVex.utils.VideoOverlay.CreateBuilder();
              if (result.hasVideoOverlay) {
                subBuilder.MergeFrom(VideoOverlay);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoOverlay = subBuilder.BuildPartial();
              break;
            }
            case 242: {
              global::elnoVex.utils.GetVideoStats.Builder subBuilder = global::elnoVex.utils.GetVideoStats.CreateBuilder();
              if (result.hasGetVideoStats) {
                subBuilder.MergeFrom(GetVideoStats);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetVideoStats = subBuilder.BuildPartial();
              break;
            }
            case 250: {
              global::elnoVex.utils.SyslogMark.Builder subBuilder = global::elnoVex.utils.SyslogMark.CreateBuilder();
              // Field 32 (32 * 8 + 2 = 250). The has flag and property are spelled Syslogmark
              // while the nested type is SyslogMark.
              if (result.hasSyslogmark) {
                subBuilder.MergeFrom(Syslogmark);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Syslogmark = subBuilder.BuildPartial();
              break;
            }
            case 258: {
              global::elnoVex.utils.TimeZoneSet.Builder subBuilder = global::elnoVex.utils.TimeZoneSet.CreateBuilder();
              if (result.hasTimeZoneSet) {
                subBuilder.MergeFrom(TimeZoneSet);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              TimeZoneSet = subBuilder.BuildPartial();
              break;
            }
            case 266: {
              global::elnoVex.utils.VideoSetMaxToPrimary.Builder subBuilder = global::elnoVex.utils.VideoSetMaxToPrimary.CreateBuilder();
              if (result.hasVideoSetMaxToPrimary) {
                subBuilder.MergeFrom(VideoSetMaxToPrimary);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoSetMaxToPrimary = subBuilder.BuildPartial();
              break;
            }
            case 274: {
              global::elnoVex.utils.VideoSetMaxToSecondary.Builder subBuilder = global::elnoVex.utils.VideoSetMaxToSecondary.CreateBuilder();
              if (result.hasVideoSetMaxToSecondary) {
                subBuilder.MergeFrom(VideoSetMaxToSecondary);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoSetMaxToSecondary = subBuilder.BuildPartial();
              break;
            }
            case 282: {
              global::elnoVex.utils.VideoSetMaxToIFrame.Builder subBuilder = global::elnoVex.utils.VideoSetMaxToIFrame.CreateBuilder();
              if (result.hasVideoSetMaxToIFrame) {
                subBuilder.MergeFrom(VideoSetMaxToIFrame);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoSetMaxToIFrame = subBuilder.BuildPartial();
              break;
            }
            case 290: {
              global::elnoVex.utils.VideoElementControl.Builder subBuilder = global::elnoVex.utils.VideoElementControl.CreateBuilder();
              if (result.hasVideoElementControl) {
                subBuilder.MergeFrom(VideoElementControl);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoElementControl = subBuilder.BuildPartial();
              break;
            }
            case 298: {
              global::elnoVex.utils.VideoRotate.Builder subBuilder = global::elnoVex.utils.VideoRotate.CreateBuilder();
              if (result.hasVideoRotate) {
                subBuilder.MergeFrom(VideoRotate);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoRotate = subBuilder.BuildPartial();
              break;
            }
            case 306: {
              global::elnoVex.utils.VideoQueueFrames.Builder subBuilder = global::elnoVex.utils.VideoQueueFrames.CreateBuilder();
              if (result.hasVideoQueueFrames) {
                subBuilder.MergeFrom(VideoQueueFrames);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoQueueFrames = subBuilder.BuildPartial();
              break;
            }
            case 314: {
              global::elnoVex.utils.AudioAdd.Builder subBuilder = global::elnoVex.utils.AudioAdd.CreateBuilder();
              if (result.hasAudioAdd) {
                subBuilder.MergeFrom(AudioAdd);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AudioAdd = subBuilder.BuildPartial();
              break;
            }
            case 322: {
              global::elnoVex.utils.AudioDelete.Builder subBuilder = global::elnoVex.utils.AudioDelete.CreateBuilder();
              if (result.hasAudioDelete) {
                subBuilder.MergeFrom(AudioDelete);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AudioDelete = subBuilder.BuildPartial();
              break;
            }
            case 330: {
              global::elnoVex.utils.AudioPause.Builder subBuilder = global::elnoVex.utils.AudioPause.CreateBuilder();
              if (result.hasAudioPause) {
                subBuilder.MergeFrom(AudioPause);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AudioPause = subBuilder.BuildPartial();
              break;
            }
            case 338: {
              global::elnoVex.utils.AudioPlay.Builder subBuilder = global::elnoVex.utils.AudioPlay.CreateBuilder();
              if (result.hasAudioPlay) {
                subBuilder.MergeFrom(AudioPlay);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AudioPlay = subBuilder.BuildPartial();
              break;
            }
            case 346: {
              global::elnoVex.utils.GetAudioInfo.Builder subBuilder = global::elnoVex.utils.GetAudioInfo.CreateBuilder();
              if (result.hasGetAudioInfo) {
                subBuilder.MergeFrom(GetAudioInfo);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetAudioInfo = subBuilder.BuildPartial();
              break;
            }
            case 354: {
              global::elnoVex.utils.GetVideoCellInfo.Builder subBuilder = global::elnoVex.utils.GetVideoCellInfo.CreateBuilder();
              if (result.hasGetVideoCellInfo) {
                subBuilder.MergeFrom(GetVideoCellInfo);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GetVideoCellInfo = subBuilder.BuildPartial();
              break;
            }
            case 362: {
              global::elnoVex.utils.AuthenticationUpdate.Builder subBuilder = global::elnoVex.utils.AuthenticationUpdate.CreateBuilder();
              // Field 45 (45 * 8 + 2 = 362). As in every nested case, a zero-length payload still
              // assigns a value to the field, because the assignment runs whatever was read.
              if (result.hasAuthenticationUpdate) {
                subBuilder.MergeFrom(AuthenticationUpdate);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AuthenticationUpdate = subBuilder.BuildPartial();
              break;
            }
            case 370: {
              global::elnoVex.utils.SpinnerConfigure.Builder subBuilder = global::elnoVex.utils.SpinnerConfigure.CreateBuilder();
              if (result.hasSpinnerConfigure) {
                subBuilder.MergeFrom(SpinnerConfigure);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              SpinnerConfigure = subBuilder.BuildPartial();
              break;
            }
            case 378: {
              global::elnoVex.utils.SpinnerShow.Builder subBuilder = global::elnoVex.utils.SpinnerShow.CreateBuilder();
              if (result.hasSpinnerShow) {
                subBuilder.MergeFrom(SpinnerShow);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              SpinnerShow = subBuilder.BuildPartial();
              break;
            }
            case 386: {
              global::elnoVex.utils.VideoStop.Builder subBuilder = global::elnoVex.utils.VideoStop.CreateBuilder();
              if (result.hasVideoStop) {
                subBuilder.MergeFrom(VideoStop);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoStop = subBuilder.BuildPartial();
              break;
            }
            case 394: {
              global::elnoVex.utils.EnableLiveTimestamp.Builder subBuilder = global::elnoVex.utils.EnableLiveTimestamp.CreateBuilder();
              if (result.hasEnableLiveTimestamp) {
                subBuilder.MergeFrom(EnableLiveTimestamp);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              EnableLiveTimestamp = subBuilder.BuildPartial();
              break;
            }
            // Field 50 (50 * 8 + 2 = 402). Wire type 2 is the only type accepted for fields 3 to
            // 57, so a varint sent under field 50 arrives as tag 400 and falls to default.
            case 402: {
              global::elnoVex.utils.ConfigureAnalyticsOverlay.Builder subBuilder = global::elnoVex.utils.ConfigureAnalyticsOverlay.CreateBuilder();
              if (result.hasConfigureAnalyticsOverlay) {
                subBuilder.MergeFrom(ConfigureAnalyticsOverlay);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ConfigureAnalyticsOverlay = subBuilder.BuildPartial();
              break;
            }
            case 410: {
              global::elnoVex.utils.ConfigureLatencyMeasurementMode.Builder subBuilder = global::elnoVex.utils.ConfigureLatencyMeasurementMode.CreateBuilder();
              if (result.hasConfigureLatencyMeasurementMode) {
                subBuilder.MergeFrom(ConfigureLatencyMeasurementMode);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ConfigureLatencyMeasurementMode = subBuilder.BuildPartial();
              break;
            }
            case 418: {
              global::elnoVex.utils.PtzNotification.Builder subBuilder = global::elnoVex.utils.PtzNotification.CreateBuilder();
              if (result.hasPtzNotification) {
                subBuilder.MergeFrom(PtzNotification);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              PtzNotification = subBuilder.BuildPartial();
              break;
            }
            case 426: {
              global::elnoVex.utils.ConfigureLineCounters.Builder subBuilder = global::elnoVex.utils.ConfigureLineCounters.CreateBuilder();
              if (result.hasConfigureLineCounters) {
                subBuilder.MergeFrom(ConfigureLineCounters);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ConfigureLineCounters = subBuilder.BuildPartial();
              break;
            }
            case 434: {
              global::elnoVex.utils.LineCounterStartValues.Builder subBuilder = global::elnoVex.utils.LineCounterStartValues.CreateBuilder();
              if (result.hasLineCounterStartValues) {
                subBuilder.MergeFrom(LineCounterStartValues);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              LineCounterStartValues = subBuilder.BuildPartial();
              break;
            }
            case 442: {
              global::elnoVex.utils.LineCounterSelection.Builder subBuilder = global::elnoVex.utils.LineCounterSelection.CreateBuilder();
              if (result.hasLineCounterSelection) {
                subBuilder.MergeFrom(LineCounterSelection);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              LineCounterSelection = subBuilder.BuildPartial();
              break;
            }
            case 450: {
              global::elnoVex.utils.VideoSetLowLatencyMode.Builder subBuilder = global::elnoVex.utils.VideoSetLowLatencyMode.CreateBuilder();
              if (result.hasVideoSetLowLatencyMode) {
                subBuilder.MergeFrom(VideoSetLowLatencyMode);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              VideoSetLowLatencyMode = subBuilder.BuildPartial();
              break;
            }
            // Field 57, the highest field number this switch handles; larger tags go to default.
            case 458: {
              global::elnoVex.utils.FtpSetPassword.Builder subBuilder = global::elnoVex.utils.FtpSetPassword.CreateBuilder();
              if (result.hasFtpSetPassword) {
                subBuilder.MergeFrom(FtpSetPassword);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              FtpSetPassword = subBuilder.BuildPartial();
              break;
            }
          }
        }
        
        // Reached when ReadTag finds no further tag. Gathered unknown fields replace
        // UnknownFields, which lose nothing because the set was seeded from them.
        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        // The same builder is returned, so the caller can chain further calls after the merge.
        return this;
      }
    }
  }
  
}

#endregion Designer generated code
