using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Adds a graphic layer at a position and size; the reply carries its handle.
  /// </summary>
  public class LayerAddMsg : MsgWrap
  {
    private readonly LayerAdd.Builder _b = LayerAdd.CreateBuilder();

    public LayerAddMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.LAYER_ADD)
    {
    }

    public void SetPosition(Vector2DSize position)
    {
      _b.Position = Coordinates.CreateBuilder().SetX(position.A).SetY(position.B).Build();
    }

    public void SetSize(Vector2DSize size)
    {
      _b.Size = Size.CreateBuilder().SetWidth(size.A).SetHeight(size.B).Build();
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.LayerAdd = _b.Build();
    }
  }
}
