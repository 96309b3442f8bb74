/*
 * Builds an AUDIO_PLAY command from a handle plus nested play parameters, which are kept in a
 * second builder. Attach builds the AudioPlay payload onto the given Msg.Builder.
 */
using System;
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  public class AudioPlayMsg : MsgWrap
  {
    private AudioPlay.Builder _b;
    private PlayParams.Builder _pp;

    public AudioPlayMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.AUDIO_PLAY)
    {
      _pp = PlayParams.CreateBuilder();
      _b = AudioPlay.CreateBuilder();
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }
    /// <summary>
    /// _pp keeps every value set so far, and each setter rebuilds Playparams from all of it.
    /// SetAnchor(5) then SetSpeed(2.0) leaves Playparams holding both values. If no setter of this
    /// kind is called, Playparams is never set.
    /// </summary>
    public void SetAnchor(Int64 anchor)
    {
      _pp.Anchor = anchor;
      _b.Playparams = _pp.Build();

    }
    public void SetInitiate(Int64 initiate)
    {
      _pp.Initiate = initiate;
      _b.Playparams = _pp.Build();
    }

    public void SetSpeed(Double speed)
    {
      _pp.Speed = speed;
      _b.Playparams = _pp.Build();
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.AudioPlay = _b.Build();
    }
  }
}
