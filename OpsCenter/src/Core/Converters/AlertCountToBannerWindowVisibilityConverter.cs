using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Core.Converters
{
    /// <summary>
    /// Shows the alerts banner window while it holds at least one expanded alert: the first value is the count,
    /// the others only make the binding update when the view changes.
    /// </summary>
    public class AlertCountToBannerWindowVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values != null && values.Length > 0 && values[0] is int count && count > 0
                ? Visibility.Visible
                : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
