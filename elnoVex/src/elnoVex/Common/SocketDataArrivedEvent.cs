/*
 * A callback for received bytes, given as array, offset, length and context, that returns a bool.
 */
namespace elnoVex.Common
{
    public delegate bool SocketDataArrivedEvent(byte[] data, int offset, int length, object context);
}
