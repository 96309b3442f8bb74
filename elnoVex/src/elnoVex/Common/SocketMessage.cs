/*
 * A callback with the same parameters and bool result as SocketError: a message, a byte range and
 * a context.
 */
namespace elnoVex.Common
{
    public delegate bool SocketMessage(string message, byte[] data, int offset, int length, object context);
}
