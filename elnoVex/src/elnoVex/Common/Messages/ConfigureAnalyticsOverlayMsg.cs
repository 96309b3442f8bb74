/*
 * Builds a CONFIGURE_ANALYTICS_OVERLAY command for one stream. SetStreamHandle fills the handle,
 * and the other two setters fill the MotionEnabled and DrawingEnabled flags. Attach builds all
 * three into the Msg.Builder it receives, so set them before it.
 */
using System.IO;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  public class ConfigureAnalyticsOverlayMsg : MsgWrap
  {
    private readonly ConfigureAnalyticsOverlay.Builder _builder;

    public ConfigureAnalyticsOverlayMsg(Stream outstrm, uint msgID)
      : base(outstrm, msgID, CmdType.CONFIGURE_ANALYTICS_OVERLAY)
    {
      _builder = ConfigureAnalyticsOverlay.CreateBuilder();
    }

    public void SetStreamHandle(uint handle)
    {
      _builder.Handle = handle;
    }

    public void SetMotionEnabled(bool motionEnabled)
    {
      _builder.MotionEnabled = motionEnabled;
    }

    public void SetDrawingEnabled(bool drawingEnabled)
    {
      _builder.DrawingEnabled = drawingEnabled;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.ConfigureAnalyticsOverlay = _builder.Build();
    }
  }
}
