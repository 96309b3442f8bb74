/*
 * Preset report time ranges plus CUSTOM, with display text for each held in its Description
 * attribute.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    public enum ReportTimeRangeType
    {
        [Description("Last 24 hours")]
        LAST_24_HOURS,

        [Description("Last week")]
        LAST_WEEK,

        [Description("Last Month")]
        LAST_MONTH,

        [Description("Last Year")]
        LAST_YEAR,

        [Description("Custom")]
        CUSTOM
    }
}
