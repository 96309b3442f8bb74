using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Tells the unit the link is alive.
  /// </summary>
  public class KeepAliveMsg : MsgWrap
  {
    public KeepAliveMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.KEEP_ALIVE)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
