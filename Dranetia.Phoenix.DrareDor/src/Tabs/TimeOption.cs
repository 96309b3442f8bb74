using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs
{
    /// <summary>
    /// Provides data structure pairing a time unit with a display string
    /// </summary>
    /// <remarks>
    /// These objects are used to link XAML combo box controls to VXToolbox variables
    /// </remarks>
    public class TimeOption
    {
        #region Computed Properties

        /// <summary>
        /// Gets time unit
        /// </summary>
        public uint TotalSeconds { get; }

        /// <summary>
        /// Gets the time unit in TotalMinutes
        /// </summary>
        public uint TotalMinutes => TotalSeconds / 60;

        /// <summary>
        /// Gets the time unit in TotalHours
        /// </summary>
        public uint TotalHours => TotalMinutes / 60;

        /// <summary>
        /// Gets the display name
        /// </summary>
        public string FriendlyName
        {
            // Integer division truncates each unit, so 90 seconds shows as "1" with the singular
            // minute label and 5400 seconds (90 minutes) as "1" with the singular hour label;
            // leftover seconds or minutes never appear.
            get
            {
                uint selectedCacheSize;
                string selectedCacheUnit;

                // Below 60 seconds the plural seconds label is used even for 1 second, since no
                // singular seconds branch exists.
                if (TotalSeconds < 60)
                {
                    selectedCacheSize = TotalSeconds;
                    selectedCacheUnit = $"{PhoenixStrings.SecondsLabel}";
                }
                else if (TotalMinutes == 1)
                {
                    selectedCacheSize = TotalMinutes;
                    selectedCacheUnit = $"{PhoenixStrings.MinuteLabel}";
                }
                else if (TotalMinutes < 60)
                {
                    selectedCacheSize = TotalMinutes;
                    selectedCacheUnit = $"{PhoenixStrings.MinutesLabel}";
                }
                else if (TotalHours == 1)
                {
                    selectedCacheSize = TotalHours;
                    selectedCacheUnit = $"{PhoenixStrings.HourLabel}";
                }
                else
                {
                    selectedCacheSize = TotalHours;
                    selectedCacheUnit = $"{PhoenixStrings.HoursLabel}";
                }

                // Composes "<number> <label>", for example TimeOption(minutes: 2) yields "2"
                // followed by the minutes label.
                return $"{selectedCacheSize} {selectedCacheUnit}";
            }
        }

        #endregion

        #region Constructors 

        /// <summary>
        /// Initializes new instance of <see cref="TimeOption"/>.
        /// </summary>
        public TimeOption(uint minutes = 0, uint seconds = 0)
        {
            // convert to seconds
            TotalSeconds = minutes * 60;
            // Unchecked uint arithmetic: minutes above uint.MaxValue / 60 wrap around instead of
            // throwing.
            TotalSeconds += seconds;
        }

        #endregion
    }
}
