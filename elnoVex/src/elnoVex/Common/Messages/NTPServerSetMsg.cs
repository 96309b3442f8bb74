using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Sets the unit's time servers, the first one required.
  /// </summary>
  public class NTPServerSetMsg : MsgWrap
  {
    private readonly NTPServerSet.Builder _b = NTPServerSet.CreateBuilder();

    public NTPServerSetMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.NTP_SERVER_SET)
    {
    }

    public void SetNTPServer(int index, string server)
    {
      switch (index)
      {
        case 1: _b.Ntp1 = server; break;
        case 2: _b.Ntp2 = server; break;
        case 3: _b.Ntp3 = server; break;
        default: throw new System.ArgumentOutOfRangeException(nameof(index), "The unit takes time servers 1 to 3.");
      }
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.NTPServerSet = _b.Build();
    }
  }
}
