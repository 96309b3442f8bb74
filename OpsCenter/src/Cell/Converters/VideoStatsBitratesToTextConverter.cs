/*
 * Formats the configured and observed bitrates as a comma-separated pair, each divided by 1000 and
 * rounded to a whole number. A missing configured value and a zero observed value each show their
 * own placeholder string.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class VideoStatsBitratesToTextConverter : IMultiValueConverter
    {
        private const int NUM_VALUES = 2;

        private string ConvertConfiguredBitrateToText(object value)
        {
            // The nullable cast accepts null or a boxed int. Any other boxed type throws
            // InvalidCastException, which Convert catches.
            var valueAsInt = (int?) value;
            
            if (!valueAsInt.HasValue)
            {
                return PhoenixStrings.VideoStatsConfiguredBitrateUnavailable;
            }

            // Example: 1,234,567 becomes 1234.567, which rounds to 1235.
            var convertedValue = Math.Round(valueAsInt.Value*0.001, 0);
            return $"{convertedValue}";
        }

        private string ConvertObservedBitrateToText(object value)
        {
            // Convert.ToInt32 turns null into 0, so a missing observed bitrate also shows the
            // calculating text.
            var valueAsInt = System.Convert.ToInt32(value);

            if (valueAsInt == 0)
            {
                return PhoenixStrings.VideoStatsObservedBitrateCalculating;
            }

            var convertedValue = Math.Round(valueAsInt*0.001, 0);
            return $"{convertedValue}";
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length != NUM_VALUES)
            {
                throw new ArgumentException($"{nameof(VideoStatsBitratesToTextConverter)} requires {NUM_VALUES} parameters.");
            }

            // A failure in either helper returns DoNothing, so the previously shown text stays.
            try
            {
                var configuredBitrateText = ConvertConfiguredBitrateToText(values[0]);
                var observedBitrateText = ConvertObservedBitrateToText(values[1]);
                return $"{configuredBitrateText}, {observedBitrateText}";
            }
            catch
            {
                return Binding.DoNothing;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
