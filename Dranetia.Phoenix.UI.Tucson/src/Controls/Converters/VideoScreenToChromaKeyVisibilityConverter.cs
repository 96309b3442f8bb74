/*
 * Maps a VideoScreen value to a Visibility: Image collapses the target and every other value shows
 * it. A null or unset input returns Binding.DoNothing and leaves the target unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Tucson.Controls.Converters
{
    public class VideoScreenToChromaKeyVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            // A boxed value of any other type throws InvalidCastException here.
            return (VideoScreen)value == VideoScreen.Image ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
