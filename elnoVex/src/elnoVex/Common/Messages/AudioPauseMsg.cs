/*
 * Builds an AUDIO_PAUSE command whose only field is a handle. Attach builds the AudioPause payload
 * onto the given Msg.Builder, so SetHandle must be called before it.
 */
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  public class AudioPauseMsg : MsgWrap
  {
    private AudioPause.Builder _b;

    public AudioPauseMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.AUDIO_PAUSE)
    {
      _b = AudioPause.CreateBuilder();
    }
    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.AudioPause = _b.Build();
    }
  }
}
