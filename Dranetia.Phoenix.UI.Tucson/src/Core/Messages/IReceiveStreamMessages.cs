/*
 * Callbacks for stream status: video out, warnings and their clearing, degradation, errors,
 * rebuffering, buffering percent, cell aspect ratio and changed line counters.
 */
using Dranetia.Phoenix.DataTypes.Streaming;
using Functional.Option;
using NodaTime;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public interface IReceiveStreamMessages
    {
        void OnOut();
        void OnWarning(StreamError warning);
        void OnWarningCleared();
        void OnDegraded(VideoDegradedMessage message);
        /// <summary>
        /// Only OnError returns a Task, so its handling can be awaited.
        /// </summary>
        System.Threading.Tasks.Task OnError(BasicStreamErrorMessage message);
        void OnRebufferingStarted(Instant time);
        void OnBufferingPercentChange(int percentBuffered);
        void OnVideoCellChange(double aspectRatio);
        bool IsValidMessageRecipient(int videoId);
        void OnLineCountersChanged(System.Collections.Generic.IList<string> changedCounterIds);
    }
}
