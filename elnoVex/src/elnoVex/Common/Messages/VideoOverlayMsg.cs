using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Shows or hides the time overlay of a stream and sets its look.
  /// </summary>
  public class VideoOverlayMsg : MsgWrap
  {
    private readonly VideoOverlay.Builder _b = VideoOverlay.CreateBuilder();

    public VideoOverlayMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_OVERLAY)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    public void SetDisplayStatus(bool shouldDisplay)
    {
      _b.Shoulddisplay = shouldDisplay;
    }

    public void SetRightmargin(int rightMargin)
    {
      _b.Rightmargin = rightMargin;
    }

    public void SetTextrgb(uint textRgb)
    {
      _b.Textrgb = textRgb;
    }

    public void SetBkgndRGB(uint backgroundRgb)
    {
      _b.Bkgndrgb = backgroundRgb;
    }

    public void SetBkgndOpacity(float opacity)
    {
      _b.Bkgndopacity = opacity;
    }

    public void SetTimeFormat(string timeFormat)
    {
      _b.Timeformat = timeFormat;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoOverlay = _b.Build();
    }
  }
}
