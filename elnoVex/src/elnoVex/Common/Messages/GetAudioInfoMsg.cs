/*
 * Wraps a GetAudioInfo builder in a message tagged AUDIO_GETINFO. SetHandle fills the builder, and
 * Attach copies its contents into the outer message builder.
 */
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Requests information about the audio stream chosen by handle.
  /// </summary>
  public class GetAudioInfoMsg : MsgWrap
  {
    private GetAudioInfo.Builder _b;

    public GetAudioInfoMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.AUDIO_GETINFO)
    {
      _b = GetAudioInfo.CreateBuilder();
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      // Build takes a snapshot, so a handle set after Attach is not sent.
      msgBldr.GetAudioInfo = _b.Build();
    }
  }
}
