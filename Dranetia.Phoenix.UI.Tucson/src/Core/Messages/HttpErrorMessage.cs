/*
 * An HTTP error message whose stream error is always StreamingHttpError, with a reason and an
 * optional status code added. It can be built from full details, from an elnoVex HttpError, or
 * from just a reason, a status and debug info, in which case the request and response are empty
 * and there is no timestamp.
 */
using Streaming = Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public class HttpErrorMessage : DetailedStreamErrorMessage
    {
        public HttpErrorMessage(
            VideoInfo info,
            Reasons reason,
            Functional.Option.Option<int> statusCode,
            string debugInfo,
            string request,
            long requestTimestampInMillisecs,
            string response) :
            base(info, Streaming.StreamError.StreamingHttpError, debugInfo, request, requestTimestampInMillisecs, response)
        {
            Reason = reason;
            StatusCode = statusCode;
        }

        /// <summary>
        /// The reason is derived from the status code, and the request timestamp option is passed
        /// on through its ValueOrDefault.
        /// </summary>
        internal HttpErrorMessage(VideoInfo info, elnoVex.Errors.HttpError error) :
            this(
                info,
                ConvertToReason(error),
                error.StatusCode,
                error.DebugInfo,
                error.Request,
                error.RequestTimestampInMillisecs.ValueOrDefault,
                error.Response)
        {
        }

        public HttpErrorMessage(VideoInfo info, Reasons reason, Functional.Option.Option<int> statusCode, string debugInfo) :
            this(info, reason, statusCode, debugInfo, string.Empty, 0, string.Empty)
        {
        }

        public Reasons Reason { get; }
        public Functional.Option.Option<int> StatusCode { get; }

        private static Reasons ConvertToReason(elnoVex.Errors.HttpError error)
        {
            Functional.Option.Option<int> statusCode = error.StatusCode;
            // Any status code at all yields KnownErrorResponse, and no status code yields Unknown,
            // so a 404 and a 500 get the same reason.
            return statusCode.Match(
                () => Reasons.Unknown,
                (int code) => Reasons.KnownErrorResponse);
        }

        public override string ToString()
        {
            // The output ends like " Reason=KnownErrorResponse StatusCode=404", or with
            // StatusCode=Unset when there is no code.
            string sc = StatusCode.HasValue ? StatusCode.Value.ToString() : "Unset";
            return base.ToString() + string.Format(" {0}={1} {2}={3}", nameof(Reason), Reason, nameof(StatusCode), sc);
        }

        public enum Reasons
        {
            Unknown,
            KnownErrorResponse
        }
    }
}
