/*
 * Stores one weekly time window as a day of the week with start and end times of day. The end is
 * normalised so that a server end of midnight is kept as the last second of the day.
 */
using System;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class TimeRange
    {
        /// <summary>
        /// Time ranges should allow 00:00 -> 23:59 but reject 24:00.
        /// For input >= 24 hours replace with one below max (23:59 = 3600 * 23 + 60 * 59 = 86399 seconds).
        /// </summary>
        public const Int32 MAX_TIME_END_RANGE_IN_SECONDS = 86399;

        /// <summary>
        /// For input == 24 hours 00:00 == replace with to 23:59
        /// (23:59 = 3600 * 23 + 60 * 59 = 86399 seconds).
        /// </summary>
        public const Int32 TIME_END_RANGE_TO_REPLACE_IN_SECONDS = 86400;

        public TimeRange()
        {
        }

        public TimeRange(DayOfWeek day, TimeSpan from, TimeSpan to)
        {
            Day = day;
            From = from;
            To = to;
        }

        public DayOfWeek Day { get; set; }

        public TimeSpan From { get; set; }

        private TimeSpan _to;
        public TimeSpan To
        {
            get => _to;
            set => _to = SetTimeEndRange(value);
        }

        private TimeSpan SetTimeEndRange(TimeSpan serTimeOfDay)
        {
            TimeSpan result;
            // Only an end of exactly 86400 seconds (24:00) is replaced, giving 86399 seconds,
            // which is 23:59:59; 86401 and larger pass through unchanged, and From is never
            // adjusted.
            if (serTimeOfDay.TotalSeconds == TIME_END_RANGE_TO_REPLACE_IN_SECONDS)
            {
                result = TimeSpan.FromSeconds(MAX_TIME_END_RANGE_IN_SECONDS);
            }
            else
            {
                result = serTimeOfDay;
            }

            return result;
        }
    }
}
