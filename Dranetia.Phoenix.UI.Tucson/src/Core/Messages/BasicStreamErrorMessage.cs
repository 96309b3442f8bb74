/*
 * The base error message, carrying the VideoInfo and stream error it was raised for. Its stream id
 * is the info's video id, and it reports recoverable unless a subclass overrides IsRecoverable.
 */
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Extensions;
using Streaming = Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public class BasicStreamErrorMessage : StreamMessageBase, IStreamErrorMessage
    {
        /// <summary>
        /// info is dereferenced for its VideoId, so a null info throws NullReferenceException.
        /// </summary>
        public BasicStreamErrorMessage(VideoInfo info, Streaming.StreamError streamError) :
            base(info.VideoId)
        {
            Info = info;
            StreamError = streamError;
        }

        public VideoInfo Info { get; }

        public Streaming.StreamError StreamError { get; }

        public virtual bool IsRecoverable => true;

        /// <summary>
        /// Recomputed from the info's recovery play parameter on every read.
        /// </summary>
        public Functional.Option.Option<bool> IsLive => Info.RecoveryPlayParameter.IsLive();

        public override string ToString()
        {
            string error = string.Format(" {0}={1}", nameof(StreamError), StreamError);
            string recoverable = string.Format(" {0}={1}", nameof(IsRecoverable), IsRecoverable);
            // An unset option prints as Unset, giving for example "StreamId=3
            // StreamError=StreamingError IsRecoverable=True IsLive=Unset".
            string isLive = IsLive.HasValue ? IsLive.Value.ToString() : "Unset";
            return base.ToString() + error + recoverable + " IsLive=" + isLive;
        }
    }
}
