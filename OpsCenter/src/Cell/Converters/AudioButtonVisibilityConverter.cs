/*
 * Decides whether an audio button is visible from three bound values: a flag, a status string and
 * a has-audio flag. The button is hidden when the input is incomplete. It is also hidden when the
 * flag is true and the string equals PhoenixStrings.AvailableFromCameraItem. Otherwise it follows
 * the has-audio flag.
 */
using Dranetia.Phoenix.Common.Resources;
using System;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class AudioButtonVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the third value must be present here. If either of the first two is null or
            // unset, the camera-item test below is simply skipped.
            if (values == null || values.Length != 3 || values[2] == DependencyProperty.UnsetValue || values[2] == null)
            {
                return Visibility.Hidden;
            }

            bool hasAudio = (bool)values[2];

            if (values[0] != DependencyProperty.UnsetValue
                && values[1] != DependencyProperty.UnsetValue && values[0] != null && values[1] != null && (bool)values[0] && (string)values[1] == PhoenixStrings.AvailableFromCameraItem)
            {
                return Visibility.Hidden;
            }

            return hasAudio ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
