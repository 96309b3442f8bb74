/*
 * Decoder exception with only a parameterless constructor, so it carries no message.
 */
namespace Dranetia.Phoenix.UI.Tucson.Exceptions
{
  public class DecoderApiVersionException : DecoderException
  {
    public DecoderApiVersionException() { }
  }
}
