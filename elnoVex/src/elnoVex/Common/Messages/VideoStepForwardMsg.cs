using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Steps a stream one frame forward from a time.
  /// </summary>
  public class VideoStepForwardMsg : MsgWrap
  {
    private readonly VideoStepForward.Builder _b = VideoStepForward.CreateBuilder();

    public VideoStepForwardMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_STEPFORWARD)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    public void SetAnchor(long anchor)
    {
      _b.Anchor = anchor;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoStepForward = _b.Build();
    }
  }
}
