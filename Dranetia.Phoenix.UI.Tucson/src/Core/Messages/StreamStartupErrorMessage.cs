/*
 * An error raised when a stream fails to start. The no-video status becomes
 * SessionWizardNoVideoAvailable, which is not recoverable, and every other status becomes the
 * generic StreamingError, which is recoverable.
 */
using Streaming = Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public class StreamStartupErrorMessage : BasicStreamErrorMessage
    {
        public StreamStartupErrorMessage(VideoInfo info, elnoVex.utils.Status status) :
            base(info, ConvertToStreamError(status))
        {
        }

        private static Streaming.StreamError ConvertToStreamError(elnoVex.utils.Status status)
        {
            if (status == elnoVex.utils.Status.TUCSON_STATUS_PLAY_NOVIDEO) { return Streaming.StreamError.SessionWizardNoVideoAvailable; }
            return Streaming.StreamError.StreamingError;
        }

        public override bool IsRecoverable => StreamError != Streaming.StreamError.SessionWizardNoVideoAvailable;
    }
}
