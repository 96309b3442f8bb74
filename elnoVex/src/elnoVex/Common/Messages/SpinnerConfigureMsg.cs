/*
 * Builds a SPINNER_CONFIGURE command from a frame size, a list of byte-array frames and a rate. A
 * separate Size builder holds the width and height, and Attach builds everything onto the given
 * Msg.Builder.
 */
using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  public class SpinnerConfigureMsg : MsgWrap
  {
    private SpinnerConfigure.Builder _builder;
    private Size.Builder _sizeBuilder;

    public SpinnerConfigureMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.SPINNER_CONFIGURE)
    {
      _builder = SpinnerConfigure.CreateBuilder();
      _sizeBuilder = new Size.Builder();
    }

    public void SetFrameSize(int width, int height)
    {
      _sizeBuilder.Width = width;
      _sizeBuilder.Height = height;
      _builder.FrameSize = _sizeBuilder.Build();
    }

    /// <summary>
    /// Appends each array as a copied ByteString, so calling this with 3 frames and then with 2
    /// sends 5. A null outer array throws in the foreach.
    /// </summary>
    public void SetFrames(byte[][] frames)
    {
      foreach (byte[] s in frames)
      {
        _builder.AddFrames(ByteString.CopyFrom(s));
      }
    }

    public void SetRate(float rate)
    {
      _builder.Rate = rate;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.SpinnerConfigure = _builder.Build();
    }
  }
}
