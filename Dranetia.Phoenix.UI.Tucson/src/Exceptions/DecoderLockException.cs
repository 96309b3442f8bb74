/*
 * Serializable decoder exception with the standard message and inner-exception constructors and no
 * extra state.
 */
using System;

namespace Dranetia.Phoenix.UI.Tucson.Exceptions
{
  [Serializable]
  public class DecoderLockException : DecoderException
  {
    public DecoderLockException() { }
    public DecoderLockException(string message) : base(message) { }
    public DecoderLockException(string message, Exception inner) : base(message, inner) { }
  }
}
