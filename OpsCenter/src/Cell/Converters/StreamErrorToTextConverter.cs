/*
 * Turns a bound stream error message into localized display text for a video cell. Convert
 * switches on the message's StreamError and returns one resource string per case; Blocked errors
 * are passed to GetRtspFailureText, which picks text by RTSP reason and, for any other reason,
 * falls back to the optional status code handled by GetRtspFailureBasedOnCodeText. The class has
 * no fields, so each call depends only on its input message. Only the view-to-text direction is
 * supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// Converts a StreamError to text.
    /// </summary>
    public class StreamErrorToTextConverter : IValueConverter
    {
        /// <summary>
        /// Converts a Stream Error into a consumable string.
        /// </summary>
        /// <param name="value">Typeof StreamError.</param>
        /// <param name="targetType">Not Used.</param>
        /// <param name="parameter">Not Used.</param>
        /// <param name="culture">Not Used.</param>
        /// <returns>String value for display.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only values implementing IStreamErrorMessage are converted; anything else, null
            // included, returns Binding.DoNothing, which leaves the target's current text in place
            // instead of clearing it.
            var message = value as IStreamErrorMessage;
            if (message == null)
            {
                return Binding.DoNothing;
            }

            switch (message.StreamError)
            {
                // No error maps to an empty string, so the error text area shows nothing rather
                // than a message.
                case StreamError.None:
                    return string.Empty;
                case StreamError.Blocked:
                    // Blocked errors get RTSP-specific text, so the message is cast to
                    // RtspErrorMessage to reach its Reason and StatusCode.
                    return GetRtspFailureText(message as RtspErrorMessage);
                case StreamError.OutofMemory:
                    return PhoenixStrings.StreamingServerError;
                case StreamError.JPEGStreamOverLimit:
                    return PhoenixStrings.GeneralPlayerFailureErrorMessage;
                case StreamError.SourceUnreachable:
                    return PhoenixStrings.NetworkDownErrorMessage;
                case StreamError.NotSupported:
                    return PhoenixStrings.SourceOfflineErrorMessage;
                case StreamError.DeviceError:
                case StreamError.NoVideoAvailable:
                case StreamError.SourceControllerFailure:
                    return PhoenixStrings.NoRecordedVideoError;
                case StreamError.LowThroughput:
                    return PhoenixStrings.SourceDegradedError;
                case StreamError.NoPermission:
                    // IsLive is optional; a missing value counts as live, so only an explicit
                    // false selects the recorded-media text. Example: IsLive unset gives
                    // NoPermissionToAccessLiveMediaError.
                    if (!message.IsLive.ValueOr(defaultValue: true))
                    {
                        return PhoenixStrings.NoPermissionToAccessRecordedMediaError;
                    }
                    else
                    {
                        return PhoenixStrings.NoPermissionToAccessLiveMediaError;
                    }

                case StreamError.DisabledSource:
                    return PhoenixStrings.DisabledSourceError;
                case StreamError.UnauthorizedHttpStatus:
                    return PhoenixStrings.LowNetworkThroughputError;
                case StreamError.HttpServerErrorStatus:
                    return PhoenixStrings.JPEGStreamLimitReachedError;
                case StreamError.MulticastOtherError:
                    return PhoenixStrings.MulticastConnectionErrorMessage;
                case StreamError.IncorruptData:
                    return PhoenixStrings.BadStreamDataErrorMessage;
                case StreamError.NotProtocolMessage:
                    return PhoenixStrings.BadStreamVersionErrorMessage;
                case StreamError.RTPError:
                    return PhoenixStrings.HardwareResourcesExhaustedErrorMessage;
                case StreamError.Unlicensed:
                    return PhoenixStrings.IncapableHardwareErrorMessage;
                case StreamError.InsufficientMemory:
                    return PhoenixStrings.StreamErrorInsufficientMemory;
                case StreamError.InitializationFailure:
                    return PhoenixStrings.StreamErrorInitializationFailure;
                case StreamError.NoEndpoint:
                    return PhoenixStrings.StreamErrorNoEndPoint;
            }

            // Any StreamError value not listed in the switch falls through to this generic
            // connection error text.
            return PhoenixStrings.SourceConnectionError;
        }

        /// <summary>
        /// Gets a RTSP Failure Text.
        /// </summary>
        /// <param name="message">Supplied RTSP Error Message.</param>
        /// <returns>Generates a string containing the error text.</returns>
        private string GetRtspFailureText(RtspErrorMessage message)
        {
            var reason = message.Reason;
            // The named reasons each have fixed text; only the default branch looks at the status
            // code.
            switch (reason)
            {
                case RtspErrorMessage.Reasons.FailedConnection:
                    return PhoenixStrings.RtspConnectionFailureMessage;
                case RtspErrorMessage.Reasons.UdpFailure:
                    return PhoenixStrings.RtspNoUdpReceivedMessage;
                case RtspErrorMessage.Reasons.TimeoutFailure:
                    return PhoenixStrings.RtspReceiveFailure;
                default:
                    // StatusCode is optional: with no code the unknown-error text is returned,
                    // otherwise the code picks the text.
                    return message.StatusCode.Match(() => PhoenixStrings.RtspUnknownErrorMessage,
                                                    code => GetRtspFailureBasedOnCodeText(code));
            }
        }

        /// <summary>
        /// Gets the RTSP Error based on Code.
        /// </summary>
        /// <param name="code">Error Code.</param>
        /// <returns>Generates a string containing the error text.</returns>
        private string GetRtspFailureBasedOnCodeText(int code)
        {
            // Only 502 gets its own text. Example: code 502 returns the broken-connection text,
            // while 404 or 500 falls through to the streaming server error.
            if (code == 502)
            {
                return PhoenixStrings.RtspServerConnectionToRecorderOrCameraIsBroken;
            }

            return PhoenixStrings.StreamingServerError;
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="value">Unsupported.</param>
        /// <param name="targetType">Unsupported.</param>
        /// <param name="parameter">Unsupported.</param>
        /// <param name="culture">Unsupported.</param>
        /// <returns>Exception.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text cannot be mapped back to an error, so bindings using this converter must be
            // one-way.
            throw new NotImplementedException();
        }
    }
}
