using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks for the unit's screen size.
  /// </summary>
  public class GetResolutionMsg : MsgWrap
  {
    public GetResolutionMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.RESOLUTION_GET)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
