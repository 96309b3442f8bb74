using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Clears a rectangle of a graphic layer.
  /// </summary>
  public class GraphicClearMsg : MsgWrap
  {
    private readonly GraphicClear.Builder _b = GraphicClear.CreateBuilder();

    public GraphicClearMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.GRAPHIC_CLEAR)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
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
      msgBldr.GraphicClear = _b.Build();
    }
  }
}
