/*
 * An error message that adds debug info, request text, request time and response text to the basic
 * error. Each of these is appended to ToString, with the string values quoted.
 */
using Streaming = Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public class DetailedStreamErrorMessage : BasicStreamErrorMessage
    {
        private const string SUB_TO_STRING_FORMAT = " {0}=\"{1}\"";
        private const string TIMESTAMP_FORMAT = "MM/dd/yyyy HH:mm:ss.fff";

        public DetailedStreamErrorMessage(
            VideoInfo info,
            Streaming.StreamError streamError,
            string debugInfo,
            string request,
            long requestTimestampInMillisecs,
            string response) :
            base(info, streamError)
        {
            DebugInfo = debugInfo;
            Request = request;
            // A value of 0 or less leaves RequestTimestamp at the default Instant, which is the
            // Unix epoch. For example, 1500 becomes 1.5 seconds after the epoch.
            if (requestTimestampInMillisecs > 0L) { RequestTimestamp = NodaTime.Instant.FromUnixTimeMilliseconds(requestTimestampInMillisecs); }
            Response = response;
        }

        public string DebugInfo { get; }

        public string Request { get; }

        public NodaTime.Instant RequestTimestamp { get; }

        public string Response { get; }

        public override string ToString()
        {
            string debugInfo = string.Format(SUB_TO_STRING_FORMAT, nameof(DebugInfo), DebugInfo);
            string request = string.Format(SUB_TO_STRING_FORMAT, nameof(Request), Request);
            // Printed in UTC using the fixed month-first pattern, so an unset timestamp prints as
            // the epoch. In a custom format, / and : take the current culture's date and time
            // separators.
            string requestTimestamp = string.Format(" {0}={1}", nameof(RequestTimestamp), RequestTimestamp.ToDateTimeUtc().ToString(TIMESTAMP_FORMAT));
            string response = string.Format(SUB_TO_STRING_FORMAT, nameof(Response), Response);
            return base.ToString() + debugInfo + request + requestTimestamp + response;
        }
    }
}
