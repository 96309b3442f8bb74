using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Draws an image into a rectangle of a graphic layer.
  /// </summary>
  public class GraphicSetMsg : MsgWrap
  {
    private readonly GraphicSet.Builder _b = GraphicSet.CreateBuilder();

    public GraphicSetMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.GRAPHIC_SET)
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

    public void SetImage(ByteString image)
    {
      _b.Image = image;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.GraphicSet = _b.Build();
    }
  }
}
