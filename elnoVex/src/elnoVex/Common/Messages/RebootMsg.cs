using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Restarts the unit.
  /// </summary>
  public class RebootMsg : MsgWrap
  {
    public RebootMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.REBOOT)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
