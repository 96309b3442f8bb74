using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks for the unit's name.
  /// </summary>
  public class GetIDMsg : MsgWrap
  {
    public GetIDMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.ID_GET)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
