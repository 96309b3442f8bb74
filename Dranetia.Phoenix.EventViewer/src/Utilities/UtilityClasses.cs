/*
 * Holds shared layout width values, helpers that parse a UTC time string and format it as local or
 * UTC time, and a WPF value converter that maps an acknowledgement-state string to a fixed brush.
 * Both formatting helpers go through one parse routine and return the text "invalid time value"
 * when the input is null or cannot be parsed.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace Dranetia.Phoenix.EventViewer.Utilities
{
    public class WidthConstants
    {
        // Constants
        public static double MinWidth = 550.0;
        public static double MaxWidth = 1920.0;
        public static double TwoThirds = 0.6666;
        public static double OneThird = 0.3333;
        public WidthConstants() { }
    }

    public class TimeHelper
    {
        public static bool UtcStringToDateTime(string utcString, out DateTime dateTime)
        {
            // TryParse assigns the out value whether or not it succeeds (DateTime.MinValue on
            // failure), so callers must check the returned flag rather than rely on this value.
            dateTime = DateTime.Now;
            // Field order follows the current culture; a string with no offset is read as UTC, and
            // the result comes back converted to local time.
            return DateTime.TryParse(utcString,
                                     CultureInfo.CurrentCulture,
                                     DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeUniversal,
                                     out dateTime);
        }

        public static string UtcStringToLocalTimeString(string timeString, string timeFormat)
        {
            string localTime = "invalid time value";
            DateTime dateTime;

            // The null check runs before parsing, so null input yields the fallback text.
            if (timeString != null && TimeHelper.UtcStringToDateTime(timeString, out dateTime))
                localTime = dateTime.ToLocalTime().ToString(timeFormat);

            return localTime;
        }

        public static string UtcStringToUtcFormattedString(string timeString, string timeFormat)
        {
            string localTime = "invalid time value";
            DateTime dateTime;

            if (timeString != null && TimeHelper.UtcStringToDateTime(timeString, out dateTime))
                localTime = dateTime.ToUniversalTime().ToString(timeFormat);

            return localTime;
        }
    }

    // Made more sense to put them here
    public class ConverterWidthConstants
    {
        public static double WidthPad = 15;
    }    

    public class AckStateToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Each brush is built once per converter instance and reused by every conversion.
        /// </summary>
        SolidColorBrush _defaultBrush = new SolidColorBrush(Color.FromRgb(150, 150, 150));    // grey
        SolidColorBrush _redBrush = new SolidColorBrush(Color.FromRgb(187, 51, 51));  // red
        SolidColorBrush _greenBrush = new SolidColorBrush(Color.FromRgb(98, 140, 56));  // green
        SolidColorBrush _blueBrush = new SolidColorBrush(Color.FromRgb(0, 98, 156)); // blue

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The value must be a string or null, and each comparison is case-sensitive; any
                // other text falls through to grey.
                if (string.Compare((string)value, "ack_needed") == 0)
                {
                    return _redBrush;
                }
                else if (string.Compare((string)value, "acked") == 0)
                {
                    return _greenBrush;
                }
                else if (string.Compare((string)value, "silenced") == 0)
                {
                    return _blueBrush;
                }
                else
                {
                    return _defaultBrush;
                }
            }
            else
            {
                return _defaultBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter works one way only; binding a value back throws.
            throw new NotImplementedException();
        }
    }
}
