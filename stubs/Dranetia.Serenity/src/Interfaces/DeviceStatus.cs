// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    public enum DeviceStatus
    {
        AccessDenied,
        DefaultSetup,
        InitFailed,
        Initializing,
        Timeout,
        BadDevice,
        OutOfMemory,
        Unauthenticated,
        NotAvailable,
        UNREACHABLE,
        NEW,
        VERSION_NOT_APPROVED,
        FAILED_TO_INITIALIZE,
        AUTH_EXPIRED,
        CREATE_USER_REQUIRED,
        UNKNOWN,
        AUTH_REQUIRED,
        Online,
    }
}
