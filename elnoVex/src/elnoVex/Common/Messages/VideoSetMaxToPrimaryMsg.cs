using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Caps a stream at its primary stream.
  /// </summary>
  public class VideoSetMaxToPrimaryMsg : MsgWrap
  {
    private readonly VideoSetMaxToPrimary.Builder _b = VideoSetMaxToPrimary.CreateBuilder();

    public VideoSetMaxToPrimaryMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_SET_MAX_TO_PRIMARY)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoSetMaxToPrimary = _b.Build();
    }
  }
}
