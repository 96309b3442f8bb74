/*
 * Selects whether a start time converter produces the time or the date.
 */
namespace Dranetia.Phoenix.UI.Tab.TrafficXpertTab.Converters
{
    public enum StartTimeConvertType
    {
        Time,
        Date
    }
}
