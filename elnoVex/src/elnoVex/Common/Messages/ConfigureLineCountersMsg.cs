/*
 * Builds a CONFIGURE_LINE_COUNTERS command that carries a stream handle and a list of line counter
 * configs. Attach builds both onto the given Msg.Builder.
 */
using System.IO;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  using LineCounterConfig = elnoVex.utils.LineCounterConfig;

  public class ConfigureLineCountersMsg : MsgWrap
  {
    private readonly ConfigureLineCounters.Builder _builder;

    public ConfigureLineCountersMsg(Stream outstrm, uint msgID)
      : base(outstrm, msgID, CmdType.CONFIGURE_LINE_COUNTERS)
    {
      _builder = ConfigureLineCounters.CreateBuilder();
    }

    public void SetStreamHandle(uint streamHandle)
    {
      _builder.StreamHandle = streamHandle;
    }

    /// <summary>
    /// This appends rather than replaces: calling it with 2 configs and then with 3 sends all 5.
    /// </summary>
    public void SetLineCounterTypes(LineCounterConfig[] lineCounterConfig)
    {
      _builder.AddRangeLineCounterConfig(lineCounterConfig);
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.ConfigureLineCounters = _builder.Build();
    }
  }
}
