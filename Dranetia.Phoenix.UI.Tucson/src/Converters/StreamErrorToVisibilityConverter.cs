/*
 * Shows stream error UI only while an error is present. The single-value converter hides it for
 * the no-error singleton. The multi-value converter adds a boolean that forces it hidden and also
 * hides it while either binding is unresolved.
 */
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Tucson.Converters
{
    public class StreamErrorToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The comparison is by reference against NoErrorStreamMessage.Instance, so only that
            // instance collapses; a null value is Visible.
            return ((IStreamErrorMessage)value) == NoErrorStreamMessage.Instance
                       ? Visibility.Collapsed
                       : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class StreamErrorToVisibilityMultiConverter : IMultiValueConverter
    {
        private readonly StreamErrorToVisibilityConverter _streamErrorToVisibilityConverter = new StreamErrorToVisibilityConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] is the error message and values[1] a boolean; an unresolved binding gives
            // UnsetValue, and then the element stays collapsed.
            if (values[0] == DependencyProperty.UnsetValue || (values[1] == DependencyProperty.UnsetValue))
            {
                return Visibility.Collapsed;
            }
            else if ((bool)values[1])
            {
                // A true flag hides the error regardless of the message.
                return Visibility.Collapsed;
            }
            // Otherwise visibility depends only on the message, through the single-value
            // converter.
            return (Visibility)_streamErrorToVisibilityConverter.Convert(values[0], targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
