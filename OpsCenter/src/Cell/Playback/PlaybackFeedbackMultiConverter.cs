/*
 * Combines two bound values, returning the second unless it is DependencyProperty.UnsetValue, in
 * which case the first is used; converting back hands the same value to both sources.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.Playback
{
    public class PlaybackFeedbackMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[1] != DependencyProperty.UnsetValue)
            {
                return values[1];
            }

            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new[] {value, value};
        }
    }
}
