/*
 * Selects whether a total time is shown as hours, minutes and seconds, or as days.
 */
namespace Dranetia.Phoenix.UI.Tab.TrafficXpertTab.Converters
{
    public enum TotalTimeConvertType
    {
        HoursMinutesSeconds,
        Days
    }
}
