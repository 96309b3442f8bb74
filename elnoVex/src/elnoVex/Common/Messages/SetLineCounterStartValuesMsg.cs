/*
 * Builds a SET_LINE_COUNTER_START_VALUES command from a stream handle and a start-time metadata
 * string, which is passed through without parsing. Attach builds both fields onto the Msg.Builder
 * it receives, so set them before Attach.
 */
using System.IO;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  public class SetLineCounterStartValuesMsg : MsgWrap
  {
    private readonly LineCounterStartValues.Builder _builder;

    public SetLineCounterStartValuesMsg(Stream outstrm, uint msgID)
      : base(outstrm, msgID, CmdType.SET_LINE_COUNTER_START_VALUES)
    {
      _builder = LineCounterStartValues.CreateBuilder();
    }

    public void SetStreamHandle(uint streamHandle)
    {
      _builder.StreamHandle = streamHandle;
    }

    public void SetStartTimeMetadata(string startTimeMetadata)
    {
      _builder.SetStartTimeMetadata(startTimeMetadata);
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.LineCounterStartValues = _builder.Build();
    }
  }
}
