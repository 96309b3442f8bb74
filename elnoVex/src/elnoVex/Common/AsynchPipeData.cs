/*
 * Two callback types, each receiving a slice of a byte array as array, offset and length.
 */
namespace elnoVex.Common
{
    public delegate void AsynchPipeData(byte[] data, int offset, int length);
    public delegate void AsynchPipeMessage(byte[] data, int offset, int length);
}
