using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    /// <summary>The discovery filter masks, one bit of <see cref="DiscoveryStatus"/> each; all three together are ALL.</summary>
    public static class BitwiseDiscoveryStatusCollection
    {
        public const int Complete = (int)DiscoveryStatus.FOUND;
        public const int Discovering = (int)DiscoveryStatus.INITIALIZED;
        public const int Required = (int)DiscoveryStatus.WITH_ERRORS;
    }
}
