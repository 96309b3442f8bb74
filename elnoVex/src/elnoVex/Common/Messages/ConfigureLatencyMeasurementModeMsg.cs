/*
 * Builds a CONFIGURE_LATENCY_MEASUREMENT_MODE command that sets one Enabled flag for one stream
 * handle. Attach builds the payload onto the given Msg.Builder, so both setters must run before it
 * for their values to be included.
 */
using System.IO;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  public class ConfigureLatencyMeasurementModeMsg : MsgWrap
  {
    private readonly ConfigureLatencyMeasurementMode.Builder _builder;

    public ConfigureLatencyMeasurementModeMsg(Stream outstrm, uint msgID)
      : base(outstrm, msgID, CmdType.CONFIGURE_LATENCY_MEASUREMENT_MODE)
    {
      _builder = ConfigureLatencyMeasurementMode.CreateBuilder();
    }

    public void SetStreamHandle(uint handle)
    {
      _builder.Handle = handle;
    }

    public void SetEnabled(bool enabled)
    {
      _builder.Enabled = enabled;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.ConfigureLatencyMeasurementMode = _builder.Build();
    }
  }
}
