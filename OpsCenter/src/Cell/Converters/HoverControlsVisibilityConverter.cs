/*
 * Shows hover controls while the mouse is over the element, which is the first bound value, or
 * when every later value is true; otherwise it collapses them.
 */
using Dranetia.Phoenix.Common.Extensions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class HoverControlsVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any unset binding collapses the controls before the bool casts below could fail.
            if (values.Any(v => v == DependencyProperty.UnsetValue))
                return Visibility.Collapsed;

            var mouseOver = (bool)values[0];
            if (mouseOver)
                return Visibility.Visible;

            // With only the mouse value bound, the loop never runs and allHidden stays true, so
            // the controls show.
            var allHidden = true;
            for (int i = 1; i < values.Length; i++)
            {
                allHidden = allHidden && (bool)values[i];
            }
            return allHidden ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
