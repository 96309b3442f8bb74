/*
 * Types of data a report can be filtered by, ranging from data sources, storage and devices to
 * users, roles, relay outputs, services, monitors, counting lines and licenses. NONE means no
 * filter, and each Description attribute holds the display label.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    public enum DataTypeFilter
    {
        [Description("None")]
        NONE,

        [Description("Data Source")]
        DATASOURCE,

        [Description("Data Storage")]
        DATASTORAGE,

        [Description("Device")]
        DEVICE,

        [Description("Situation")]
        SITUATION,

        [Description("User")]
        USER,

        [Description("User Action")]
        USER_ACTION,

        [Description("Drawing")]
        DRAWING,

        [Description("Role")]
        ROLE,

        [Description("Relay Output")]
        RELAYOUTPUT,

        [Description("Service")]
        SERVICE,

        [Description("Monitor")]
        MONITOR,

        [Description("Counting Lines")]
        COUNTING_LINES,

        [Description("License")]
        LICENSE
    }
}
