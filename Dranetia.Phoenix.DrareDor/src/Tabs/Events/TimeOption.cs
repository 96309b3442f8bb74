/*
 * Holds a duration as whole seconds and formats it as a single rounded-down unit with a localized
 * label for the time pickers.
 */
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    internal class TimeOption
    {
        public uint TotalSeconds { get; private set; }

        public TimeOption(uint minutes = 0, uint seconds = 0)
        {
            // Minutes and seconds are combined, so (2, 30) gives 150 and (0, 90) gives 90.
            TotalSeconds = minutes * 60;
            TotalSeconds += seconds;
        }

        public uint TotalMinutes
        {
            get
            {
                // Integer division drops the remainder: 150 seconds gives 2 minutes and 7199
                // seconds gives 1 hour.
                return TotalSeconds / 60;
            }
        }

        public uint TotalHours
        {
            get
            {
                return TotalMinutes / 60;
            }
        }

        public string FriendlyName
        {
            get
            {
                uint value = 0;
                string timeString = string.Empty;

                // 45 gives "45" seconds, 90 gives "1" minute, 150 gives "2" minutes, 5400 gives
                // "1" hour, and 7200 gives "2" hours; 0 gives "0" seconds.
                if (TotalSeconds < 60)
                {
                    value = TotalSeconds;
                    timeString = PhoenixStrings.SecondsLabel;
                }
                else if (TotalMinutes == 1)
                {
                    value = TotalMinutes;
                    timeString = PhoenixStrings.MinuteLabel;
                }
                else if (TotalMinutes < 60)
                {
                    value = TotalMinutes;
                    timeString = PhoenixStrings.MinutesLabel;
                }
                else if (TotalHours == 1)
                {
                    value = TotalHours;
                    timeString = PhoenixStrings.HourLabel;
                }
                else
                {
                    value = TotalHours;
                    timeString = PhoenixStrings.HoursLabel;
                }

                return string.Format("{0} {1}", value, timeString);
            }
        }
    }
}
