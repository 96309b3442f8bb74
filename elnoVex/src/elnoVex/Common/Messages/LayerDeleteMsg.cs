using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Removes the graphic layer chosen by handle.
  /// </summary>
  public class LayerDeleteMsg : MsgWrap
  {
    private readonly LayerDelete.Builder _b = LayerDelete.CreateBuilder();

    public LayerDeleteMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.LAYER_DELETE)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.LayerDelete = _b.Build();
    }
  }
}
