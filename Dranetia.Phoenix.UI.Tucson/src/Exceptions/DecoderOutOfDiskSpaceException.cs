/*
 * Decoder exception with only a parameterless constructor and no extra data.
 */
namespace Dranetia.Phoenix.UI.Tucson.Exceptions
{
  public class DecoderOutOfDiskSpaceException : DecoderException
  {
    public DecoderOutOfDiskSpaceException() { }
  }
}
