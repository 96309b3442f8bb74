using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    /// <summary>The authentication filter masks, one bit of <see cref="AuthenticationStatus"/> each.</summary>
    public static class BitwiseAuthenticationStatusCollection
    {
        public const int Complete = (int)AuthenticationStatus.AUTHORIZED;
        public const int Incomplete = (int)AuthenticationStatus.Incomplete;
        public const int ProvisioningFailed = (int)AuthenticationStatus.ProvisioningFailed;
    }
}
