using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Steps the playback group one frame back from a time.
  /// </summary>
  public class GroupVideoStepBackwardMsg : MsgWrap
  {
    private readonly GroupStepBackward.Builder _b = GroupStepBackward.CreateBuilder();

    public GroupVideoStepBackwardMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.GROUP_STEPBACKWARD_VIDEO)
    {
    }

    public void SetAnchor(long anchor)
    {
      _b.Anchor = anchor;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.GroupStepBackward = _b.Build();
    }
  }
}
