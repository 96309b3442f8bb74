/*
 * Gives the shared minutes-to-caption converter the TrafficXpert "view last" wording by replacing
 * its caption strings with resource texts in the constructor, so the base class formats the value
 * and only the wording differs.
 */
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Tab.TrafficXpertTab.Converters
{
    /// <summary>
    /// Converts Minutes Integer into Human Readable String.  i.e., 120 into '2 Hour(s)'
    /// </summary>
    public class ViewLastMinutesToCaptionConverter : MinutesToCaptionConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ViewLastMinutesToCaptionConverter()
        {
            // Zero minutes gets its own caption because the View Last choices include 0 as an
            // entry.
            ZeroString = PhoenixStrings.TrafficXpertViewLastNeverText;
            OneMinuteString = PhoenixStrings.TrafficXpertViewLast1MinuteText;
            MinutesFormatString = PhoenixStrings.TrafficXpertViewLastMinutesFormatText;

            OneHourString = PhoenixStrings.TrafficXpertViewLast1HourText;
            HoursFormatString = PhoenixStrings.TrafficXpertViewLastHoursFormatText;

            // The one-day caption comes from the 24-hour resource, not a generic day text.
            OneDayString = PhoenixStrings.TrafficXpertViewLast24HoursText;
            DaysFormatString = PhoenixStrings.TrafficXpertViewLastDaysFormatText;
        }
    }
}
