using System.IO;
using System.Windows;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Moves or resizes the video stream chosen by handle, and crops it to a part of the frame (in fractions of the
  /// frame); an empty crop shows the whole frame.
  /// </summary>
  public class VideoModifyMsg : MsgWrap
  {
    private readonly VideoModify.Builder _b = VideoModify.CreateBuilder();

    public VideoModifyMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_MODIFY)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    public void SetURL(string url)
    {
      _b.Url = url;
    }

    public void SetPosition(Int32Rect windowPosition)
    {
      _b.Position = Coordinates.CreateBuilder().SetX(windowPosition.X).SetY(windowPosition.Y).Build();
      _b.Size = elnoVex.utils.Size.CreateBuilder().SetWidth(windowPosition.Width).SetHeight(windowPosition.Height).Build();
    }

    public void SetCrop(Rect crop)
    {
      if (crop.IsEmpty)
      {
        _b.ClearCropPosition();
        _b.ClearCropSize();
        return;
      }

      _b.CropPosition = NormalizedCoordinates.CreateBuilder().SetX((float)crop.X).SetY((float)crop.Y).Build();
      _b.CropSize = NormalizedSize.CreateBuilder().SetWidth((float)crop.Width).SetHeight((float)crop.Height).Build();
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.VideoModify = _b.Build();
    }
  }
}
