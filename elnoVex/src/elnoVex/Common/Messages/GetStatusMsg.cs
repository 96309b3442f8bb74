using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks for the unit's status (lock, layers, streams, versions).
  /// </summary>
  public class GetStatusMsg : MsgWrap
  {
    public GetStatusMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.STATUS_GET)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
