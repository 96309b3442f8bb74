using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Plays the playback group from a time at a speed.
  /// </summary>
  public class GroupPlayMsg : MsgWrap
  {
    private readonly GroupPlay.Builder _b = GroupPlay.CreateBuilder();
    private readonly PlayParams.Builder _pp = PlayParams.CreateBuilder();

    public GroupPlayMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.GROUP_PLAY_VIDEO)
    {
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
      msgBldr.GroupPlay = _b.Build();
    }
  }
}
