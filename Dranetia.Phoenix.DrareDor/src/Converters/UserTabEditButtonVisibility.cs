using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Returns a boolean, not a Visibility, so the binding target must accept bool or be converted
    /// again.
    /// </summary>
    internal class UserTabEditButtonVisibility : IMultiValueConverter
    {
        /// <summary>
        /// Converts to text
        /// </summary>
        /// <param name="values">values of the mult converter</param>
        /// <param name="targetType">target type</param>
        /// <param name="parameter">addtional parameter</param>
        /// <param name="culture">cultural info</param>
        /// <returns>text that needs to be shown</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                object bothRolesAllowed = values[0];
                object visibleWhenSortingIsAllowed = values[1];
                // Both casts throw on null, on an unset binding value or on a non-boolean value,
                // and that ends in the catch below.
                var shouldShow = (bool) bothRolesAllowed;
                var visible = (bool) visibleWhenSortingIsAllowed;
                // The button is allowed when either condition holds, so this acts as a logical OR.
                return shouldShow || visible;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// converts the text back
        /// </summary>
        /// <param name="value">A value.</param>
        /// <param name="targetTypes">The target types.</param>
        /// <param name="parameter">A parameter.</param>
        /// <param name="culture">A culture.</param>
        /// <returns>not implemented.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
