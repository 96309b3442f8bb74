/*
 * Formats display jitter as the share of late frames and the average lateness in milliseconds. The
 * converter parameter picks a tooltip sentence or a compact label.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class VideoStatsDisplayJitterToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            var displayJitter = (DisplayJitter) value;
            var latenessInMilliseconds = displayJitter.AvgFrameLatenessInUSec/1000;
            // No late frames, or zero lateness after the division, reports the no-jitter text.
            if (displayJitter.LateFramesRatio == 0 || latenessInMilliseconds == 0)
            {
                return PhoenixStrings.VideoStatsDisplayJitterNone;
            }

            var percentLateString = displayJitter.LateFramesRatio*100;
            // Convert.ToBoolean(null) is false, so omitting the parameter picks the tooltip
            // format. A true parameter gives a label such as "12.5% @ " followed by the formatted
            // milliseconds for a ratio of 0.125.
            if (!System.Convert.ToBoolean(parameter))
            {
                return string.Format(PhoenixStrings.VideoStatsDisplayJitterTooltipFormat, percentLateString, latenessInMilliseconds);
            }

            return $"{percentLateString:0.##}%" + " @ " + string.Format(PhoenixStrings.AbbrevMillisecondsFormat, latenessInMilliseconds);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
