using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Adds a stream to, or removes it from, the playback group (the command says which).
  /// </summary>
  public class GroupModificationMsg : MsgWrap
  {
    private readonly GroupModification.Builder _b = GroupModification.CreateBuilder();

    public GroupModificationMsg(Stream outstrm, uint msgID, CmdType cmd) :
      base(outstrm, msgID, cmd)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.GroupModification = _b.Build();
    }
  }
}
