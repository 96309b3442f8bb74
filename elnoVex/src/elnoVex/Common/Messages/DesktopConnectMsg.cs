using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Connects the unit's screen to a remote desktop (VNC) server.
  /// </summary>
  public class DesktopConnectMsg : MsgWrap
  {
    private readonly DesktopConnect.Builder _b = DesktopConnect.CreateBuilder();

    public DesktopConnectMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.DESKTOP_CONNECT)
    {
    }

    public void SetIpAddress(string ip)
    {
      _b.IpAddress = ip;
    }

    public void SetPort(ushort port)
    {
      _b.Port = port;
    }

    public void SetPassword(ByteString password)
    {
      _b.EncryptedPassword = password;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.DesktopConnect = _b.Build();
    }
  }
}
