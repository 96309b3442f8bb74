/*
 * A stream error message built either from a DataTypes stream error or from an elnoVex stream
 * error code, with debug text attached. Recoverability depends only on the stream error:
 * connection lost and the generic streaming error are recoverable, and every other error is not.
 * DebugInfo is not added to ToString.
 */
using System.Collections.Generic;
using Streaming = Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public class StreamErrorMessage : BasicStreamErrorMessage
    {
        /// <summary>
        /// IsRecoverable checks this set on every read.
        /// </summary>
        private static readonly HashSet<Streaming.StreamError> RECOVERABLE_ERRORS =
            new HashSet<Streaming.StreamError> { Streaming.StreamError.StreamingConnectionLost, Streaming.StreamError.StreamingError };

        public StreamErrorMessage(VideoInfo info, Streaming.StreamError streamError, string debugInfo) :
            base(info, streamError)
        {
            DebugInfo = debugInfo;
        }

        internal StreamErrorMessage(VideoInfo info, elnoVex.utils.STREAM_ERROR_CODE errorCode, string debugInfo) :
            this(info, ConvertToStreamError(errorCode), debugInfo)
        {
        }

        public string DebugInfo { get; }

        public override bool IsRecoverable => RECOVERABLE_ERRORS.Contains(StreamError);

        private static Streaming.StreamError ConvertToStreamError(elnoVex.utils.STREAM_ERROR_CODE errorCode)
        {
            // Five codes map one to one, and any other code becomes the generic StreamingError,
            // which is recoverable. For example, EONIF_LOSS_OF_CONNECTIVITY becomes
            // StreamingConnectionLost, which is recoverable, while EONIF_STREAM_UNAVAILABLE
            // becomes StreamingUnavailable, which is not.
            switch (errorCode)
            {
                case elnoVex.utils.STREAM_ERROR_CODE.EONIF_INVALID_PAYLOAD:
                    return Streaming.StreamError.StreamingAudioDecodeError;
                case elnoVex.utils.STREAM_ERROR_CODE.EONIF_LOSS_OF_CONNECTIVITY:
                    return Streaming.StreamError.StreamingConnectionLost;
                case elnoVex.utils.STREAM_ERROR_CODE.EONIF_STREAM_OUT_OF_RANGE:
                    return Streaming.StreamError.StreamingPlayRangeOutOfBounds;
                case elnoVex.utils.STREAM_ERROR_CODE.EONIF_STREAM_UNAVAILABLE:
                    return Streaming.StreamError.StreamingUnavailable;
                case elnoVex.utils.STREAM_ERROR_CODE.EONIF_VIDEO_INIT_MSG_FAILURE:
                    return Streaming.StreamError.StreamingVideoDecodeError;
                default:
                    return Streaming.StreamError.StreamingError;
            }
        }
    }
}
