using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// This class is used to convert a empty phone number
    /// </summary>
    internal class EmptyPhoneNumberConverter : IValueConverter
    {
        /// <summary>
        /// implementation of the value to use to convert the phone number
        /// </summary>
        /// <param name="value">phone number</param>
        /// <param name="targetType">target object type</param>
        /// <param name="parameter">converter parameter</param>
        /// <param name="culture">  culture information</param>
        /// <returns>converted output of the converted phone number</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-string value, including a number, becomes null here and is shown as a dash.
            var phoneValue = value as string;

            // The original value is returned when it is not empty, so whitespace-only text is
            // still shown as it is.
            return !string.IsNullOrEmpty(phoneValue) ? value : "-";
        }

        /// <summary>
        /// convert value string back
        /// </summary>
        /// <param name="value">A value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">A parameter.</param>
        /// <param name="culture">A culture.</param>
        /// <returns>not implemented.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
