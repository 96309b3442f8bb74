/*
 * Shows camera footage only when exactly two values are bound, the first is true and the second
 * equals PhoenixStrings.AvailableFromCameraItem. This is the same condition under which the audio
 * button converter hides its button.
 */
using Dranetia.Phoenix.Common.Resources;
using System;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class CameraFootageVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The null and unset checks come first in the chain, so the bool and string casts
            // never see those values.
            if (values == null || values.Length != 2 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue
                || values[0] == null || values[1] == null
                || !(bool)values[0] || (string)values[1] != PhoenixStrings.AvailableFromCameraItem)
            {
                return Visibility.Hidden;
            }

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
