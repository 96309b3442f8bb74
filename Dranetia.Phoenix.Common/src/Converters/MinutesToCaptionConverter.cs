using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.Common.Converters
{
    /// <summary>
    /// Converts a number of minutes into a readable caption in the largest whole unit, e.g. 120 into "2 Hour(s)". A
    /// derived converter sets its own captions: for zero, for exactly one minute, hour or day, and the formats of the
    /// rest ({0} is the count).
    /// </summary>
    public class MinutesToCaptionConverter : ConverterBase, IValueConverter
    {
        private const int MinutesPerHour = 60;
        private const int MinutesPerDay = 24 * MinutesPerHour;

        protected string ZeroString { get; set; }

        protected string OneMinuteString { get; set; }

        protected string MinutesFormatString { get; set; } = "{0} Minute(s)";

        protected string OneHourString { get; set; }

        protected string HoursFormatString { get; set; } = "{0} Hour(s)";

        protected string OneDayString { get; set; }

        protected string DaysFormatString { get; set; } = "{0} Day(s)";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int minutes;
            try
            {
                minutes = System.Convert.ToInt32(value, culture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return string.Empty;
            }

            if (minutes == 0 && ZeroString != null)
            {
                return ZeroString;
            }
            if (minutes != 0 && minutes % MinutesPerDay == 0)
            {
                return Caption(minutes / MinutesPerDay, OneDayString, DaysFormatString, culture);
            }
            if (minutes != 0 && minutes % MinutesPerHour == 0)
            {
                return Caption(minutes / MinutesPerHour, OneHourString, HoursFormatString, culture);
            }
            return Caption(minutes, OneMinuteString, MinutesFormatString, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        private static string Caption(int count, string one, string format, CultureInfo culture) =>
            count == 1 && one != null ? one : string.Format(culture, format, count);
    }
}
