/*
 * Serializes the Msg protocol buffer command envelope. IsInitialized checks that the required
 * message id and command are set, and that each nested command message it lists is complete
 * whenever that message is present. WriteTo runs the size calculation first, then writes every set
 * field as a tagged protobuf record in ascending field-number order, then appends the unknown
 * fields. SerializedSize returns the memoized byte count, or calls CalcSerializedSize when the
 * stored value is -1. The has flags decide which of the many optional payloads take part, so a
 * message carries its id, its command and only the payloads that are set.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace elnoVex.utils {
  #region Messages
  public sealed partial class Msg : pb::GeneratedMessage<Msg, Msg.Builder> {
    
    /// <summary>
    /// Returns false at the first unmet requirement: a missing MsgId, a missing Cmd, or a present
    /// submessage whose own IsInitialized is false. An absent submessage is never inspected, so
    /// leaving an optional payload unset can never make the message invalid.
    /// </summary>
    public override bool IsInitialized {
      get {
        // MsgId and Cmd are the two fields checked without a has guard. If either is missing, the
        // message counts as incomplete whatever payloads it holds.
        if (!hasMsgId) return false;
        if (!hasCmd) return false;
        // Each guarded check calls into the submessage's own IsInitialized. So a missing
        // requirement deep inside a nested message, for example inside LayerAdd, makes the whole
        // Msg report false.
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
        if (HasVideoStop) {
          if (!VideoStop.IsInitialized) return false;
        }
        if (HasEnableLiveTimestamp) {
          if (!EnableLiveTimestamp.IsInitialized) return false;
        }
        if (HasConfigureAnalyticsOverlay) {
          if (!ConfigureAnalyticsOverlay.IsInitialized) return false;
        }
        if (HasConfigureLatencyMeasurementMode) {
          if (!ConfigureLatencyMeasurementMode.IsInitialized) return false;
        }
        if (HasPtzNotification) {
          if (!PtzNotification.IsInitialized) return false;
        }
        if (HasConfigureLineCounters) {
          if (!ConfigureLineCounters.IsInitialized) return false;
        }
        if (HasLineCounterStartValues) {
          if (!LineCounterStartValues.IsInitialized) return false;
        }
        if (HasLineCounterSelection) {
          if (!LineCounterSelection.IsInitialized) return false;
        }
        if (HasVideoSetLowLatencyMode) {
          if (!VideoSetLowLatencyMode.IsInitialized) return false;
        }
        // This is reached only when every listed, present submessage passes its check.
        // FileDownload, FileInstall, GroupModificationMulti, Syslogmark and FtpSetPassword are
        // written by WriteTo but are not checked here, so their state never changes this result.
        return true;
      }
    }
    
    /// <summary>
    /// Writes the message in protobuf wire format to the given coded stream. Each field goes out
    /// under its fixed field number together with its name, and unset fields produce no output at
    /// all.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      // The size calculation runs before the first byte is written. Its return value is discarded
      // here.
      CalcSerializedSize();
      // Entries in _msgFieldNames do not follow field-number order. For example, field 1 uses
      // entry 34 and field 45 uses entry 0, so each call's index must be matched to its field by
      // name rather than by counting.
      string[] field_names = _msgFieldNames;
      // Fields are emitted in ascending field-number order, from 1 up to 57. Keeping this order
      // means that a new field must be inserted at the position matching its number.
      if (hasMsgId) {
        output.WriteUInt32(1, field_names[34], MsgId);
      }
      if (hasCmd) {
        // WriteEnum receives both the integer value and the enum value of Cmd. On the wire, field
        // 2 carries the integer.
        output.WriteEnum(2, field_names[9], (int) Cmd, Cmd);
      }
      // Each present submessage is written as a nested message under its own field number. When a
      // has flag is false, the field is skipped entirely and contributes no bytes.
      if (hasDesktopConnect) {
        output.WriteMessage(3, field_names[13], DesktopConnect);
      }
      if (hasLayerAdd) {
        output.WriteMessage(4, field_names[28], LayerAdd);
      }
      if (hasLayerDelete) {
        output.WriteMessage(5, field_names[29], LayerDelete);
      }
      if (hasLayerModify) {
        output.WriteMessage(6, field_names[30], LayerModify);
      }
      if (hasGraphicSet) {
        output.WriteMessage(7, field_names[24], GraphicSet);
      }
      if (hasGraphicClear) {
        output.WriteMessage(8, field_names[22], GraphicClear);
      }
      if (hasGraphicClearSet) {
        output.WriteMessage(9, field_names[23], GraphicClearSet);
      }
      if (hasVideoAdd) {
        output.WriteMessage(10, field_names[39], VideoAdd);
      }
      if (hasVideoDelete) {
        output.WriteMessage(11, field_names[40], VideoDelete);
      }
      if (hasVideoModify) {
        output.WriteMessage(12, field_names[42], VideoModify);
      }
      if (hasVideoPause) {
        output.WriteMessage(13, field_names[44], VideoPause);
      }
      if (hasVideoPlay) {
        output.WriteMessage(14, field_names[45], VideoPlay);
      }
      if (hasGetVideoInfo) {
        output.WriteMessage(15, field_names[20], GetVideoInfo);
      }
      if (hasLayerRaise) {
        output.WriteMessage(16, field_names[31], LayerRaise);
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
      // The numbering jumps from 19 (GroupPlay) to 21 here, so this method never writes a field
      // numbered 20.
      if (hasFileDownload) {
        output.WriteMessage(21, field_names[15], FileDownload);
      }
      if (hasFileInstall) {
        output.WriteMessage(22, field_names[16], FileInstall);
      }
      if (hasVideoSnapshot) {
        output.WriteMessage(23, field_names[52], VideoSnapshot);
      }
      if (hasVideoStepForward) {
        output.WriteMessage(24, field_names[54], VideoStepForward);
      }
      if (hasVideoStepBackward) {
        output.WriteMessage(25, field_names[53], VideoStepBackward);
      }
      if (hasGroupStepForward) {
        output.WriteMessage(26, field_names[27], GroupStepForward);
      }
      if (hasGroupStepBackward) {
        output.WriteMessage(27, field_names[26], GroupStepBackward);
      }
      if (hasGroupModificationMulti) {
        output.WriteMessage(28, field_names[25], GroupModificationMulti);
      }
      if (hasVideoOverlay) {
        output.WriteMessage(29, field_names[43], VideoOverlay);
      }
      if (hasGetVideoStats) {
        output.WriteMessage(30, field_names[21], GetVideoStats);
      }
      if (hasSyslogmark) {
        output.WriteMessage(31, field_names[38], Syslogmark);
      }
      if (hasTimeZoneSet) {
        output.WriteMessage(32, field_names[4], TimeZoneSet);
      }
      if (hasVideoSetMaxToPrimary) {
        output.WriteMessage(33, field_names[50], VideoSetMaxToPrimary);
      }
      if (hasVideoSetMaxToSecondary) {
        output.WriteMessage(34, field_names[51], VideoSetMaxToSecondary);
      }
      if (hasVideoSetMaxToIFrame) {
        output.WriteMessage(35, field_names[49], VideoSetMaxToIFrame);
      }
      if (hasVideoElementControl) {
        output.WriteMessage(36, field_names[41], VideoElementControl);
      }
      if (hasVideoRotate) {
        output.WriteMessage(37, field_names[47], VideoRotate);
      }
      if (hasVideoQueueFrames) {
        output.WriteMessage(38, field_names[46], VideoQueueFrames);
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
        output.WriteMessage(43, field_names[18], GetAudioInfo);
      }
      if (hasGetVideoCellInfo) {
        output.WriteMessage(44, field_names[19], GetVideoCellInfo);
      }
      if (hasAuthenticationUpdate) {
        output.WriteMessage(45, field_names[0], AuthenticationUpdate);
      }
		// From here down to field 57, the pattern is the same: a has flag guards each write, and
		// the field numbers keep increasing by one.
		if (hasSpinnerConfigure)
		{
			output.WriteMessage(46, field_names[36], SpinnerConfigure);
		}
		if (hasSpinnerShow)
		{
			output.WriteMessage(47, field_names[37], SpinnerShow);
		}
		if (hasVideoStop)
		{
			output.WriteMessage(48, field_names[55], VideoStop);
		}
		if (hasEnableLiveTimestamp)
		{
			output.WriteMessage(49, field_names[14], EnableLiveTimestamp);
		}
		if (hasConfigureAnalyticsOverlay)
		{
			output.WriteMessage(50, field_names[10], ConfigureAnalyticsOverlay);
		}
		if (hasConfigureLatencyMeasurementMode)
		{
			output.WriteMessage(51, field_names[11], ConfigureLatencyMeasurementMode);
		}
		if (hasPtzNotification)
		{
			output.WriteMessage(52, field_names[35], PtzNotification);
		}
		if (hasConfigureLineCounters)
		{
			output.WriteMessage(53, field_names[12], ConfigureLineCounters);
		}
		if (hasLineCounterStartValues)
		{
			output.WriteMessage(54, field_names[33], LineCounterStartValues);
		}
		if (hasLineCounterSelection)
		{
			output.WriteMessage(55, field_names[32], LineCounterSelection);
		}
		if (hasVideoSetLowLatencyMode)
		{
			output.WriteMessage(56, field_names[48], VideoSetLowLatencyMode);
		}
		// FtpSetPassword has the highest field number, 57. It is therefore the last known field
		// written, just before the unknown fields.
		if (hasFtpSetPassword)
		{
			output.WriteMessage(57, field_names[17], FtpSetPassword);
		}
		// Fields held in UnknownFields, which have no matching member on this class, are appended
		// after all known fields. This lets them survive a parse-and-write round trip.
		UnknownFields.WriteTo(output);
	}
    
    
    /// <summary>
    /// Returns memoizedSerializedSize when it already holds a value. A value of -1 marks the size
    /// as not yet computed, and in that case CalcSerializedSize does the work. For example, a first
    /// call with the stored value at -1 falls through to CalcSerializedSize. Whether later calls
    /// take the fast path depends on that method storing its result.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // Any value other than -1, including 0 for a message with no set fields, is treated as a
        // valid cached size and returned at once.
        if (size != -1) return size;

        return CalcSerializedSize();
      }
    }
  }
  #endregion
}

#endregion Designer generated code
