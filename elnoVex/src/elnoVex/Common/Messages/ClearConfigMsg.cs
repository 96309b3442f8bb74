using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Removes every layer, stream and graphic the unit holds.
  /// </summary>
  public class ClearConfigMsg : MsgWrap
  {
    public ClearConfigMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.CLEAR_CONFIG)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
