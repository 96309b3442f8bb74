using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Adds streams to, or removes them from, the playback group (the command says which).
  /// </summary>
  public class GroupModificationMultiMsg : MsgWrap
  {
    private readonly GroupModificationMulti.Builder _b = GroupModificationMulti.CreateBuilder();

    public GroupModificationMultiMsg(Stream outstrm, uint msgID, CmdType cmd) :
      base(outstrm, msgID, cmd)
    {
    }

    public void SetHandles(System.Collections.Generic.IEnumerable<uint> handles)
    {
      _b.AddRangeHandle(handles);
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.GroupModificationMulti = _b.Build();
    }
  }
}
