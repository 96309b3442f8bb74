/*
 * A callback that takes a text message, a byte range and a context, and returns a bool.
 */
namespace elnoVex.Common
{
    public delegate bool SocketError(string message, byte[] data, int offset, int length, object context);
}
