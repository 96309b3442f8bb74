/*
 * Decoder exception with the usual three constructors. DecoderException.Create returns it for a
 * BadClient status.
 */
using System;

namespace Dranetia.Phoenix.UI.Tucson.Exceptions
{
  public class DecoderDisconnectedException : DecoderException
  {
    public DecoderDisconnectedException() { }
    public DecoderDisconnectedException(string message) : base(message) { }
    public DecoderDisconnectedException(string message, Exception inner) : base(message, inner) { }
  }
}
