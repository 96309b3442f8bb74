/*
 * Builds an AUDIO_DELETE command that carries one handle. SetHandle fills the AudioDelete builder,
 * and Attach builds it into the envelope's AudioDelete field, so a handle set afterwards is not
 * sent.
 */
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  public class AudioDeleteMsg : MsgWrap
  {
    private AudioDelete.Builder _b;

    public AudioDeleteMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.AUDIO_DELETE)
    {
      _b = AudioDelete.CreateBuilder();
    }


    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.AudioDelete = _b.Build();
    }
  }
}
