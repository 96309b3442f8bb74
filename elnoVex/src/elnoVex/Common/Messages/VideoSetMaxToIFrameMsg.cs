using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Caps a stream at its I-frames only.
  /// </summary>
  public class VideoSetMaxToIFrameMsg : MsgWrap
  {
    private readonly VideoSetMaxToIFrame.Builder _b = VideoSetMaxToIFrame.CreateBuilder();

    public VideoSetMaxToIFrameMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_SET_MAX_TO_IFRAME)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoSetMaxToIFrame = _b.Build();
    }
  }
}
