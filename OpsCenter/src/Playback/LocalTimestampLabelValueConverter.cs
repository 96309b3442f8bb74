/*
 * Two one-way WPF binding converters turn a UTC DateTime into local-time text: one gives the long
 * time string, the other a date in the current UI culture's long date pattern with the weekday
 * removed and MMMM shortened to MMM, via DateTimeHelper. Non-DateTime input yields null, and
 * ConvertBack always throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Playback
{
    public class LocalTimestampLabelTimeValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is DateTime)) return (null);

            var timeInUtc = (DateTime) value;
            // ToLocalTime treats an Unspecified-kind value as UTC and leaves a Local-kind value
            // unchanged.
            var timeInLocal = timeInUtc.ToLocalTime();
            return (timeInLocal.ToLongTimeString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unable to support DateTimeUTC which leaves no way to convert "in".  The display is implicitly "out" hence the error
            throw new NotSupportedException();
        }
    }

    public class LocalTimestampLabelDateValueConverter : IValueConverter
    {
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime)) return (null);

            string date = null;

            try
            {
                var timeInUtc = (DateTime)value;
                var timeInLocal = timeInUtc.ToLocalTime();

                // Only a local result exactly equal to DateTime.MinValue counts as no date and
                // returns null.
                if (DateTime.MinValue.Equals(timeInLocal))
                {
                    return null;
                }

                // The binding's culture argument is replaced, so the pattern always follows the
                // current UI culture; if the weekday-free pattern is "d MMMM yyyy", the date
                // formats as "d MMM yyyy".
                culture = CultureInfo.CurrentUICulture;
                date = DateTimeHelper.GetAbbreviatedLongDatePatternWithoutWeekday(culture);
                date = timeInLocal.ToString(date);
            }
            catch (Exception ex)
            {
                // A formatting failure is only logged, leaving date null, so null is returned.
                Log.DebugException(ex);
            }

            return date;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unable to support DateTimeUTC which leaves no way to convert "in".  The display is implicitly "out" hence the error
            throw new NotSupportedException();
        }
    }
}
