using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Alerts.Converters
{
    /// <summary>
    /// Converts a situation type to its display text.
    /// </summary>
    public class SituationTypeToDisplayStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
