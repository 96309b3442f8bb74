using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Asks the unit to save its screen; the reply names the file.
  /// </summary>
  public class GetSnapshotMsg : MsgWrap
  {
    public GetSnapshotMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.SNAPSHOT_GET)
    {
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
    }
  }
}
