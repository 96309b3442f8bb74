using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Tucson.Exceptions;

namespace Dranetia.Phoenix.UI.Core.Converters
{
    /// <summary>
    /// The line a user is shown for a decoder exception: its message (or its inner exception's when it has none), led by
    /// the decoder's id when the message doesn't name it; null for anything else.
    /// </summary>
    public class DecoderExceptionToFriendlyMessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DecoderException exception))
            {
                return null;
            }

            var message = exception is DecoderOutOfDiskSpaceException ? PhoenixStrings.LowDiskSpace
                : string.IsNullOrWhiteSpace(exception.Message) ? exception.InnerException?.Message : exception.Message;
            return string.IsNullOrEmpty(exception.DecoderId) || (message ?? string.Empty).Contains(exception.DecoderId)
                ? message
                : exception.DecoderId + ": " + message;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
