using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Gives the unit's lock back.
  /// </summary>
  public class UnlockMsg : MsgWrap
  {
    public UnlockMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.UNLOCK)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
