using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Shared
{
    /// <summary>
    /// Hands a MultiBinding's values on as one object[], e.g. to pass several elements as a
    /// command parameter. The array is copied, because the binding reuses the one it passes in.
    /// </summary>
    public class MultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.ToArray();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
