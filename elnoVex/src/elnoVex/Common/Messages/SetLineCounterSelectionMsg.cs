/*
 * Builds a SET_LINE_COUNTER_SELECTION command naming a stream, a line counter GUID and whether
 * that counter is selected. Attach builds these onto the given Msg.Builder.
 */
using System.IO;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  public class SetLineCounterSelectionMsg : MsgWrap
  {
    private const int MAX_GUID_LENGTH = 64;
    private readonly LineCounterSelection.Builder _builder;

    public SetLineCounterSelectionMsg(Stream outstrm, uint msgID)
      : base(outstrm, msgID, CmdType.SET_LINE_COUNTER_SELECTION)
    {
      _builder = LineCounterSelection.CreateBuilder();
    }

    public void SetStreamHandle(uint streamHandle)
    {
      _builder.StreamHandle = streamHandle;
    }

    /// <summary>
    /// Rejects any GUID longer than MAX_GUID_LENGTH - 1 characters: 63 characters are accepted,
    /// while 64 return false and leave the builder unchanged. A null GUID throws on the Length
    /// check.
    /// </summary>
    public bool SetGUID(string GUID)
    {
      if (GUID.Length > MAX_GUID_LENGTH - 1)
      {
        return false;
      }
      _builder.SetGUID(GUID);
      return true;
    }

    public void SetIsSelected(bool isSelected)
    {
      _builder.SetIsSelected(isSelected);
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.LineCounterSelection = _builder.Build();
    }
  }
}
