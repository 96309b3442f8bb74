using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    /// <summary>The commissioning filter masks, one bit of <see cref="CommissionStatus"/> each.</summary>
    public static class BitwiseCommissionStatusCollection
    {
        public const int Complete = (int)CommissionStatus.COMMISSIONED;
        public const int Incomplete = (int)CommissionStatus.Incomplete;
        public const int CommissioningFailed = (int)CommissionStatus.CommissioningFailed;
    }
}
