using System;
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Resumes or starts audio playback, with anchor, initiate and speed grouped in one play
  /// parameters record.
  /// </summary>
  public class AudioPlayMsg : MsgWrap
  {
    private AudioPlay.Builder _baplay;
    private PlayParams.Builder _bpparams;

    public AudioPlayMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.AUDIO_PLAY)
    {
      _bpparams = PlayParams.CreateBuilder();
      _baplay = AudioPlay.CreateBuilder();
    }

    public void SetHandle(uint hndl)
    {
      _baplay.Handle = hndl;
    }
    /// <summary>
    /// Each setter rebuilds the play parameters, so the record always holds every value set so far,
    /// in any order of calls.
    /// </summary>
    public void SetAnchor(Int64 anchor)
    {
      _bpparams.Anchor = anchor;
      _baplay.Playparams = _bpparams.Build();

    }
    public void SetInitiate(Int64 initiate)
    {
      _bpparams.Initiate = initiate;
      _baplay.Playparams = _bpparams.Build();
    }

    public void SetSpeed(Double speed)
    {
      _bpparams.Speed = speed;
      _baplay.Playparams = _bpparams.Build();
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      AudioPlay bu = _baplay.Build();

      msgBldr.AudioPlay = bu;
    }
  }
}
