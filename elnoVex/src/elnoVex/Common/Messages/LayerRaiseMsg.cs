using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Puts the graphic layer chosen by handle on top.
  /// </summary>
  public class LayerRaiseMsg : MsgWrap
  {
    private readonly LayerRaise.Builder _b = LayerRaise.CreateBuilder();

    public LayerRaiseMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.LAYER_RAISE)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.LayerRaise = _b.Build();
    }
  }
}
