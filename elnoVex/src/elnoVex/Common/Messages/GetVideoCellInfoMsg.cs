/*
 * Wraps a GetVideoCellInfo builder in a message tagged VIDEO_GET_CELLINFO. SetHandle fills the
 * builder, and Attach copies the built result into the outer message builder.
 */
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Requests cell information for the video stream chosen by handle.
  /// </summary>
  public class GetVideoCellInfoMsg : MsgWrap
  {
    private GetVideoCellInfo.Builder _b;

    public GetVideoCellInfoMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_GET_CELLINFO)
    {
      // The output stream and message ID go straight to the base class; this class keeps only the
      // inner builder.
      _b = GetVideoCellInfo.CreateBuilder();
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.GetVideoCellInfo = _b.Build();
    }
  }
}
