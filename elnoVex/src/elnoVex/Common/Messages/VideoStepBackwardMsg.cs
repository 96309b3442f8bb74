using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Steps a stream one frame back from a time.
  /// </summary>
  public class VideoStepBackwardMsg : MsgWrap
  {
    private readonly VideoStepBackward.Builder _b = VideoStepBackward.CreateBuilder();

    public VideoStepBackwardMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_STEPBACKWARD)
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
      msgBldr.VideoStepBackward = _b.Build();
    }
  }
}
