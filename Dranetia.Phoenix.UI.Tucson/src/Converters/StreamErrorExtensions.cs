/*
 * Lets a WPF binding show error details only when a stream error has a status code: the extension
 * method tests the message, and the one-way converter maps the result to Visible or Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;

namespace Dranetia.Phoenix.UI.Tucson.Converters
{
    public static class StreamErrorExtensions
    {
        public static bool HasDetailedInformation(this IStreamErrorMessage errorMessage)
        {
            // True only for an RTSP or HTTP error message whose StatusCode is set; any other
            // message type, or a null StatusCode, gives false.
            return errorMessage is RtspErrorMessage rtspMessage && rtspMessage.StatusCode.HasValue ||
                   errorMessage is HttpErrorMessage httpMessage && httpMessage.StatusCode.HasValue;
        }
    }

    public class StreamErrorToDetailVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IStreamErrorMessage errorMessage)
            {
                return errorMessage.HasDetailedInformation() ? Visibility.Visible : Visibility.Collapsed;
            }

            // For null or non-error values, Binding.DoNothing leaves the target's current
            // Visibility as it is instead of collapsing it.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
