/*
 * Wraps a GetVideoInfo builder in a message tagged VIDEO_GETINFO. SetHandle stores the handle in
 * the builder, and Attach places the built record in the outer message builder.
 */
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Requests information about the video stream chosen by handle.
  /// </summary>
  public class GetVideoInfoMsg : MsgWrap
  {
    private GetVideoInfo.Builder _b;

    public GetVideoInfoMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_GETINFO)
    {
      _b = GetVideoInfo.CreateBuilder();
    }

    public void SetHandle(uint hndl)
    {
      // Calling this again overwrites the earlier handle, so only the last value is sent.
      _b.Handle = hndl;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.GetVideoInfo = _b.Build();
    }
  }
}
