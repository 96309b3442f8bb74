/*
 * IP address filter modes: match one address exactly, or any address within a range.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    public enum IPAddressFilterTypes
    {
        [Description("Equals")]
        EQUALS,

        [Description("Any IP between")]
        ANY_IP_BETWEEN
    }
}
