/*
 * Carries the decoder's response status. It derives from Exception, not DecoderException, so a
 * handler for DecoderException does not catch it.
 */
using System;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Tucson.Exceptions
{
  public class DecoderResponseException : Exception
  {
    public DecoderResponseException(DecoderResponseStatus responseStatus)
    {
      ResponseStatus = responseStatus;
    }

    public DecoderResponseStatus ResponseStatus { get; internal set; }

    public override string ToString()
    {
      // For example, "Response = InvalidValue;" followed by the usual exception text on the next
      // line.
      return $"Response = {ResponseStatus};\n{base.ToString()}";
    }
  }
}
