using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks for the statistics of the video stream chosen by handle.
  /// </summary>
  public class GetVideoStatsMsg : MsgWrap
  {
    private readonly GetVideoStats.Builder _b = GetVideoStats.CreateBuilder();

    public GetVideoStatsMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_STATS_GET)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.GetVideoStats = _b.Build();
    }
  }
}
