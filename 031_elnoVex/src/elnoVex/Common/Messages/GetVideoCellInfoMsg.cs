using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Requests cell information for the video stream chosen by handle.
  /// </summary>
  public class GetVideoCellInfoMsg : MsgWrap
  {
    private GetVideoCellInfo.Builder _bgvci;

    public GetVideoCellInfoMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_GET_CELLINFO)
    {
      _bgvci = GetVideoCellInfo.CreateBuilder();
    }

    public void SetHandle(uint hndl)
    {
      _bgvci.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      GetVideoCellInfo bgvci = _bgvci.Build();
      msgBldr.GetVideoCellInfo = bgvci;
    }
  }
}
