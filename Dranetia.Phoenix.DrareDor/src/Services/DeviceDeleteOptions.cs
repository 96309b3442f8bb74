/*
 * Where a device is removed from. CANCEL has no Description, so it has no display label.
 */
using System.ComponentModel;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeviceDeleteOptions
    {
        [Description("Remove from Vx System")]
        VX_SYSTEM,

        [Description("Remove from Local Network")]
        LOCAL_NETWORK,

        [Description("Remove from Vx System and device list")]
        BOTH,

        CANCEL
    }
}
