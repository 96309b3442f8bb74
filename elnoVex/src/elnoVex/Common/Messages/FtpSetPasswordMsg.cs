/*
 * Builds an FTP_SET_PASSWORD command. SetPassword puts the given bytes into EncryptedPassword
 * exactly as passed, without encrypting them, and Attach builds that payload onto the Msg.Builder
 * it receives.
 */
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  public class FtpSetPasswordMsg : MsgWrap
  {
    private readonly FtpSetPassword.Builder _ftpSetPassword;

    public FtpSetPasswordMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.FTP_SET_PASSWORD)
    {
      _ftpSetPassword = FtpSetPassword.CreateBuilder();
    }

    public void SetPassword(ByteString password)
    {
      _ftpSetPassword.SetEncryptedPassword(password);
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.FtpSetPassword = _ftpSetPassword.Build();
    }
  }
}
