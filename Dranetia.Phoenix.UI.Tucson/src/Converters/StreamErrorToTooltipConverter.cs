/*
 * Builds the tooltip for a stream error: RTSP and HTTP failures that carry detailed information
 * show their status code formatted into a known-error text, and every other case shows one fixed
 * "no more detail" text.
 */
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Tucson.Converters
{
    public class StreamErrorToTooltipConverter : IValueConverter
    {
        /// <summary>
        /// Read once when the type is initialized and reused for every no-detail result.
        /// </summary>
        private static readonly string NO_DETAIL_MESSAGE = PhoenixStrings.StreamErrorNoMoreDetailTooltip;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var errorMessage = value as IStreamErrorMessage;

            if (errorMessage == null)
            {
                return Binding.DoNothing;
            }

            // Messages that report no detailed information get the fixed text before their error
            // kind is examined.
            if (!errorMessage.HasDetailedInformation())
            {
                return NO_DETAIL_MESSAGE;
            }

            switch (errorMessage.StreamError)
            {
                case StreamError.RtspStreamFailure:
                {
                    return GetRtspDetailMessage(errorMessage as RtspErrorMessage);
                }

                case StreamError.HttpServerFailure:
                {
                    return GetHttpDetailMessage(errorMessage as HttpErrorMessage);
                }

                default:
                    return NO_DETAIL_MESSAGE;
            }
        }

        private string GetRtspDetailMessage(RtspErrorMessage rtspErrorMessage)
        {
            // An absent status code gives the no-detail text; a code such as 454 is formatted into
            // the RTSP known-error text.
            return rtspErrorMessage.StatusCode.Match(() => NO_DETAIL_MESSAGE,
                                                     code =>
                                                         string.Format(PhoenixStrings.RtspKnownErrorMessage, code));
        }

        private string GetHttpDetailMessage(HttpErrorMessage httpErrorMessage)
        {
            // Same rule as the RTSP case, using the HTTP known-error format.
            return httpErrorMessage.StatusCode.Match(() => NO_DETAIL_MESSAGE,
                                                     code =>
                                                         string.Format(PhoenixStrings.HttpKnownErrorMessage, code));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only source-to-target conversion is supported.
            throw new NotImplementedException();
        }
    }
}
