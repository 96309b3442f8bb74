/*
 * Adds an HTTP status code and error text to the video info and error type that the base stream
 * error message already carries.
 */
using Dranetia.Phoenix.DataTypes.Video;
using System.Net;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public class JpegStreamErrorMessage : VideoStreamErrorMessage
    {
        public JpegStreamErrorMessage(VideoInfo videoInfo, StreamErrorType streamError,
            HttpStatusCode statusCode, string errorMessage) : base(videoInfo, streamError)
        {
            StatusCode = statusCode;
            ErrorMessage = errorMessage;
        }

        public HttpStatusCode StatusCode { get; }

        public string ErrorMessage { get; }
    }
}
