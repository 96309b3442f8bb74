/*
 * Lists the authentication states a device can be in, including in-progress, expired and
 * user-creation-required cases.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    public enum DeviceAuthenticationStatus
    {
        Unauthenticated,
        Authorized,
        AuthorizedOnVxSystem,
        AuthorizedOnVxToolbox,
        InProgress,
        OpenAuthentication,
        AuthExpired,
        CreateUserRequired
    }
}
