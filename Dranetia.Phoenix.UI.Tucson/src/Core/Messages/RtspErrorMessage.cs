/*
 * An RTSP error message whose stream error is always StreamingRtspError, with a reason and an
 * optional status code added. The internal constructor maps an elnoVex RtspError's error code to a
 * reason and copies the error's details, and ToString appends the reason and the status.
 */
using Streaming = Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public class RtspErrorMessage : DetailedStreamErrorMessage
    {
        public RtspErrorMessage(
            VideoInfo info,
            Reasons reason,
            Functional.Option.Option<int> statusCode,
            string debugInfo,
            string request,
            long requestTimestampInMillisecs,
            string response) :
            base(info, Streaming.StreamError.StreamingRtspError, debugInfo, request, requestTimestampInMillisecs, response)
        {
            Reason = reason;
            StatusCode = statusCode;
        }

        /// <summary>
        /// The request timestamp option is passed on through its ValueOrDefault, and a value of 0
        /// or less leaves RequestTimestamp unset.
        /// </summary>
        internal RtspErrorMessage(VideoInfo info, elnoVex.Errors.RtspError error) :
            this(
                info,
                ConvertToReasons(error),
                error.StatusCode,
                error.DebugInfo,
                error.Request,
                error.RequestTimestampInMillisecs.ValueOrDefault,
                error.Response)
        {
        }

        public Reasons Reason { get; }
        public Functional.Option.Option<int> StatusCode { get; }

        private static Reasons ConvertToReasons(elnoVex.Errors.RtspError error)
        {
            // Connect, UDP timeout and receive error codes map to their own reasons whatever the
            // status. Any other code falls back on the status code: present gives
            // KnownErrorResponse, absent gives Unknown. For example, an unmatched code with status
            // 404 yields KnownErrorResponse.
            switch (error.ErrorCode)
            {
                case elnoVex.utils.RTSP_ERROR_CODE.E_RTSP:
                    return Reasons.ConnectFailure;
                case elnoVex.utils.RTSP_ERROR_CODE.E_RTSP_UDP_TIME_OUT:
                    return Reasons.NoUdpTrafficReceived;
                case elnoVex.utils.RTSP_ERROR_CODE.E_RTSP_RECEIVE_ERROR:
                    return Reasons.ReceiveFailure;
                default:
                    Functional.Option.Option<int> statusCode = error.StatusCode;
                    return statusCode.Match(
                        () => Reasons.Unknown,
                        (int code) => Reasons.KnownErrorResponse);
            }
        }

        public override string ToString()
        {
            // Without a status code the output ends with StatusCode=Unset.
            string sc = StatusCode.HasValue ? StatusCode.Value.ToString() : "Unset";
            return base.ToString() + string.Format(" {0}={1} {2}={3}", nameof(Reason), Reason, nameof(StatusCode), sc);
        }

        /// <summary>
        /// Each alias shares its value with an original, so comparisons treat both names as equal,
        /// and Enum.ToString may print either name for that value.
        /// </summary>
        public enum Reasons
        {
            Unknown,
            ConnectFailure,
            NoUdpTrafficReceived,
            ReceiveFailure,
            KnownErrorResponse,

            // The names the client's cells use.
            FailedConnection = ConnectFailure,
            UdpFailure = NoUdpTrafficReceived,
            TimeoutFailure = ReceiveFailure,
            Rtsp404 = KnownErrorResponse
        }
    }
}
