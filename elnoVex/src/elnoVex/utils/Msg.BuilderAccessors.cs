//------------------------------------------------------------
// THIS FILE WAS GENERATED FROM THE DESCRIPTOR EMBEDDED IN elnoVex/utils/CfgApi.cs
// (the Builder accessors of Msg that Msg.BuilderLaterAccessors.cs does not hold) - DO NOT MODIFY
//------------------------------------------------------------

#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace elnoVex.utils {
  #region Messages
  public sealed partial class Msg : pb::GeneratedMessage<Msg, Msg.Builder> {
    public sealed partial class Builder : pb::GeneratedBuilder<Msg, Builder> {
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
      public Builder ClearMsgId() {
        PrepareBuilder();
        result.hasMsgId = false;
        result.msgId_ = 0;
        return this;
      }

      public bool HasCmd {
        get { return result.hasCmd; }
      }
      public global::elnoVex.utils.CmdType Cmd {
        get { return result.Cmd; }
        set { SetCmd(value); }
      }
      public Builder SetCmd(global::elnoVex.utils.CmdType value) {
        PrepareBuilder();
        result.hasCmd = true;
        result.cmd_ = value;
        return this;
      }
      public Builder ClearCmd() {
        PrepareBuilder();
        result.hasCmd = false;
        result.cmd_ = global::elnoVex.utils.CmdType.LOCK;
        return this;
      }

      public bool HasDesktopConnect {
        get { return result.hasDesktopConnect; }
      }
      public global::elnoVex.utils.DesktopConnect DesktopConnect {
        get { return result.DesktopConnect; }
        set { SetDesktopConnect(value); }
      }
      public Builder SetDesktopConnect(global::elnoVex.utils.DesktopConnect value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasDesktopConnect = true;
        result.desktopConnect_ = value;
        return this;
      }
      public Builder SetDesktopConnect(global::elnoVex.utils.DesktopConnect.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasDesktopConnect = true;
        result.desktopConnect_ = builderForValue.Build();
        return this;
      }
      public Builder MergeDesktopConnect(global::elnoVex.utils.DesktopConnect value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasDesktopConnect &&
            result.desktopConnect_ != global::elnoVex.utils.DesktopConnect.DefaultInstance) {
            result.desktopConnect_ = global::elnoVex.utils.DesktopConnect.CreateBuilder(result.desktopConnect_).MergeFrom(value).BuildPartial();
        } else {
          result.desktopConnect_ = value;
        }
        result.hasDesktopConnect = true;
        return this;
      }
      public Builder ClearDesktopConnect() {
        PrepareBuilder();
        result.hasDesktopConnect = false;
        result.desktopConnect_ = null;
        return this;
      }

      public bool HasLayerAdd {
        get { return result.hasLayerAdd; }
      }
      public global::elnoVex.utils.LayerAdd LayerAdd {
        get { return result.LayerAdd; }
        set { SetLayerAdd(value); }
      }
      public Builder SetLayerAdd(global::elnoVex.utils.LayerAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLayerAdd = true;
        result.layerAdd_ = value;
        return this;
      }
      public Builder SetLayerAdd(global::elnoVex.utils.LayerAdd.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasLayerAdd = true;
        result.layerAdd_ = builderForValue.Build();
        return this;
      }
      public Builder MergeLayerAdd(global::elnoVex.utils.LayerAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasLayerAdd &&
            result.layerAdd_ != global::elnoVex.utils.LayerAdd.DefaultInstance) {
            result.layerAdd_ = global::elnoVex.utils.LayerAdd.CreateBuilder(result.layerAdd_).MergeFrom(value).BuildPartial();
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

      public bool HasLayerDelete {
        get { return result.hasLayerDelete; }
      }
      public global::elnoVex.utils.LayerDelete LayerDelete {
        get { return result.LayerDelete; }
        set { SetLayerDelete(value); }
      }
      public Builder SetLayerDelete(global::elnoVex.utils.LayerDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLayerDelete = true;
        result.layerDelete_ = value;
        return this;
      }
      public Builder SetLayerDelete(global::elnoVex.utils.LayerDelete.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasLayerDelete = true;
        result.layerDelete_ = builderForValue.Build();
        return this;
      }
      public Builder MergeLayerDelete(global::elnoVex.utils.LayerDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasLayerDelete &&
            result.layerDelete_ != global::elnoVex.utils.LayerDelete.DefaultInstance) {
            result.layerDelete_ = global::elnoVex.utils.LayerDelete.CreateBuilder(result.layerDelete_).MergeFrom(value).BuildPartial();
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

      public bool HasLayerModify {
        get { return result.hasLayerModify; }
      }
      public global::elnoVex.utils.LayerModify LayerModify {
        get { return result.LayerModify; }
        set { SetLayerModify(value); }
      }
      public Builder SetLayerModify(global::elnoVex.utils.LayerModify value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLayerModify = true;
        result.layerModify_ = value;
        return this;
      }
      public Builder SetLayerModify(global::elnoVex.utils.LayerModify.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasLayerModify = true;
        result.layerModify_ = builderForValue.Build();
        return this;
      }
      public Builder MergeLayerModify(global::elnoVex.utils.LayerModify value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasLayerModify &&
            result.layerModify_ != global::elnoVex.utils.LayerModify.DefaultInstance) {
            result.layerModify_ = global::elnoVex.utils.LayerModify.CreateBuilder(result.layerModify_).MergeFrom(value).BuildPartial();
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

      public bool HasGraphicSet {
        get { return result.hasGraphicSet; }
      }
      public global::elnoVex.utils.GraphicSet GraphicSet {
        get { return result.GraphicSet; }
        set { SetGraphicSet(value); }
      }
      public Builder SetGraphicSet(global::elnoVex.utils.GraphicSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGraphicSet = true;
        result.graphicSet_ = value;
        return this;
      }
      public Builder SetGraphicSet(global::elnoVex.utils.GraphicSet.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGraphicSet = true;
        result.graphicSet_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGraphicSet(global::elnoVex.utils.GraphicSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGraphicSet &&
            result.graphicSet_ != global::elnoVex.utils.GraphicSet.DefaultInstance) {
            result.graphicSet_ = global::elnoVex.utils.GraphicSet.CreateBuilder(result.graphicSet_).MergeFrom(value).BuildPartial();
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

      public bool HasGraphicClear {
        get { return result.hasGraphicClear; }
      }
      public global::elnoVex.utils.GraphicClear GraphicClear {
        get { return result.GraphicClear; }
        set { SetGraphicClear(value); }
      }
      public Builder SetGraphicClear(global::elnoVex.utils.GraphicClear value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGraphicClear = true;
        result.graphicClear_ = value;
        return this;
      }
      public Builder SetGraphicClear(global::elnoVex.utils.GraphicClear.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGraphicClear = true;
        result.graphicClear_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGraphicClear(global::elnoVex.utils.GraphicClear value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGraphicClear &&
            result.graphicClear_ != global::elnoVex.utils.GraphicClear.DefaultInstance) {
            result.graphicClear_ = global::elnoVex.utils.GraphicClear.CreateBuilder(result.graphicClear_).MergeFrom(value).BuildPartial();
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

      public bool HasGraphicClearSet {
        get { return result.hasGraphicClearSet; }
      }
      public global::elnoVex.utils.GraphicClearSet GraphicClearSet {
        get { return result.GraphicClearSet; }
        set { SetGraphicClearSet(value); }
      }
      public Builder SetGraphicClearSet(global::elnoVex.utils.GraphicClearSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGraphicClearSet = true;
        result.graphicClearSet_ = value;
        return this;
      }
      public Builder SetGraphicClearSet(global::elnoVex.utils.GraphicClearSet.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGraphicClearSet = true;
        result.graphicClearSet_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGraphicClearSet(global::elnoVex.utils.GraphicClearSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGraphicClearSet &&
            result.graphicClearSet_ != global::elnoVex.utils.GraphicClearSet.DefaultInstance) {
            result.graphicClearSet_ = global::elnoVex.utils.GraphicClearSet.CreateBuilder(result.graphicClearSet_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoAdd {
        get { return result.hasVideoAdd; }
      }
      public global::elnoVex.utils.VideoAdd VideoAdd {
        get { return result.VideoAdd; }
        set { SetVideoAdd(value); }
      }
      public Builder SetVideoAdd(global::elnoVex.utils.VideoAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoAdd = true;
        result.videoAdd_ = value;
        return this;
      }
      public Builder SetVideoAdd(global::elnoVex.utils.VideoAdd.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoAdd = true;
        result.videoAdd_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoAdd(global::elnoVex.utils.VideoAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoAdd &&
            result.videoAdd_ != global::elnoVex.utils.VideoAdd.DefaultInstance) {
            result.videoAdd_ = global::elnoVex.utils.VideoAdd.CreateBuilder(result.videoAdd_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoDelete {
        get { return result.hasVideoDelete; }
      }
      public global::elnoVex.utils.VideoDelete VideoDelete {
        get { return result.VideoDelete; }
        set { SetVideoDelete(value); }
      }
      public Builder SetVideoDelete(global::elnoVex.utils.VideoDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoDelete = true;
        result.videoDelete_ = value;
        return this;
      }
      public Builder SetVideoDelete(global::elnoVex.utils.VideoDelete.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoDelete = true;
        result.videoDelete_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoDelete(global::elnoVex.utils.VideoDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoDelete &&
            result.videoDelete_ != global::elnoVex.utils.VideoDelete.DefaultInstance) {
            result.videoDelete_ = global::elnoVex.utils.VideoDelete.CreateBuilder(result.videoDelete_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoModify {
        get { return result.hasVideoModify; }
      }
      public global::elnoVex.utils.VideoModify VideoModify {
        get { return result.VideoModify; }
        set { SetVideoModify(value); }
      }
      public Builder SetVideoModify(global::elnoVex.utils.VideoModify value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoModify = true;
        result.videoModify_ = value;
        return this;
      }
      public Builder SetVideoModify(global::elnoVex.utils.VideoModify.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoModify = true;
        result.videoModify_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoModify(global::elnoVex.utils.VideoModify value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoModify &&
            result.videoModify_ != global::elnoVex.utils.VideoModify.DefaultInstance) {
            result.videoModify_ = global::elnoVex.utils.VideoModify.CreateBuilder(result.videoModify_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoPause {
        get { return result.hasVideoPause; }
      }
      public global::elnoVex.utils.VideoPause VideoPause {
        get { return result.VideoPause; }
        set { SetVideoPause(value); }
      }
      public Builder SetVideoPause(global::elnoVex.utils.VideoPause value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoPause = true;
        result.videoPause_ = value;
        return this;
      }
      public Builder SetVideoPause(global::elnoVex.utils.VideoPause.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoPause = true;
        result.videoPause_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoPause(global::elnoVex.utils.VideoPause value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoPause &&
            result.videoPause_ != global::elnoVex.utils.VideoPause.DefaultInstance) {
            result.videoPause_ = global::elnoVex.utils.VideoPause.CreateBuilder(result.videoPause_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoPlay {
        get { return result.hasVideoPlay; }
      }
      public global::elnoVex.utils.VideoPlay VideoPlay {
        get { return result.VideoPlay; }
        set { SetVideoPlay(value); }
      }
      public Builder SetVideoPlay(global::elnoVex.utils.VideoPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoPlay = true;
        result.videoPlay_ = value;
        return this;
      }
      public Builder SetVideoPlay(global::elnoVex.utils.VideoPlay.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoPlay = true;
        result.videoPlay_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoPlay(global::elnoVex.utils.VideoPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoPlay &&
            result.videoPlay_ != global::elnoVex.utils.VideoPlay.DefaultInstance) {
            result.videoPlay_ = global::elnoVex.utils.VideoPlay.CreateBuilder(result.videoPlay_).MergeFrom(value).BuildPartial();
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

      public bool HasGetVideoInfo {
        get { return result.hasGetVideoInfo; }
      }
      public global::elnoVex.utils.GetVideoInfo GetVideoInfo {
        get { return result.GetVideoInfo; }
        set { SetGetVideoInfo(value); }
      }
      public Builder SetGetVideoInfo(global::elnoVex.utils.GetVideoInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetVideoInfo = true;
        result.getVideoInfo_ = value;
        return this;
      }
      public Builder SetGetVideoInfo(global::elnoVex.utils.GetVideoInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetVideoInfo = true;
        result.getVideoInfo_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetVideoInfo(global::elnoVex.utils.GetVideoInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetVideoInfo &&
            result.getVideoInfo_ != global::elnoVex.utils.GetVideoInfo.DefaultInstance) {
            result.getVideoInfo_ = global::elnoVex.utils.GetVideoInfo.CreateBuilder(result.getVideoInfo_).MergeFrom(value).BuildPartial();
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

      public bool HasLayerRaise {
        get { return result.hasLayerRaise; }
      }
      public global::elnoVex.utils.LayerRaise LayerRaise {
        get { return result.LayerRaise; }
        set { SetLayerRaise(value); }
      }
      public Builder SetLayerRaise(global::elnoVex.utils.LayerRaise value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasLayerRaise = true;
        result.layerRaise_ = value;
        return this;
      }
      public Builder SetLayerRaise(global::elnoVex.utils.LayerRaise.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasLayerRaise = true;
        result.layerRaise_ = builderForValue.Build();
        return this;
      }
      public Builder MergeLayerRaise(global::elnoVex.utils.LayerRaise value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasLayerRaise &&
            result.layerRaise_ != global::elnoVex.utils.LayerRaise.DefaultInstance) {
            result.layerRaise_ = global::elnoVex.utils.LayerRaise.CreateBuilder(result.layerRaise_).MergeFrom(value).BuildPartial();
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

      public bool HasNTPServerSet {
        get { return result.hasNTPServerSet; }
      }
      public global::elnoVex.utils.NTPServerSet NTPServerSet {
        get { return result.NTPServerSet; }
        set { SetNTPServerSet(value); }
      }
      public Builder SetNTPServerSet(global::elnoVex.utils.NTPServerSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasNTPServerSet = true;
        result.nTPServerSet_ = value;
        return this;
      }
      public Builder SetNTPServerSet(global::elnoVex.utils.NTPServerSet.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasNTPServerSet = true;
        result.nTPServerSet_ = builderForValue.Build();
        return this;
      }
      public Builder MergeNTPServerSet(global::elnoVex.utils.NTPServerSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasNTPServerSet &&
            result.nTPServerSet_ != global::elnoVex.utils.NTPServerSet.DefaultInstance) {
            result.nTPServerSet_ = global::elnoVex.utils.NTPServerSet.CreateBuilder(result.nTPServerSet_).MergeFrom(value).BuildPartial();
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

      public bool HasGroupModification {
        get { return result.hasGroupModification; }
      }
      public global::elnoVex.utils.GroupModification GroupModification {
        get { return result.GroupModification; }
        set { SetGroupModification(value); }
      }
      public Builder SetGroupModification(global::elnoVex.utils.GroupModification value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGroupModification = true;
        result.groupModification_ = value;
        return this;
      }
      public Builder SetGroupModification(global::elnoVex.utils.GroupModification.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGroupModification = true;
        result.groupModification_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGroupModification(global::elnoVex.utils.GroupModification value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGroupModification &&
            result.groupModification_ != global::elnoVex.utils.GroupModification.DefaultInstance) {
            result.groupModification_ = global::elnoVex.utils.GroupModification.CreateBuilder(result.groupModification_).MergeFrom(value).BuildPartial();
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

      public bool HasGroupPlay {
        get { return result.hasGroupPlay; }
      }
      public global::elnoVex.utils.GroupPlay GroupPlay {
        get { return result.GroupPlay; }
        set { SetGroupPlay(value); }
      }
      public Builder SetGroupPlay(global::elnoVex.utils.GroupPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGroupPlay = true;
        result.groupPlay_ = value;
        return this;
      }
      public Builder SetGroupPlay(global::elnoVex.utils.GroupPlay.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGroupPlay = true;
        result.groupPlay_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGroupPlay(global::elnoVex.utils.GroupPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGroupPlay &&
            result.groupPlay_ != global::elnoVex.utils.GroupPlay.DefaultInstance) {
            result.groupPlay_ = global::elnoVex.utils.GroupPlay.CreateBuilder(result.groupPlay_).MergeFrom(value).BuildPartial();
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

      public bool HasFileDownload {
        get { return result.hasFileDownload; }
      }
      public global::elnoVex.utils.FileDownload FileDownload {
        get { return result.FileDownload; }
        set { SetFileDownload(value); }
      }
      public Builder SetFileDownload(global::elnoVex.utils.FileDownload value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasFileDownload = true;
        result.fileDownload_ = value;
        return this;
      }
      public Builder SetFileDownload(global::elnoVex.utils.FileDownload.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasFileDownload = true;
        result.fileDownload_ = builderForValue.Build();
        return this;
      }
      public Builder MergeFileDownload(global::elnoVex.utils.FileDownload value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasFileDownload &&
            result.fileDownload_ != global::elnoVex.utils.FileDownload.DefaultInstance) {
            result.fileDownload_ = global::elnoVex.utils.FileDownload.CreateBuilder(result.fileDownload_).MergeFrom(value).BuildPartial();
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

      public bool HasFileInstall {
        get { return result.hasFileInstall; }
      }
      public global::elnoVex.utils.FileInstall FileInstall {
        get { return result.FileInstall; }
        set { SetFileInstall(value); }
      }
      public Builder SetFileInstall(global::elnoVex.utils.FileInstall value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasFileInstall = true;
        result.fileInstall_ = value;
        return this;
      }
      public Builder SetFileInstall(global::elnoVex.utils.FileInstall.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasFileInstall = true;
        result.fileInstall_ = builderForValue.Build();
        return this;
      }
      public Builder MergeFileInstall(global::elnoVex.utils.FileInstall value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasFileInstall &&
            result.fileInstall_ != global::elnoVex.utils.FileInstall.DefaultInstance) {
            result.fileInstall_ = global::elnoVex.utils.FileInstall.CreateBuilder(result.fileInstall_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoSnapshot {
        get { return result.hasVideoSnapshot; }
      }
      public global::elnoVex.utils.VideoSnapshot VideoSnapshot {
        get { return result.VideoSnapshot; }
        set { SetVideoSnapshot(value); }
      }
      public Builder SetVideoSnapshot(global::elnoVex.utils.VideoSnapshot value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoSnapshot = true;
        result.videoSnapshot_ = value;
        return this;
      }
      public Builder SetVideoSnapshot(global::elnoVex.utils.VideoSnapshot.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoSnapshot = true;
        result.videoSnapshot_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoSnapshot(global::elnoVex.utils.VideoSnapshot value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoSnapshot &&
            result.videoSnapshot_ != global::elnoVex.utils.VideoSnapshot.DefaultInstance) {
            result.videoSnapshot_ = global::elnoVex.utils.VideoSnapshot.CreateBuilder(result.videoSnapshot_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoStepForward {
        get { return result.hasVideoStepForward; }
      }
      public global::elnoVex.utils.VideoStepForward VideoStepForward {
        get { return result.VideoStepForward; }
        set { SetVideoStepForward(value); }
      }
      public Builder SetVideoStepForward(global::elnoVex.utils.VideoStepForward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoStepForward = true;
        result.videoStepForward_ = value;
        return this;
      }
      public Builder SetVideoStepForward(global::elnoVex.utils.VideoStepForward.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoStepForward = true;
        result.videoStepForward_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoStepForward(global::elnoVex.utils.VideoStepForward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoStepForward &&
            result.videoStepForward_ != global::elnoVex.utils.VideoStepForward.DefaultInstance) {
            result.videoStepForward_ = global::elnoVex.utils.VideoStepForward.CreateBuilder(result.videoStepForward_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoStepBackward {
        get { return result.hasVideoStepBackward; }
      }
      public global::elnoVex.utils.VideoStepBackward VideoStepBackward {
        get { return result.VideoStepBackward; }
        set { SetVideoStepBackward(value); }
      }
      public Builder SetVideoStepBackward(global::elnoVex.utils.VideoStepBackward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoStepBackward = true;
        result.videoStepBackward_ = value;
        return this;
      }
      public Builder SetVideoStepBackward(global::elnoVex.utils.VideoStepBackward.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoStepBackward = true;
        result.videoStepBackward_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoStepBackward(global::elnoVex.utils.VideoStepBackward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoStepBackward &&
            result.videoStepBackward_ != global::elnoVex.utils.VideoStepBackward.DefaultInstance) {
            result.videoStepBackward_ = global::elnoVex.utils.VideoStepBackward.CreateBuilder(result.videoStepBackward_).MergeFrom(value).BuildPartial();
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

      public bool HasGroupStepForward {
        get { return result.hasGroupStepForward; }
      }
      public global::elnoVex.utils.GroupStepForward GroupStepForward {
        get { return result.GroupStepForward; }
        set { SetGroupStepForward(value); }
      }
      public Builder SetGroupStepForward(global::elnoVex.utils.GroupStepForward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGroupStepForward = true;
        result.groupStepForward_ = value;
        return this;
      }
      public Builder SetGroupStepForward(global::elnoVex.utils.GroupStepForward.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGroupStepForward = true;
        result.groupStepForward_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGroupStepForward(global::elnoVex.utils.GroupStepForward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGroupStepForward &&
            result.groupStepForward_ != global::elnoVex.utils.GroupStepForward.DefaultInstance) {
            result.groupStepForward_ = global::elnoVex.utils.GroupStepForward.CreateBuilder(result.groupStepForward_).MergeFrom(value).BuildPartial();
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

      public bool HasGroupStepBackward {
        get { return result.hasGroupStepBackward; }
      }
      public global::elnoVex.utils.GroupStepBackward GroupStepBackward {
        get { return result.GroupStepBackward; }
        set { SetGroupStepBackward(value); }
      }
      public Builder SetGroupStepBackward(global::elnoVex.utils.GroupStepBackward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGroupStepBackward = true;
        result.groupStepBackward_ = value;
        return this;
      }
      public Builder SetGroupStepBackward(global::elnoVex.utils.GroupStepBackward.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGroupStepBackward = true;
        result.groupStepBackward_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGroupStepBackward(global::elnoVex.utils.GroupStepBackward value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGroupStepBackward &&
            result.groupStepBackward_ != global::elnoVex.utils.GroupStepBackward.DefaultInstance) {
            result.groupStepBackward_ = global::elnoVex.utils.GroupStepBackward.CreateBuilder(result.groupStepBackward_).MergeFrom(value).BuildPartial();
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

      public bool HasGroupModificationMulti {
        get { return result.hasGroupModificationMulti; }
      }
      public global::elnoVex.utils.GroupModificationMulti GroupModificationMulti {
        get { return result.GroupModificationMulti; }
        set { SetGroupModificationMulti(value); }
      }
      public Builder SetGroupModificationMulti(global::elnoVex.utils.GroupModificationMulti value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGroupModificationMulti = true;
        result.groupModificationMulti_ = value;
        return this;
      }
      public Builder SetGroupModificationMulti(global::elnoVex.utils.GroupModificationMulti.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGroupModificationMulti = true;
        result.groupModificationMulti_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGroupModificationMulti(global::elnoVex.utils.GroupModificationMulti value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGroupModificationMulti &&
            result.groupModificationMulti_ != global::elnoVex.utils.GroupModificationMulti.DefaultInstance) {
            result.groupModificationMulti_ = global::elnoVex.utils.GroupModificationMulti.CreateBuilder(result.groupModificationMulti_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoOverlay {
        get { return result.hasVideoOverlay; }
      }
      public global::elnoVex.utils.VideoOverlay VideoOverlay {
        get { return result.VideoOverlay; }
        set { SetVideoOverlay(value); }
      }
      public Builder SetVideoOverlay(global::elnoVex.utils.VideoOverlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoOverlay = true;
        result.videoOverlay_ = value;
        return this;
      }
      public Builder SetVideoOverlay(global::elnoVex.utils.VideoOverlay.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoOverlay = true;
        result.videoOverlay_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoOverlay(global::elnoVex.utils.VideoOverlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoOverlay &&
            result.videoOverlay_ != global::elnoVex.utils.VideoOverlay.DefaultInstance) {
            result.videoOverlay_ = global::elnoVex.utils.VideoOverlay.CreateBuilder(result.videoOverlay_).MergeFrom(value).BuildPartial();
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

      public bool HasGetVideoStats {
        get { return result.hasGetVideoStats; }
      }
      public global::elnoVex.utils.GetVideoStats GetVideoStats {
        get { return result.GetVideoStats; }
        set { SetGetVideoStats(value); }
      }
      public Builder SetGetVideoStats(global::elnoVex.utils.GetVideoStats value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetVideoStats = true;
        result.getVideoStats_ = value;
        return this;
      }
      public Builder SetGetVideoStats(global::elnoVex.utils.GetVideoStats.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetVideoStats = true;
        result.getVideoStats_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetVideoStats(global::elnoVex.utils.GetVideoStats value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetVideoStats &&
            result.getVideoStats_ != global::elnoVex.utils.GetVideoStats.DefaultInstance) {
            result.getVideoStats_ = global::elnoVex.utils.GetVideoStats.CreateBuilder(result.getVideoStats_).MergeFrom(value).BuildPartial();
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

      public bool HasSyslogmark {
        get { return result.hasSyslogmark; }
      }
      public global::elnoVex.utils.SyslogMark Syslogmark {
        get { return result.Syslogmark; }
        set { SetSyslogmark(value); }
      }
      public Builder SetSyslogmark(global::elnoVex.utils.SyslogMark value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSyslogmark = true;
        result.syslogmark_ = value;
        return this;
      }
      public Builder SetSyslogmark(global::elnoVex.utils.SyslogMark.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSyslogmark = true;
        result.syslogmark_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSyslogmark(global::elnoVex.utils.SyslogMark value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSyslogmark &&
            result.syslogmark_ != global::elnoVex.utils.SyslogMark.DefaultInstance) {
            result.syslogmark_ = global::elnoVex.utils.SyslogMark.CreateBuilder(result.syslogmark_).MergeFrom(value).BuildPartial();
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

      public bool HasTimeZoneSet {
        get { return result.hasTimeZoneSet; }
      }
      public global::elnoVex.utils.TimeZoneSet TimeZoneSet {
        get { return result.TimeZoneSet; }
        set { SetTimeZoneSet(value); }
      }
      public Builder SetTimeZoneSet(global::elnoVex.utils.TimeZoneSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTimeZoneSet = true;
        result.timeZoneSet_ = value;
        return this;
      }
      public Builder SetTimeZoneSet(global::elnoVex.utils.TimeZoneSet.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasTimeZoneSet = true;
        result.timeZoneSet_ = builderForValue.Build();
        return this;
      }
      public Builder MergeTimeZoneSet(global::elnoVex.utils.TimeZoneSet value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasTimeZoneSet &&
            result.timeZoneSet_ != global::elnoVex.utils.TimeZoneSet.DefaultInstance) {
            result.timeZoneSet_ = global::elnoVex.utils.TimeZoneSet.CreateBuilder(result.timeZoneSet_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoSetMaxToPrimary {
        get { return result.hasVideoSetMaxToPrimary; }
      }
      public global::elnoVex.utils.VideoSetMaxToPrimary VideoSetMaxToPrimary {
        get { return result.VideoSetMaxToPrimary; }
        set { SetVideoSetMaxToPrimary(value); }
      }
      public Builder SetVideoSetMaxToPrimary(global::elnoVex.utils.VideoSetMaxToPrimary value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoSetMaxToPrimary = true;
        result.videoSetMaxToPrimary_ = value;
        return this;
      }
      public Builder SetVideoSetMaxToPrimary(global::elnoVex.utils.VideoSetMaxToPrimary.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoSetMaxToPrimary = true;
        result.videoSetMaxToPrimary_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoSetMaxToPrimary(global::elnoVex.utils.VideoSetMaxToPrimary value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoSetMaxToPrimary &&
            result.videoSetMaxToPrimary_ != global::elnoVex.utils.VideoSetMaxToPrimary.DefaultInstance) {
            result.videoSetMaxToPrimary_ = global::elnoVex.utils.VideoSetMaxToPrimary.CreateBuilder(result.videoSetMaxToPrimary_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoSetMaxToSecondary {
        get { return result.hasVideoSetMaxToSecondary; }
      }
      public global::elnoVex.utils.VideoSetMaxToSecondary VideoSetMaxToSecondary {
        get { return result.VideoSetMaxToSecondary; }
        set { SetVideoSetMaxToSecondary(value); }
      }
      public Builder SetVideoSetMaxToSecondary(global::elnoVex.utils.VideoSetMaxToSecondary value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoSetMaxToSecondary = true;
        result.videoSetMaxToSecondary_ = value;
        return this;
      }
      public Builder SetVideoSetMaxToSecondary(global::elnoVex.utils.VideoSetMaxToSecondary.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoSetMaxToSecondary = true;
        result.videoSetMaxToSecondary_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoSetMaxToSecondary(global::elnoVex.utils.VideoSetMaxToSecondary value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoSetMaxToSecondary &&
            result.videoSetMaxToSecondary_ != global::elnoVex.utils.VideoSetMaxToSecondary.DefaultInstance) {
            result.videoSetMaxToSecondary_ = global::elnoVex.utils.VideoSetMaxToSecondary.CreateBuilder(result.videoSetMaxToSecondary_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoSetMaxToIFrame {
        get { return result.hasVideoSetMaxToIFrame; }
      }
      public global::elnoVex.utils.VideoSetMaxToIFrame VideoSetMaxToIFrame {
        get { return result.VideoSetMaxToIFrame; }
        set { SetVideoSetMaxToIFrame(value); }
      }
      public Builder SetVideoSetMaxToIFrame(global::elnoVex.utils.VideoSetMaxToIFrame value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoSetMaxToIFrame = true;
        result.videoSetMaxToIFrame_ = value;
        return this;
      }
      public Builder SetVideoSetMaxToIFrame(global::elnoVex.utils.VideoSetMaxToIFrame.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoSetMaxToIFrame = true;
        result.videoSetMaxToIFrame_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoSetMaxToIFrame(global::elnoVex.utils.VideoSetMaxToIFrame value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoSetMaxToIFrame &&
            result.videoSetMaxToIFrame_ != global::elnoVex.utils.VideoSetMaxToIFrame.DefaultInstance) {
            result.videoSetMaxToIFrame_ = global::elnoVex.utils.VideoSetMaxToIFrame.CreateBuilder(result.videoSetMaxToIFrame_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoElementControl {
        get { return result.hasVideoElementControl; }
      }
      public global::elnoVex.utils.VideoElementControl VideoElementControl {
        get { return result.VideoElementControl; }
        set { SetVideoElementControl(value); }
      }
      public Builder SetVideoElementControl(global::elnoVex.utils.VideoElementControl value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoElementControl = true;
        result.videoElementControl_ = value;
        return this;
      }
      public Builder SetVideoElementControl(global::elnoVex.utils.VideoElementControl.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoElementControl = true;
        result.videoElementControl_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoElementControl(global::elnoVex.utils.VideoElementControl value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoElementControl &&
            result.videoElementControl_ != global::elnoVex.utils.VideoElementControl.DefaultInstance) {
            result.videoElementControl_ = global::elnoVex.utils.VideoElementControl.CreateBuilder(result.videoElementControl_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoRotate {
        get { return result.hasVideoRotate; }
      }
      public global::elnoVex.utils.VideoRotate VideoRotate {
        get { return result.VideoRotate; }
        set { SetVideoRotate(value); }
      }
      public Builder SetVideoRotate(global::elnoVex.utils.VideoRotate value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoRotate = true;
        result.videoRotate_ = value;
        return this;
      }
      public Builder SetVideoRotate(global::elnoVex.utils.VideoRotate.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoRotate = true;
        result.videoRotate_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoRotate(global::elnoVex.utils.VideoRotate value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoRotate &&
            result.videoRotate_ != global::elnoVex.utils.VideoRotate.DefaultInstance) {
            result.videoRotate_ = global::elnoVex.utils.VideoRotate.CreateBuilder(result.videoRotate_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoQueueFrames {
        get { return result.hasVideoQueueFrames; }
      }
      public global::elnoVex.utils.VideoQueueFrames VideoQueueFrames {
        get { return result.VideoQueueFrames; }
        set { SetVideoQueueFrames(value); }
      }
      public Builder SetVideoQueueFrames(global::elnoVex.utils.VideoQueueFrames value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoQueueFrames = true;
        result.videoQueueFrames_ = value;
        return this;
      }
      public Builder SetVideoQueueFrames(global::elnoVex.utils.VideoQueueFrames.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoQueueFrames = true;
        result.videoQueueFrames_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoQueueFrames(global::elnoVex.utils.VideoQueueFrames value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoQueueFrames &&
            result.videoQueueFrames_ != global::elnoVex.utils.VideoQueueFrames.DefaultInstance) {
            result.videoQueueFrames_ = global::elnoVex.utils.VideoQueueFrames.CreateBuilder(result.videoQueueFrames_).MergeFrom(value).BuildPartial();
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

      public bool HasAudioAdd {
        get { return result.hasAudioAdd; }
      }
      public global::elnoVex.utils.AudioAdd AudioAdd {
        get { return result.AudioAdd; }
        set { SetAudioAdd(value); }
      }
      public Builder SetAudioAdd(global::elnoVex.utils.AudioAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAudioAdd = true;
        result.audioAdd_ = value;
        return this;
      }
      public Builder SetAudioAdd(global::elnoVex.utils.AudioAdd.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAudioAdd = true;
        result.audioAdd_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAudioAdd(global::elnoVex.utils.AudioAdd value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAudioAdd &&
            result.audioAdd_ != global::elnoVex.utils.AudioAdd.DefaultInstance) {
            result.audioAdd_ = global::elnoVex.utils.AudioAdd.CreateBuilder(result.audioAdd_).MergeFrom(value).BuildPartial();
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

      public bool HasAudioDelete {
        get { return result.hasAudioDelete; }
      }
      public global::elnoVex.utils.AudioDelete AudioDelete {
        get { return result.AudioDelete; }
        set { SetAudioDelete(value); }
      }
      public Builder SetAudioDelete(global::elnoVex.utils.AudioDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAudioDelete = true;
        result.audioDelete_ = value;
        return this;
      }
      public Builder SetAudioDelete(global::elnoVex.utils.AudioDelete.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAudioDelete = true;
        result.audioDelete_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAudioDelete(global::elnoVex.utils.AudioDelete value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAudioDelete &&
            result.audioDelete_ != global::elnoVex.utils.AudioDelete.DefaultInstance) {
            result.audioDelete_ = global::elnoVex.utils.AudioDelete.CreateBuilder(result.audioDelete_).MergeFrom(value).BuildPartial();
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

      public bool HasAudioPause {
        get { return result.hasAudioPause; }
      }
      public global::elnoVex.utils.AudioPause AudioPause {
        get { return result.AudioPause; }
        set { SetAudioPause(value); }
      }
      public Builder SetAudioPause(global::elnoVex.utils.AudioPause value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAudioPause = true;
        result.audioPause_ = value;
        return this;
      }
      public Builder SetAudioPause(global::elnoVex.utils.AudioPause.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAudioPause = true;
        result.audioPause_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAudioPause(global::elnoVex.utils.AudioPause value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAudioPause &&
            result.audioPause_ != global::elnoVex.utils.AudioPause.DefaultInstance) {
            result.audioPause_ = global::elnoVex.utils.AudioPause.CreateBuilder(result.audioPause_).MergeFrom(value).BuildPartial();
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

      public bool HasAudioPlay {
        get { return result.hasAudioPlay; }
      }
      public global::elnoVex.utils.AudioPlay AudioPlay {
        get { return result.AudioPlay; }
        set { SetAudioPlay(value); }
      }
      public Builder SetAudioPlay(global::elnoVex.utils.AudioPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAudioPlay = true;
        result.audioPlay_ = value;
        return this;
      }
      public Builder SetAudioPlay(global::elnoVex.utils.AudioPlay.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAudioPlay = true;
        result.audioPlay_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAudioPlay(global::elnoVex.utils.AudioPlay value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAudioPlay &&
            result.audioPlay_ != global::elnoVex.utils.AudioPlay.DefaultInstance) {
            result.audioPlay_ = global::elnoVex.utils.AudioPlay.CreateBuilder(result.audioPlay_).MergeFrom(value).BuildPartial();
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

      public bool HasGetAudioInfo {
        get { return result.hasGetAudioInfo; }
      }
      public global::elnoVex.utils.GetAudioInfo GetAudioInfo {
        get { return result.GetAudioInfo; }
        set { SetGetAudioInfo(value); }
      }
      public Builder SetGetAudioInfo(global::elnoVex.utils.GetAudioInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetAudioInfo = true;
        result.getAudioInfo_ = value;
        return this;
      }
      public Builder SetGetAudioInfo(global::elnoVex.utils.GetAudioInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetAudioInfo = true;
        result.getAudioInfo_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetAudioInfo(global::elnoVex.utils.GetAudioInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetAudioInfo &&
            result.getAudioInfo_ != global::elnoVex.utils.GetAudioInfo.DefaultInstance) {
            result.getAudioInfo_ = global::elnoVex.utils.GetAudioInfo.CreateBuilder(result.getAudioInfo_).MergeFrom(value).BuildPartial();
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

      public bool HasGetVideoCellInfo {
        get { return result.hasGetVideoCellInfo; }
      }
      public global::elnoVex.utils.GetVideoCellInfo GetVideoCellInfo {
        get { return result.GetVideoCellInfo; }
        set { SetGetVideoCellInfo(value); }
      }
      public Builder SetGetVideoCellInfo(global::elnoVex.utils.GetVideoCellInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGetVideoCellInfo = true;
        result.getVideoCellInfo_ = value;
        return this;
      }
      public Builder SetGetVideoCellInfo(global::elnoVex.utils.GetVideoCellInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGetVideoCellInfo = true;
        result.getVideoCellInfo_ = builderForValue.Build();
        return this;
      }
      public Builder MergeGetVideoCellInfo(global::elnoVex.utils.GetVideoCellInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGetVideoCellInfo &&
            result.getVideoCellInfo_ != global::elnoVex.utils.GetVideoCellInfo.DefaultInstance) {
            result.getVideoCellInfo_ = global::elnoVex.utils.GetVideoCellInfo.CreateBuilder(result.getVideoCellInfo_).MergeFrom(value).BuildPartial();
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

      public bool HasAuthenticationUpdate {
        get { return result.hasAuthenticationUpdate; }
      }
      public global::elnoVex.utils.AuthenticationUpdate AuthenticationUpdate {
        get { return result.AuthenticationUpdate; }
        set { SetAuthenticationUpdate(value); }
      }
      public Builder SetAuthenticationUpdate(global::elnoVex.utils.AuthenticationUpdate value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAuthenticationUpdate = true;
        result.authenticationUpdate_ = value;
        return this;
      }
      public Builder SetAuthenticationUpdate(global::elnoVex.utils.AuthenticationUpdate.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAuthenticationUpdate = true;
        result.authenticationUpdate_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAuthenticationUpdate(global::elnoVex.utils.AuthenticationUpdate value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAuthenticationUpdate &&
            result.authenticationUpdate_ != global::elnoVex.utils.AuthenticationUpdate.DefaultInstance) {
            result.authenticationUpdate_ = global::elnoVex.utils.AuthenticationUpdate.CreateBuilder(result.authenticationUpdate_).MergeFrom(value).BuildPartial();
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

      public bool HasSpinnerConfigure {
        get { return result.hasSpinnerConfigure; }
      }
      public global::elnoVex.utils.SpinnerConfigure SpinnerConfigure {
        get { return result.SpinnerConfigure; }
        set { SetSpinnerConfigure(value); }
      }
      public Builder SetSpinnerConfigure(global::elnoVex.utils.SpinnerConfigure value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSpinnerConfigure = true;
        result.spinnerConfigure_ = value;
        return this;
      }
      public Builder SetSpinnerConfigure(global::elnoVex.utils.SpinnerConfigure.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSpinnerConfigure = true;
        result.spinnerConfigure_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSpinnerConfigure(global::elnoVex.utils.SpinnerConfigure value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSpinnerConfigure &&
            result.spinnerConfigure_ != global::elnoVex.utils.SpinnerConfigure.DefaultInstance) {
            result.spinnerConfigure_ = global::elnoVex.utils.SpinnerConfigure.CreateBuilder(result.spinnerConfigure_).MergeFrom(value).BuildPartial();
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

      public bool HasSpinnerShow {
        get { return result.hasSpinnerShow; }
      }
      public global::elnoVex.utils.SpinnerShow SpinnerShow {
        get { return result.SpinnerShow; }
        set { SetSpinnerShow(value); }
      }
      public Builder SetSpinnerShow(global::elnoVex.utils.SpinnerShow value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSpinnerShow = true;
        result.spinnerShow_ = value;
        return this;
      }
      public Builder SetSpinnerShow(global::elnoVex.utils.SpinnerShow.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasSpinnerShow = true;
        result.spinnerShow_ = builderForValue.Build();
        return this;
      }
      public Builder MergeSpinnerShow(global::elnoVex.utils.SpinnerShow value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasSpinnerShow &&
            result.spinnerShow_ != global::elnoVex.utils.SpinnerShow.DefaultInstance) {
            result.spinnerShow_ = global::elnoVex.utils.SpinnerShow.CreateBuilder(result.spinnerShow_).MergeFrom(value).BuildPartial();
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

      public bool HasVideoStop {
        get { return result.hasVideoStop; }
      }
      public global::elnoVex.utils.VideoStop VideoStop {
        get { return result.VideoStop; }
        set { SetVideoStop(value); }
      }
      public Builder SetVideoStop(global::elnoVex.utils.VideoStop value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoStop = true;
        result.videoStop_ = value;
        return this;
      }
      public Builder SetVideoStop(global::elnoVex.utils.VideoStop.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoStop = true;
        result.videoStop_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideoStop(global::elnoVex.utils.VideoStop value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoStop &&
            result.videoStop_ != global::elnoVex.utils.VideoStop.DefaultInstance) {
            result.videoStop_ = global::elnoVex.utils.VideoStop.CreateBuilder(result.videoStop_).MergeFrom(value).BuildPartial();
        } else {
          result.videoStop_ = value;
        }
        result.hasVideoStop = true;
        return this;
      }
      public Builder ClearVideoStop() {
        PrepareBuilder();
        result.hasVideoStop = false;
        result.videoStop_ = null;
        return this;
      }

      public bool HasEnableLiveTimestamp {
        get { return result.hasEnableLiveTimestamp; }
      }
      public global::elnoVex.utils.EnableLiveTimestamp EnableLiveTimestamp {
        get { return result.EnableLiveTimestamp; }
        set { SetEnableLiveTimestamp(value); }
      }
      public Builder SetEnableLiveTimestamp(global::elnoVex.utils.EnableLiveTimestamp value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasEnableLiveTimestamp = true;
        result.enableLiveTimestamp_ = value;
        return this;
      }
      public Builder SetEnableLiveTimestamp(global::elnoVex.utils.EnableLiveTimestamp.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasEnableLiveTimestamp = true;
        result.enableLiveTimestamp_ = builderForValue.Build();
        return this;
      }
      public Builder MergeEnableLiveTimestamp(global::elnoVex.utils.EnableLiveTimestamp value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasEnableLiveTimestamp &&
            result.enableLiveTimestamp_ != global::elnoVex.utils.EnableLiveTimestamp.DefaultInstance) {
            result.enableLiveTimestamp_ = global::elnoVex.utils.EnableLiveTimestamp.CreateBuilder(result.enableLiveTimestamp_).MergeFrom(value).BuildPartial();
        } else {
          result.enableLiveTimestamp_ = value;
        }
        result.hasEnableLiveTimestamp = true;
        return this;
      }
      public Builder ClearEnableLiveTimestamp() {
        PrepareBuilder();
        result.hasEnableLiveTimestamp = false;
        result.enableLiveTimestamp_ = null;
        return this;
      }

      public bool HasConfigureAnalyticsOverlay {
        get { return result.hasConfigureAnalyticsOverlay; }
      }
      public global::elnoVex.utils.ConfigureAnalyticsOverlay ConfigureAnalyticsOverlay {
        get { return result.ConfigureAnalyticsOverlay; }
        set { SetConfigureAnalyticsOverlay(value); }
      }
    }
  }
  #endregion

}

#endregion Designer generated code
