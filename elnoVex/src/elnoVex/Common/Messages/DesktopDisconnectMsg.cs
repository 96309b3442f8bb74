using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Ends the unit's remote desktop connection.
  /// </summary>
  public class DesktopDisconnectMsg : MsgWrap
  {
    public DesktopDisconnectMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.DESKTOP_DISCONNECT)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
