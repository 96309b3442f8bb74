using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.Common.Converters
{
    /// <summary>
    /// Converts a situation's severity (1 = most severe) to its text and back.
    /// </summary>
    public class SeverityConverter : ConverterBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : System.Convert.ToString(value, culture ?? CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int severity;
            return int.TryParse(value as string, NumberStyles.Integer, culture ?? CultureInfo.CurrentCulture, out severity) ? (object)severity : Binding.DoNothing;
        }
    }
}
