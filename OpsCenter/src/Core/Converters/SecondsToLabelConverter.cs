using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Core.Converters
{
    /// <summary>
    /// Converts a number of seconds into a label in the largest whole unit, e.g. 300 into "5 Minute(s)"; the
    /// snooze intervals of an alert are named with it.
    /// </summary>
    public class SecondsToLabelConverter : IValueConverter
    {
        private const int SecondsPerMinute = 60;
        private const int SecondsPerHour = 60 * SecondsPerMinute;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int seconds;
            try
            {
                seconds = System.Convert.ToInt32(value, culture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return string.Empty;
            }

            if (seconds != 0 && seconds % SecondsPerHour == 0)
            {
                return string.Format(culture, "{0} Hour(s)", seconds / SecondsPerHour);
            }
            if (seconds != 0 && seconds % SecondsPerMinute == 0)
            {
                return string.Format(culture, "{0} Minute(s)", seconds / SecondsPerMinute);
            }
            return string.Format(culture, "{0} Second(s)", seconds);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
