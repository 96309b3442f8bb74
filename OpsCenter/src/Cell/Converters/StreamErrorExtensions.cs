/*
 * Reports whether a stream error message carries a status code, checking only the RTSP and HTTP
 * message types. A null message, any other type, or either type with an empty status code yields
 * false.
 */
using System.Windows;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public static class StreamErrorExtensions
    {
        public static bool HasDetailedInformation(this IStreamErrorMessage errorMessage)
        {
            // For other types the as-cast gives null; the is-check in the condition comes first,
            // so StatusCode is only read on a matching type.
            var rtspErrorMessage = (errorMessage as RtspErrorMessage);
            if (errorMessage is RtspErrorMessage && rtspErrorMessage.StatusCode.HasValue)
            {
                return true;
            }

            var httpErrorMessage = (errorMessage as HttpErrorMessage);
            if (errorMessage is HttpErrorMessage && httpErrorMessage.StatusCode.HasValue)
            {
                return true;
            }

            return false;
        }
    }
}
