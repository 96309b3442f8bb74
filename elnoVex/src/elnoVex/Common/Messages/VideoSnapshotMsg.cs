using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks for a snapshot of a stream at a size; the reply names the file and the frame time.
  /// </summary>
  public class VideoSnapshotMsg : MsgWrap
  {
    private readonly VideoSnapshot.Builder _b = VideoSnapshot.CreateBuilder();

    public VideoSnapshotMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_SNAPSHOT)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    public void SetSize(Vector2DSize size)
    {
      _b.ResSize = Size.CreateBuilder().SetWidth(size.A).SetHeight(size.B).Build();
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoSnapshot = _b.Build();
    }
  }
}
