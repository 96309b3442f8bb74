/*
 * Builds a header caption from a prefix passed as the converter parameter plus a formatted date
 * range from values[0]. The date is dropped when the schematic width in values[1], plus a reserved
 * width, exceeds the available width in values[2].
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.UI.Tucson.Properties;
using Newtonsoft.Json.Bson;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    public class PixelSearchDateRangeTextConverter : IMultiValueConverter
    {
        private static readonly DateTimeRangeToStringConverter DATE_RANGE_STRING_CONVERTER = new DateTimeRangeToStringConverter();
        /// <summary>
        /// Width in pixels reserved for the date text beside the schematic.
        /// </summary>
        private static readonly double DEFAULT_DATE_TEXT_WIDTH_THRESHOLD_PX = 550;


        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[2] must be a boxed double or the cast throws; a values[1] that is not a
            // double counts as 0.
            var totalWidthAvailable = (double)values[2];
            var schematicWidth = (values[1] as double?) ?? 0;
            var defaultMessage = parameter is string ? (string)parameter : string.Empty;
            var dateText = (string)DATE_RANGE_STRING_CONVERTER.Convert(values[0], targetType, parameter, culture);

            // if the dateText is empty or NOT render-able (not enough width to show all schmtac + datetime text)
            if (string.IsNullOrEmpty(dateText) || schematicWidth + DEFAULT_DATE_TEXT_WIDTH_THRESHOLD_PX > totalWidthAvailable)
            {
                // Example: with schematic 200 and available 700, 200 + 550 = 750 > 700, so only
                // the prefix is returned. With 800 available, the date is appended.
                return defaultMessage;
            }
            // When no string parameter is given, the prefix is empty and the result starts with a
            // space.
            return string.Format("{0} {1}", defaultMessage, dateText);
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way converter; converting back is not supported.
            throw new System.NotSupportedException();
        }
    }
}
