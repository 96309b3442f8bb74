using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>Converts the date to a string.</summary>
    public class LicenseExpireDateConverter : IValueConverter
    {
        /// <summary>Converts a date to a string.</summary>
        /// <param name="value">Date</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>The date as a string</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or DateTime.MinValue stands for no expiration date and is shown as a
            // dash; any other date is formatted by the default ToString, not by the binding
            // culture.
            return value == null || System.Convert.ToDateTime(value) == DateTime.MinValue ? "-" : System.Convert.ToString(value);
        }

        /// <summary>Converts a string back a date.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
