using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks for the unit's clock, in milliseconds since 1970.
  /// </summary>
  public class GetSysTimeMsg : MsgWrap
  {
    public GetSysTimeMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.TIME_GET)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
