using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks which streams are in the synchronised playback group.
  /// </summary>
  public class GetGroupStatusMsg : MsgWrap
  {
    public GetGroupStatusMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.GROUP_STATUS_GET)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
