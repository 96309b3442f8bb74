using System;
using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Requests a new video stream: its URL (and step-down and metadata URLs), its cell on the layer, the start of play,
  /// the pipeline and the decoding options. The reply carries the new stream's handle.
  /// </summary>
  public class VideoAddMsg : MsgWrap
  {
    private readonly VideoAdd.Builder _b = VideoAdd.CreateBuilder();
    private bool _enableAllFrameRewind;
    private bool _streamIsTranscoded;
    private bool _useFixedLatency;
    private uint? _rtpLiveLatencyMs;
    private (bool, double, double)? _thermalEtdConfig;

    public VideoAddMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_ADD)
    {
    }

    public void SetURL(string url) { _b.Url = url; }

    public void SetSecondaryURL(string url) { _b.Secondaryurl = url; }

    public void SetMetadataURL(string url) { _b.Metadataurl = url; }

    public void SetPosition(Vector2DSize position)
    {
      _b.Position = Coordinates.CreateBuilder().SetX(position.A).SetY(position.B).Build();
    }

    public void SetSize(Vector2DSize size)
    {
      _b.Size = Size.CreateBuilder().SetWidth(size.A).SetHeight(size.B).Build();
    }

    /// <summary>The graphic layer the stream plays on.</summary>
    public void SetLayerHandle(uint layerHandle) { _b.Handle = layerHandle; }

    public void SetAnchor(long anchor) { _b.Anchor = anchor; }

    public void SetInitiate(long initiate) { _b.Initiate = initiate; }

    public void SetSpeed(double speed) { _b.Speed = speed; }

    public void SetRotation(int rotation) { _b.Rotation = rotation; }

    public void SetXmlPipeline(string xmlPipeline) { _b.XmlPipeline = xmlPipeline; }

    /// <summary>StartUpMode.None leaves the mode out, so the unit starts the way it chooses.</summary>
    public void SetStartUpMode(StartUpMode startUpMode)
    {
      if (startUpMode == StartUpMode.None)
      {
        _b.ClearSumode();
      }
      else
      {
        _b.Sumode = startUpMode;
      }
    }

    public void SetForceTcp(bool forceTcp) { _b.ForceTcp = forceTcp; }

    public void SetAuthentication(ByteString authentication) { _b.EncryptedAuth = authentication; }

    public void SetPullRate(TimeSpan pullRate) { _b.PullRateMs = pullRate.TotalMilliseconds; }

    public void SetEnableGpuDecode(bool enable) { _b.EnableGpuDecode = enable; }

    public void SetStretchToFit(bool stretch) { _b.StretchToFit = stretch; }

    public void SetAllowBuffering(bool allow) { _b.AllowBuffering = allow; }

    public void SetEnableLiveTimestamp(bool enable) { _b.EnableLiveTimestamp = enable; }

    public void SetEnableAllFrameRewind(bool enable) { _enableAllFrameRewind = enable; }

    public void SetStreamIsTranscoded(bool transcoded) { _streamIsTranscoded = transcoded; }

    public void SetUseFixedLatency(bool useFixedLatency) { _useFixedLatency = useFixedLatency; }

    public void SetRtpLiveLatencyMs(uint latencyMs) { _rtpLiveLatencyMs = latencyMs; }

    /// <summary>The thermal camera's event detection: on, and its two thresholds.</summary>
    public void SetThermalEtdConfig(bool enabled, double first, double second) { _thermalEtdConfig = (enabled, first, second); }

    protected override void Attach(Msg.Builder msgBldr)
    {
      _b.UnknownFields = NewerFields.With(UnknownFieldSet.DefaultInstance, o =>
      {
        o.WriteBool(NewerFields.VideoAddEnableAllFrameRewind, null, _enableAllFrameRewind);
        o.WriteBool(NewerFields.VideoAddStreamIsTranscoded, null, _streamIsTranscoded);
        o.WriteBool(NewerFields.VideoAddUseFixedLatency, null, _useFixedLatency);
        if (_rtpLiveLatencyMs.HasValue)
        {
          o.WriteUInt32(NewerFields.VideoAddRtpLiveLatencyMs, null, _rtpLiveLatencyMs.Value);
        }

        if (_thermalEtdConfig.HasValue)
        {
          var etd = _thermalEtdConfig.Value;
          NewerFields.WriteNested(o, NewerFields.VideoAddThermalEtdConfig, n =>
          {
            n.WriteBool(1, null, etd.Item1);
            n.WriteDouble(2, null, etd.Item2);
            n.WriteDouble(3, null, etd.Item3);
          });
        }
      });
      msgBldr.VideoAdd = _b.Build();
    }
  }
}
