/*
 * Builds a VIDEO_STOP command whose only field is the stream handle. Attach builds it into the
 * VideoStop field of the Msg.Builder it receives.
 */
using System.IO;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  public class VideoStopMsg : MsgWrap
  {
    private readonly VideoStop.Builder _builder;

    public VideoStopMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_STOP)
    {
      _builder = VideoStop.CreateBuilder();
    }

    public void SetStreamHandle(uint handle)
    {
      _builder.Handle = handle;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoStop = _builder.Build();
    }
  }
}
