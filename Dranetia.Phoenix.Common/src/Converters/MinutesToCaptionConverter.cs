using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.Common.Converters
{
    /// <summary>
    /// Converts a number of minutes into a readable caption in the largest whole unit, e.g. 120 into "2 Hour(s)".
    /// </summary>
    public class MinutesToCaptionConverter : ConverterBase, IValueConverter
    {
        private const int MinutesPerHour = 60;
        private const int MinutesPerDay = 24 * MinutesPerHour;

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

            if (minutes != 0 && minutes % MinutesPerDay == 0)
            {
                return string.Format(culture, "{0} Day(s)", minutes / MinutesPerDay);
            }
            if (minutes != 0 && minutes % MinutesPerHour == 0)
            {
                return string.Format(culture, "{0} Hour(s)", minutes / MinutesPerHour);
            }
            return string.Format(culture, "{0} Minute(s)", minutes);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
