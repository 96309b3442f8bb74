using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Takes the unit's lock from whoever holds it.
  /// </summary>
  public class ForceUnlockMsg : MsgWrap
  {
    public ForceUnlockMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.FORCE_UNLOCK)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
