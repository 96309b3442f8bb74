/*
 * Serializable decoder exception whose message constructors also set the inherited DecoderId. The
 * parameterless constructor leaves DecoderId null.
 */
using System;

namespace Dranetia.Phoenix.UI.Tucson.Exceptions
{
  [Serializable]
  public class DecoderConnectionException : DecoderException
  {
    public DecoderConnectionException() { }
    public DecoderConnectionException(string message, string decoderId) : base(message)
    {
      DecoderId = decoderId;
    }

    public DecoderConnectionException(string message, Exception inner, string decoderId) : base(message, inner)
    {
      DecoderId = decoderId;
    }
  }
}
