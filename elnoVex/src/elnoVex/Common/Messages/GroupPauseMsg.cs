using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Pauses every stream of the playback group.
  /// </summary>
  public class GroupPauseMsg : MsgWrap
  {
    public GroupPauseMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.GROUP_PAUSE_VIDEO)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
