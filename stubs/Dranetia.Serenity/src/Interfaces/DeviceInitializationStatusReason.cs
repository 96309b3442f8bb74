// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Interfaces
{
    public enum DeviceInitializationStatusReason
    {
        DeviceUnsupported,
        Unknown,
        Credentials,
        Connection,
        MaximumLicenses,
        LicenseNotSupported,
        DriverInitialize,
        PendingCameraSetup,
        CONNECTION_FAILED,
        NO_RESPONSE,
        SERVER_OFFLINE,
        SOAP_FAULT,
        TIMED_OUT,
    }
}
