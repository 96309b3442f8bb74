using System.ComponentModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// Defined the allowable days to repeat a report weekly.
    /// </summary>
    public enum WeeklyRecurType
    {
        /// <summary>
        /// Repeat report every Sunday.
        /// </summary>
        [Description("Every Sunday")]
        EVERY_SUNDAY = 7,

        /// <summary>
        /// Repeat report every Monday.
        /// </summary>
        [Description("Every Monday")]
        EVERY_MONDAY = 1,

        /// <summary>
        /// Repeat report every Tuesday.
        /// </summary>
        [Description("Every Tuesday")]
        EVERY_TUESDAY = 2,

        /// <summary>
        /// Repeat report every Wednesday.
        /// </summary>
        [Description("Every Wednesday")]
        EVERY_WEDNESDAY = 3,

        /// <summary>
        /// Repeat report every Thursday.
        /// </summary>
        [Description("Every Thursday")]
        EVERY_THURSDAY = 4,

        /// <summary>
        /// Repeat report every Friday.
        /// </summary>
        [Description("Every Friday")]
        EVERY_FRIDAY = 5,

        /// <summary>
        /// Repeat report every Saturday.
        /// </summary>
        [Description("Every Saturday")]
        EVERY_SATURDAY = 6,
    }
}
