using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Removes the video stream chosen by handle.
  /// </summary>
  public class VideoDeleteMsg : MsgWrap
  {
    private readonly VideoDelete.Builder _b = VideoDelete.CreateBuilder();

    public VideoDeleteMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_DELETE)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoDelete = _b.Build();
    }
  }
}
