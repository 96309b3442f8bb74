using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Adds every stream to, or removes every stream from, the playback group (the command says which).
  /// </summary>
  public class GroupModificationAllMsg : MsgWrap
  {
    public GroupModificationAllMsg(Stream outstrm, uint msgID, CmdType cmd) :
      base(outstrm, msgID, cmd)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
