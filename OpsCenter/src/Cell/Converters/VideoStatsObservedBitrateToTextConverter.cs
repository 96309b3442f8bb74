/*
 * Turns an observed bitrate into one-way binding text, where 0 means the rate is still being
 * calculated.
 */
using Dranetia.Phoenix.Common.Resources;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class VideoStatsObservedBitrateToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the target's current text in place instead of clearing it.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            try
            {
                // Convert.ToInt32 accepts numeric or string input; a failed or overflowing
                // conversion falls to the catch, which also keeps the current text.
                var kbpsInt = System.Convert.ToInt32(value);

                if (kbpsInt == 0)
                {
                    return PhoenixStrings.VideoStatsObservedBitrateCalculating;
                }
                else
                {
                    // For example 2,499,700 gives 2499.7, which rounds to 2500.
                    var kbps = Math.Round((kbpsInt * 0.001), 0);
                    return String.Format(PhoenixStrings.VideoStatsBitrateFormatString, kbps);
                }
            }
            catch
            {
                return Binding.DoNothing;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
