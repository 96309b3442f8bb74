/*
 * Converts a stream error message into user-facing text for a binding. The StreamError kind picks
 * a localized string from PhoenixStrings. RTSP failures are refined further: a known
 * RtspErrorMessage reason picks its own text, and otherwise the optional status code chooses
 * between an unknown-error text and a code-based text. Any kind without its own case gets the
 * generic source connection error.
 */
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using System;
using System.Globalization;
using System.Windows.Data;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Tucson.Converters
{
    public class StreamErrorToTextConverter : IValueConverter
    {


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not stream error messages yield Binding.DoNothing, which leaves the
            // bound target's current value unchanged.
            var errorMessage = value as IStreamErrorMessage;

            if (errorMessage == null)
            {
                return Binding.DoNothing;
            }

            switch (errorMessage.StreamError)
            {
                case StreamError.None:
                    {
                        // No error produces empty text rather than a message.
                        return string.Empty;
                    }

                case StreamError.RtspStreamFailure:
                    {
                        // RTSP failures carry extra detail, so the text is chosen from the
                        // RtspErrorMessage rather than from the error kind alone.
                        return GetRtspFailureText(errorMessage as RtspErrorMessage);
                    }

                case StreamError.HttpServerFailure:
                    {
                        return PhoenixStrings.StreamingServerError;
                    }

                case StreamError.PlayerError:
                    {
                        return PhoenixStrings.GeneralPlayerFailureErrorMessage;
                    }

                case StreamError.NetworkDown:
                    {
                        return PhoenixStrings.NetworkDownErrorMessage;
                    }

	            case StreamError.SourceOffline:
		            {
			            return PhoenixStrings.SourceOfflineErrorMessage;
		            }

	            // Missing requested media, missing recorded video and a source that is not
	            // recording all share one "no recorded video" text.
	            case StreamError.RequestedMediaMissing:
                case StreamError.RecordingVideoMissing:
                case StreamError.SourceNotRecording:
                    {
                        return PhoenixStrings.NoRecordedVideoError;
                    }

                case StreamError.SourceDegraded:
                    {
                        return PhoenixStrings.SourceDegradedError;
                    }

                case StreamError.InsufficientPermissions:
                    {
                        // IsLive is optional; when it has no value, ValueOr(true) treats the
                        // stream as live and picks the live-media permission text.
                        return errorMessage.IsLive.ValueOr(true)
                                   ? PhoenixStrings.NoPermissionToAccessLiveMediaError
                                   : PhoenixStrings.NoPermissionToAccessRecordedMediaError;
                    }

                case StreamError.SourceDisabled:
                    {
                        return PhoenixStrings.DisabledSourceError;
                    }

                case StreamError.LowNetworkThroughput:
                    {
                        return PhoenixStrings.LowNetworkThroughputError;
                    }

                case StreamError.JpegLimitedReached:
                    {
                        return PhoenixStrings.JPEGStreamLimitReachedError;
                    }

                case StreamError.MulticastConnectionError:
                    {
                        return PhoenixStrings.MulticastConnectionErrorMessage;
                    }

                case StreamError.BadStreamData:
                    {
                        return PhoenixStrings.BadStreamDataErrorMessage;
                    }

                case StreamError.BadOpteraStreamData:
                    {
                        return PhoenixStrings.BadOpteraStreamDataWarningMessage;
                    }

                case StreamError.BadStreamVersion:
                    {
                        return PhoenixStrings.BadStreamVersionErrorMessage;
                    }

                case StreamError.HardwareResourcesExhausted:
                    {
                        return PhoenixStrings.HardwareResourcesExhaustedErrorMessage;
                    }

                case StreamError.IncapableHardware:
                    {
                        return PhoenixStrings.IncapableHardwareErrorMessage;
                    }

	            case StreamError.StreamErrorInsufficientMemory:
		            {
			            return PhoenixStrings.StreamErrorInsufficientMemory;
		            }
	            case StreamError.StreamErrorInitializationFailure:
		            {
			            return PhoenixStrings.StreamErrorInitializationFailure;
		            }
	            case StreamError.StreamErrorNoEndPoint:
		            {
			            return PhoenixStrings.StreamErrorNoEndPoint;
		            }
                // Any StreamError without its own case, including values added to the enum later,
                // falls back to the generic connection error.
                default:
                    {
                        return PhoenixStrings.SourceConnectionError;
                    }
            }
        }

        /// <summary>
        /// A listed Reason maps straight to its text; any other reason defers to the optional
        /// StatusCode.
        /// </summary>
        private string GetRtspFailureText(RtspErrorMessage message)
        {
            var reason = message.Reason;
            switch (reason)
            {
                case RtspErrorMessage.Reasons.ConnectFailure:
                    return PhoenixStrings.RtspConnectionFailureMessage;
                case RtspErrorMessage.Reasons.NoUdpTrafficReceived:
                    return PhoenixStrings.RtspNoUdpReceivedMessage;
                case RtspErrorMessage.Reasons.ReceiveFailure:
                    return PhoenixStrings.RtspReceiveFailure;

                default:
                    // Match calls the first function when StatusCode has no value and the second
                    // with the code otherwise: no code gives the unknown-error text, 502 gives the
                    // broken-connection text and, for example, 404 gives the streaming server
                    // error.
                    return message.StatusCode.Match(() => PhoenixStrings.RtspUnknownErrorMessage,
                                                    code => GetRtspFailureBasedOnCodeText(code));
            }
        }

        private string GetRtspFailureBasedOnCodeText(int code)
        {
            // 502 is Bad Gateway in both RTSP and HTTP, so it is reported as a broken connection
            // from the server to the recorder or camera.
            if (code == 502)
            {
                return PhoenixStrings.RtspServerConnectionToRecorderOrCameraIsBroken;
            }

            return PhoenixStrings.StreamingServerError;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only source-to-target conversion is supported; a two-way binding throws here.
            throw new NotImplementedException();
        }
    }
}
