/*
 * Shows a spinner when either of the first two mode flags is set and at least one of the remaining
 * trigger values is true. Any input that is not a bool counts as false.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class VideoCellSpinnerVisibilityConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 2)
            {
                throw new ArgumentOutOfRangeException("values", "Expected >= 2 values.");
            }

            var showOnConfigurationChange = GetValueAsBool(values[0], false);
            var showOnEveryUpdate = GetValueAsBool(values[1], false);

            // Example: [false, true, false, true] gives Visible. With exactly two values, Skip(2)
            // leaves nothing, Any is false, and the result is Collapsed.
            var showOnAny = (showOnConfigurationChange || showOnEveryUpdate) && values.Skip(2).Any((value) => GetValueAsBool(value, false));

            return showOnAny ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static bool GetValueAsBool(object value, bool defaultValue = false)
        {
            return !(value is bool) ? defaultValue : (bool)value;
        }
    }
}
