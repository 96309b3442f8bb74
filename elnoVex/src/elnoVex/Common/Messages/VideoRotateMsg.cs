using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Rotates the video stream chosen by handle.
  /// </summary>
  public class VideoRotateMsg : MsgWrap
  {
    private readonly VideoRotate.Builder _b = VideoRotate.CreateBuilder();

    public VideoRotateMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_ROTATE)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    public void SetRotation(int rotation)
    {
      _b.Rotation = rotation;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoRotate = _b.Build();
    }
  }
}
