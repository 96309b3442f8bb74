/*
 * Tag matching modes none, any and all, with display text held in each Description attribute.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    public enum TagFilterType
    {
        [Description("None")]
        NONE,

        [Description("Any")]
        ANY,

        [Description("All")]
        ALL
    }
}
