using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks the unit to check the installed firmware.
  /// </summary>
  public class InstallValidateMsg : MsgWrap
  {
    public InstallValidateMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.INSTALL_VALIDATE)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
