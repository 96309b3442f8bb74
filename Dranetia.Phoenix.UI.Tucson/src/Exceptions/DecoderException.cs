/*
 * Abstract serializable base for the decoder exceptions. It holds a settable decoder id and a
 * factory that turns a status code into a concrete subclass.
 */
using System;
using elnoVex.utils;

namespace Dranetia.Phoenix.UI.Tucson.Exceptions
{
  [Serializable]
  public abstract class DecoderException : Exception
  {
    public DecoderException() { }
    public DecoderException(string message) : base(message) { }
    public DecoderException(string message, Exception inner) : base(message, inner) { }

    public string DecoderId { get; set; }

    /// <summary>
    /// BadClient gives a disconnected exception. Every other status, Success included, gives an
    /// operation exception carrying the same message.
    /// </summary>
    public static DecoderException Create(Status status, string message)
    {
      DecoderException exception;
      if (status == Status.BadClient)
      {
        exception = new DecoderDisconnectedException(message);
      }
      else
      {
        exception = new DecoderOperationException(message);
      }

      return exception;
    }    
  }
}
