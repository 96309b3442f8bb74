/*
 * Turns a nullable integer bitrate into one-way binding text: null gives the unavailable string,
 * other values are scaled by 0.001 and rounded.
 */
using Dranetia.Phoenix.Common.Resources;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class VideoStatsConfiguredBitrateToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs a boxed int or null; any other type throws
            // InvalidCastException.
            var intNullable = (int?)value;
            if (!intNullable.HasValue)
            {
                return PhoenixStrings.VideoStatsConfiguredBitrateUnavailable;
            }
            //Always display in kbps
            var kbps = Math.Round((intNullable.Value * 0.001), 0);
            return String.Format(PhoenixStrings.VideoStatsBitrateFormatString, kbps);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
