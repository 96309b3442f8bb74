using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks for the unit's lock; the reply carries the unit's API version ("major:minor").
  /// </summary>
  public class LockMsg : MsgWrap
  {
    public LockMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.LOCK)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
