using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Pauses the video stream chosen by handle.
  /// </summary>
  public class PauseMsg : MsgWrap
  {
    private readonly VideoPause.Builder _b = VideoPause.CreateBuilder();

    public PauseMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_PAUSE)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoPause = _b.Build();
    }
  }
}
