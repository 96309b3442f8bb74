using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Requests information about the video stream chosen by handle.
  /// </summary>
  public class GetVideoInfoMsg : MsgWrap
  {
    private GetVideoInfo.Builder _bgvi;

    public GetVideoInfoMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_GETINFO)
    {
      _bgvi = GetVideoInfo.CreateBuilder();
    }

    public void SetHandle(uint hndl)
    {
      _bgvi.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      GetVideoInfo bgvi = _bgvi.Build();
      msgBldr.GetVideoInfo = bgvi;
    }
  }
}
