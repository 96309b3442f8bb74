/*
 * Time units from seconds to days, each carrying a Description attribute as display text.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    using System.ComponentModel;

    public enum TimeUnits
    {
        [Description("Seconds")]
        SECONDS,
        [Description("Minutes")]
        MINUTES,
        [Description("Hours")]
        HOURS,
        [Description("Days")]
        DAYS
    }
}
