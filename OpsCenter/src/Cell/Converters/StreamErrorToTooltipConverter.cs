using System;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// Builds the tooltip for a stream error. It shows the raw status code for RTSP and HTTP errors
    /// and the generic no-detail text otherwise.
    /// </summary>
    public class StreamErrorToTooltipConverter : IValueConverter
    {
        private static readonly string NO_DETAIL_MESSAGE = PhoenixStrings.StreamErrorNoMoreDetailTooltip;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var streamErrorMessage = value as IStreamErrorMessage;

            if (streamErrorMessage == null)
            {
                return Binding.DoNothing;
            }

            if (!streamErrorMessage.HasDetailedInformation())
            {
                return NO_DETAIL_MESSAGE;
            }

            // has all of the infrastructure in place so that on display, you can select more detailed errors for each stream type if there are nest trees.
            switch (streamErrorMessage.StreamError)
            {
                case StreamError.RtspError:
                    return this.GetRtspDetailMessage(streamErrorMessage as RtspErrorMessage);
                case StreamError.HttpError:
                    return this.GetHttpDetailMessage(streamErrorMessage as HttpErrorMessage);
                default:
                    return NO_DETAIL_MESSAGE;
            }
        }

        private string GetRtspDetailMessage(RtspErrorMessage rtspErrorMessage)
        {
            var statusCode = rtspErrorMessage.StatusCode;

            // The empty branch cannot occur after HasDetailedInformation, but it keeps the Option
            // handling total.
            return statusCode.Match(
                () => NO_DETAIL_MESSAGE,
                // have status code, but don't know what status is. just use raw code
                (code) => string.Format(PhoenixStrings.RtspKnownErrorMessage, code)
            );
        }

        private string GetHttpDetailMessage(HttpErrorMessage httpErrorMessage)
        {
            var statusCode = httpErrorMessage.StatusCode;

            return statusCode.Match(
                () => NO_DETAIL_MESSAGE,
                // have status code, but don't know what status is. just use raw 
                (code) => string.Format(PhoenixStrings.HttpKnownErrorMessage, code)
            );
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
