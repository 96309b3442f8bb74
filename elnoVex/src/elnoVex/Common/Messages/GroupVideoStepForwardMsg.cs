using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Steps the playback group one frame forward from a time.
  /// </summary>
  public class GroupVideoStepForwardMsg : MsgWrap
  {
    private readonly GroupStepForward.Builder _b = GroupStepForward.CreateBuilder();

    public GroupVideoStepForwardMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.GROUP_STEPFORWARD_VIDEO)
    {
    }

    public void SetAnchor(long anchor)
    {
      _b.Anchor = anchor;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.GroupStepForward = _b.Build();
    }
  }
}
