/*
 * Status codes a decoder response can carry. Each member has an explicit value, so casting a
 * received numeric code yields the matching member. Codes in the gaps still cast but match no
 * name.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public enum DecoderResponseStatus
    {
        Ok = 0x00,
        NullPointer = 0x0C,
        InvalidValue = 0x0D,
        InsufficientMemory = 0x0E,
        InUse = 0x0F,
        NotInUse = 0x10,
        TcnTimeOut = 0x11,
        Impermissible = 0x12,
        SystemError = 0x17,
        TcnResponseError = 0x27,
        TcnNoSocket = 0x2E,
        TcnDisconnected = 0x2F,
        TcnSendError = 0x30,
        CommandUnknown = 0x31,
        NotImplemented = 0x63
    }
}
