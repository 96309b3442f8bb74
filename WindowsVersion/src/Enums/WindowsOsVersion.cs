/*
 * Names the client and server Windows releases the registry check can report, or NotSupported.
 */
namespace WindowsVersion.Enums
{
    public enum WindowsOsVersion
    {
        NotSupported,
        Windows7,
        Windows8,
        Windows81,
        Windows10,
        WindowsServer2008R2,
        WindowsServer2012R2,
        WindowsServer2016
    }
}
