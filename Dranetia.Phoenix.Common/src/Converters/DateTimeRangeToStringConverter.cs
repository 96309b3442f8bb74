using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.Common.Converters
{
    /// <summary>
    /// Shows a time range (any object with Start and End times) in local time, e.g. "12/01/2026 10:00 - 11:30"; an
    /// end on the start's day shows the time only. A range without both ends gives an empty text.
    /// </summary>
    public class DateTimeRangeToStringConverter : ConverterBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var start = ReadTime(value, "Start");
            var end = ReadTime(value, "End");
            if (!start.HasValue || !end.HasValue)
            {
                return string.Empty;
            }
            culture = culture ?? CultureInfo.CurrentCulture;
            var localStart = start.Value.ToLocalTime();
            var localEnd = end.Value.ToLocalTime();
            var endText = localEnd.Date == localStart.Date ? localEnd.ToString("t", culture) : localEnd.ToString("g", culture);
            return localStart.ToString("g", culture) + " - " + endText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        private static DateTime? ReadTime(object range, string propertyName)
        {
            return range?.GetType().GetProperty(propertyName)?.GetValue(range) as DateTime?;
        }
    }
}
