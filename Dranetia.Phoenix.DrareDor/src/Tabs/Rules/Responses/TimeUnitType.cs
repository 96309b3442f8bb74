/*
 * Time units for durations: seconds, minutes or hours.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public enum TimeUnitType
    {
        Seconds,

        Minutes,

        Hours
    }
}
