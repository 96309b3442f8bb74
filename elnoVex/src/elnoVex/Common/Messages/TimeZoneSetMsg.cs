using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Sets the unit's time zone.
  /// </summary>
  public class TimeZoneSetMsg : MsgWrap
  {
    private readonly TimeZoneSet.Builder _b = TimeZoneSet.CreateBuilder();

    public TimeZoneSetMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.TIMEZONE_SET)
    {
    }

    public void SetTimeZone(string tz)
    {
      _b.Tz = tz;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.TimeZoneSet = _b.Build();
    }
  }
}
