/*
 * Serializable decoder exception with the standard constructors. DecoderException.Create returns
 * it for any status other than BadClient.
 */
using System;

namespace Dranetia.Phoenix.UI.Tucson.Exceptions
{
  [Serializable]
  public class DecoderOperationException : DecoderException
  {
    public DecoderOperationException() { }
    public DecoderOperationException(string message) : base(message) { }
    public DecoderOperationException(string message, Exception inner) : base(message, inner) { }
  }
}
