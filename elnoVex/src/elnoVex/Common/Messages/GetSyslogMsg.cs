using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks the unit to pack its system log; the reply names the file.
  /// </summary>
  public class GetSyslogMsg : MsgWrap
  {
    public GetSyslogMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.SYSLOG_GET)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
