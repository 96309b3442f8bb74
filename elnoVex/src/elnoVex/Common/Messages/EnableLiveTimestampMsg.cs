/*
 * Builds an ENABLE_LIVE_TIMESTAMP command that turns a flag on or off for one stream handle. Both
 * values sit in one builder, which Attach builds into the EnableLiveTimestamp field of the given
 * Msg.Builder.
 */
using System.IO;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  public class EnableLiveTimestampMsg : MsgWrap
  {
    private readonly EnableLiveTimestamp.Builder _builder;

    public EnableLiveTimestampMsg(Stream outstrm, uint msgID)
      : base(outstrm, msgID, CmdType.ENABLE_LIVE_TIMESTAMP)
    {
      _builder = EnableLiveTimestamp.CreateBuilder();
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
      msgBldr.EnableLiveTimestamp = _builder.Build();
    }
  }
}
