/*
 * Builds an AUTHENTICATION_UPDATE command that holds one byte payload. SetAuthentication stores
 * the given ByteString in EncryptedAuth unchanged and does no encryption itself; Attach builds it
 * onto the Msg.Builder.
 */
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  public class AuthenticationUpdateMsg : MsgWrap
  {
    private AuthenticationUpdate.Builder _b;

    public AuthenticationUpdateMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.AUTHENTICATION_UPDATE)
    {
      _b = AuthenticationUpdate.CreateBuilder();
    }

    public void SetAuthentication(ByteString encryptedAuth)
    {
      _b.SetEncryptedAuth(encryptedAuth);
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.AuthenticationUpdate = _b.Build();
    }
  }
}
