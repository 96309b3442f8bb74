using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Caps a stream at its secondary (step-down) stream.
  /// </summary>
  public class VideoSetMaxToSecondaryMsg : MsgWrap
  {
    private readonly VideoSetMaxToSecondary.Builder _b = VideoSetMaxToSecondary.CreateBuilder();

    public VideoSetMaxToSecondaryMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_SET_MAX_TO_SECONDARY)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoSetMaxToSecondary = _b.Build();
    }
  }
}
