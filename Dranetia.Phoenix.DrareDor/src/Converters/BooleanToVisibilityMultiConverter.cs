using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// This class converts a array of booleans to a visibility value
    /// </summary>
    internal class BooleanToVisibilityMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// convert function to convert the value
        /// </summary>
        /// <param name="values">array of bool to convert to visbility</param>
        /// <param name="targetType">target object type</param>
        /// <param name="parameter">additional parameter</param>
        /// <param name="culture">cultural report infomation</param>
        /// <returns>visibility value</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Both values must be boxed booleans; an unset binding value or any other type
                // makes the cast throw, and the icon stays hidden.
                bool isFirstVisible = (bool)values[0];
                var isSecondVisible = (bool)values[1];

                // Visible only when both values are true, so this acts as a logical AND for
                // visibility.
                return isSecondVisible && isFirstVisible ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
                // Also covers an array with fewer than two entries.
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// converts the visibility back to the text
        /// </summary>
        /// <param name="value">A value.</param>
        /// <param name="targetTypes">The target types.</param>
        /// <param name="parameter">A parameter.</param>
        /// <param name="culture">A culture.</param>
        /// <returns>not implemented</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
