using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Plays the video stream chosen by handle from a time at a speed.
  /// </summary>
  public class PlayMsg : MsgWrap
  {
    private readonly VideoPlay.Builder _b = VideoPlay.CreateBuilder();
    private readonly PlayParams.Builder _pp = PlayParams.CreateBuilder();

    public PlayMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_PLAY)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    public void SetAnchor(long anchor)
    {
      _pp.Anchor = anchor;
    }

    public void SetInitiate(long initiate)
    {
      _pp.Initiate = initiate;
    }

    public void SetSpeed(double speed)
    {
      _pp.Speed = speed;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      _b.Playparams = _pp.Build();
      msgBldr.VideoPlay = _b.Build();
    }
  }
}
