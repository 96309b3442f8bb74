/*
 * Decorates a stream message receiver so callers can await the next out. ListenForNextOut returns
 * a task that completes true on the next OnOut, completes false if a newer listener replaces it or
 * if an error was already seen, and is cancelled by an error or a Terminated degrade. Every
 * message is still forwarded to the wrapped receiver. An error flag, set by errors and cleared by
 * outs, makes a listener created after an error finish false at once.
 */
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using System.Collections.Generic;
using System.Threading.Tasks;
using Log = Dranetia.Phoenix.Common.Logging.Log;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public class NextOutReceiveStreamMessagesDecorator : IReceiveStreamMessages
    {
        private readonly IReceiveStreamMessages _wrappedMessageReceiver;
        /// <summary>
        /// Holds only the latest listener's source and is swapped under _lock in ListenForNextOut.
        /// It is not cleared after completion, so a second out or error finds it already finished
        /// and the Try call does nothing.
        /// </summary>
        private TaskCompletionSource<bool> _streamOutCompletionSource;
        /// <summary>
        /// Set by any error or Terminated degrade, and cleared by the next out.
        /// </summary>
        private bool _isInErrorState;

        private readonly object _lock = new object();

        public NextOutReceiveStreamMessagesDecorator(IReceiveStreamMessages wrappedMessageReceiver)
        {
            _wrappedMessageReceiver = wrappedMessageReceiver;
        }

        public void OnDegraded(VideoDegradedMessage message)
        {
            // Only a Terminated quality counts as a stream error. Every quality, Terminated
            // included, is still forwarded.
            if (message.CurrentVideoQuality == VideoDegradedMessage.VideoQuality.Terminated)
            {
                OnStreamError();
            }

            _wrappedMessageReceiver.OnDegraded(message);
        }

        public Task OnError(BasicStreamErrorMessage message)
        {
            // Every error sets the error state and cancels the wait, but HTTP errors skip the
            // debug log line.
            var logIt = message is HttpErrorMessage == false;
            OnStreamError(logIt);
            return _wrappedMessageReceiver.OnError(message);
        }

        public void OnRebufferingStarted(NodaTime.Instant time)
        {
            _wrappedMessageReceiver.OnRebufferingStarted(time);
        }

        public void OnBufferingPercentChange(int percentBuffered)
        {
            _wrappedMessageReceiver.OnBufferingPercentChange(percentBuffered);
        }

        public bool IsValidMessageRecipient(int videoId)
        {
            return _wrappedMessageReceiver.IsValidMessageRecipient(videoId);
        }

        public void OnOut()
        {
            // Clearing the flag first lets listeners created after this out wait normally instead
            // of finishing false.
            _isInErrorState = false;

            _wrappedMessageReceiver.OnOut();
            // The listener completes only after the wrapped receiver has handled the out.
            _streamOutCompletionSource?.TrySetResult(true);
        }

        public void OnWarning(StreamError w)
        {
            _wrappedMessageReceiver.OnWarning(w);
        }

        public void OnWarningCleared()
        {
            _wrappedMessageReceiver.OnWarningCleared();
        }

        public void OnVideoCellChange(double aspectRatio)
        {
            _wrappedMessageReceiver.OnVideoCellChange(aspectRatio);
        }

        public Task ListenForNextOut()
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            TaskCompletionSource<bool> oldSource = null;

            lock (_lock)
            {
                oldSource = _streamOutCompletionSource;
                _streamOutCompletionSource = taskCompletionSource;
            }

            // The replaced listener finishes false outside the lock, so any continuations it runs
            // synchronously do not run while the lock is held.
            oldSource?.TrySetResult(false);

            // If an error was seen since the last out, the new listener finishes false at once
            // instead of waiting.
            if (_isInErrorState)
            {
                taskCompletionSource.TrySetResult(false);
            }

            return taskCompletionSource.Task;
        }

        private void OnStreamError(bool logIt = true)
        {
            _isInErrorState = true;

            if (logIt)
            {
                Log.Debug("Cancelling any stream out wait since an error was received.");
            }

            // Cancelling makes an awaiting caller get a TaskCanceledException. A source that has
            // already finished ignores this.
            _streamOutCompletionSource?.TrySetCanceled();
        }

        public void OnLineCountersChanged(IList<string> changedCounterIds) => _wrappedMessageReceiver.OnLineCountersChanged(changedCounterIds);
    }
}
