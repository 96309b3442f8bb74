/*
 * Choices for filtering analytics data sources; each Description attribute holds the display text
 * for its choice.
 */
using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine.Filter
{
    public enum AnalyticsDataSourceFilterType
    {
        [Description("All")]
        ALL,

        [Description("Not Assigned To Other Servers")]
        UNASSIGNED
    }
}
