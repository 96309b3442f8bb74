/*
 * Builds a SPINNER_SHOW command with a stream handle and a Show flag. Both are held in one
 * builder, which Attach builds into the SpinnerShow field of the given Msg.Builder.
 */
using System.IO;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  public class SpinnerShowMsg : MsgWrap
  {
    private SpinnerShow.Builder _builder;

    public SpinnerShowMsg(Stream outstrm, uint msgID)
      : base(outstrm, msgID, CmdType.SPINNER_SHOW)
    {
      _builder = SpinnerShow.CreateBuilder();
    }

    public void SetStreamHandle(uint hndl)
    {
      _builder.StreamHandle = hndl;
    }

    public void SetShow(bool show)
    {
      _builder.Show = show;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.SpinnerShow = _builder.Build();
    }
  }
}
