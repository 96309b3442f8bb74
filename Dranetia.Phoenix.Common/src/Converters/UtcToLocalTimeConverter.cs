using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.Common.Converters
{
    /// <summary>
    /// Converts a UTC time to local time: a DateTime for a DateTime target, else a text in the format given as the
    /// parameter (the culture's general format without one). ConvertBack turns a local time into UTC.
    /// </summary>
    public class UtcToLocalTimeConverter : ConverterBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime))
            {
                return value;
            }
            var local = ((DateTime)value).ToLocalTime();
            if (targetType == typeof(DateTime) || targetType == typeof(DateTime?) || targetType == typeof(object))
            {
                return local;
            }
            return local.ToString(parameter as string ?? "G", culture ?? CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime time;
            if (value is DateTime)
            {
                time = (DateTime)value;
            }
            else if (!DateTime.TryParse(value as string, culture ?? CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out time))
            {
                return Binding.DoNothing;
            }
            return time.ToUniversalTime();
        }
    }
}
