using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Sends raw data to an element of a stream's pipeline.
  /// </summary>
  public class VideoElementControlMsg : MsgWrap
  {
    private readonly VideoElementControl.Builder _b = VideoElementControl.CreateBuilder();

    public VideoElementControlMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_ELEMENT_CONTROL)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    public void SetElementID(uint elementId)
    {
      _b.ElementId = elementId;
    }

    public void SetLength(uint length)
    {
      _b.Length = length;
    }

    public void SetBytes(ByteString data)
    {
      _b.Data = data;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoElementControl = _b.Build();
    }
  }
}
