using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Defined the allowable recurring report intervals.
    /// </summary>
    public enum IntervalRange
    {
        /// <summary>
        /// Repeat report every 1 hour.
        /// </summary>
        [Description("1 Hour")]
        ONE_HOUR,

        /// <summary>
        /// Repeat report every 1 day.
        /// </summary>
        [Description("1 Day")]
        ONE_DAY,

        /// <summary>
        /// Repeat report every 1 month.
        /// </summary>
        [Description("1 Month")]
        ONE_MONTH
    }
}
