using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>An access point status list to text converter.</summary>
    /// <seealso cref="T:System.Windows.Data.IValueConverter"/>
    internal class AccessPointStatusListToTextConverter : IValueConverter
    {

        /// <summary>Converts a.</summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>An object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first status in the list is shown as text.
            if (value is List<AccessStatus>)
            {
                var statuses = value as List<AccessStatus>;
                if (statuses.Count > 0)
                {
                    // The text comes from the enum value's description, through the shared
                    // converter.
                    return new EnumValueToDescriptionConverter().Convert(statuses[0], targetType, parameter, culture);
                }
            }
            // An empty list, null or any other type shows as empty text.
            return string.Empty;
        }

        /// <summary>Converts the back.</summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>An object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
