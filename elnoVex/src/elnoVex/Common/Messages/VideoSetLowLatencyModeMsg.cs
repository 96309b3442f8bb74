/*
 * Builds a VIDEO_SET_LOW_LATENCY_MODE command for one stream handle. SetLowLatencyMode fills the
 * LowLatency flag, and Attach builds the payload onto the given Msg.Builder, so values set after
 * Attach are not sent.
 */
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  public class VideoSetLowLatencyModeMsg : MsgWrap
  {
    private VideoSetLowLatencyMode.Builder _builder;

    public VideoSetLowLatencyModeMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_SET_LOW_LATENCY_MODE)
    {
      _builder = VideoSetLowLatencyMode.CreateBuilder();
    }

    public void SetStreamHandle(uint hndl)
    {
      _builder.StreamHandle = hndl;
    }

    public void SetLowLatencyMode(bool isLowLatency)
    {
      _builder.LowLatency = isLowLatency;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoSetLowLatencyMode = _builder.Build();
    }
  }
}
