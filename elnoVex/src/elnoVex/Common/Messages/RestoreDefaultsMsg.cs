using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Puts the unit's settings back to the factory defaults.
  /// </summary>
  public class RestoreDefaultsMsg : MsgWrap
  {
    public RestoreDefaultsMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.RESTORE_DEFAULTS)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
