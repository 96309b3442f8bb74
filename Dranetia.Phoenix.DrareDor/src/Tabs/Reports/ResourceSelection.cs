/*
 * Whether all resources or only the selected ones are included.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    public enum ResourceSelection
    {
        [Description("All")]
        ALL,

        [Description("Selected")]
        SELECTED
    }
}
