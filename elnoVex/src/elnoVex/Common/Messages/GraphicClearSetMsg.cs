using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Clears one rectangle of a graphic layer and draws an image into another, in one command.
  /// </summary>
  public class GraphicClearSetMsg : MsgWrap
  {
    private readonly GraphicClearSet.Builder _b = GraphicClearSet.CreateBuilder();

    public GraphicClearSetMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.GRAPHIC_CLEAR_SET)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    public void SetClearPosition(Vector2DSize position)
    {
      _b.ClearPosition = Coordinates.CreateBuilder().SetX(position.A).SetY(position.B).Build();
    }

    public void SetClearSize(Vector2DSize size)
    {
      _b.ClearSize = Size.CreateBuilder().SetWidth(size.A).SetHeight(size.B).Build();
    }

    public void SetSetPosition(Vector2DSize position)
    {
      _b.SetPosition = Coordinates.CreateBuilder().SetX(position.A).SetY(position.B).Build();
    }

    public void SetSetSize(Vector2DSize size)
    {
      _b.SetSize = Size.CreateBuilder().SetWidth(size.A).SetHeight(size.B).Build();
    }

    public void SetImage(ByteString image)
    {
      _b.Image = image;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.GraphicClearSet = _b.Build();
    }
  }
}
