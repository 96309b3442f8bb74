using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Writes a mark into the unit's system log.
  /// </summary>
  public class MarkSyslogMsg : MsgWrap
  {
    private readonly SyslogMark.Builder _b = SyslogMark.CreateBuilder();

    public MarkSyslogMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.SYSLOG_MARK)
    {
    }

    public void SetTag(string tag)
    {
      _b.Tag = tag;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.Syslogmark = _b.Build();
    }
  }
}
