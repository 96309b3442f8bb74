/*
 * Wraps another stream message receiver for JPEG frame pulling. HTTP errors go to the pull
 * controller instead of the wrapped receiver. Every out is published on the Outs observable before
 * it is forwarded. Degraded, cell change and recipient checks pass straight through. Rebuffering,
 * buffering percent, warning and line counter notices are dropped here.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tucson.Core.JpegPull
{
    public class JpegPullMessageReceiver : IReceiveStreamMessages
    {
        private readonly IReceiveStreamMessages _baseMessageReceiver;
        private readonly IJpegPullController _jpegPullController;
        /// <summary>
        /// A plain Subject replays nothing, so a subscriber only sees outs raised after it
        /// subscribes.
        /// </summary>
        private readonly Subject<Unit> _outs;

        public JpegPullMessageReceiver(
            IReceiveStreamMessages baseMessageReceiver,
            IJpegPullController jpegPullController,
            bool clearSessionAfterFrame)
        {
            _baseMessageReceiver = baseMessageReceiver;
            _jpegPullController = jpegPullController;
            _outs = new Subject<Unit>();
        }

        public IObservable<Unit> Outs
        {
            get { return _outs; }
        }

        public bool IsValidMessageRecipient(int videoId)
        {
            return _baseMessageReceiver.IsValidMessageRecipient(videoId);
        }

        public void OnDegraded(VideoDegradedMessage message)
        {
            _baseMessageReceiver.OnDegraded(message);
        }

        public Task OnError(BasicStreamErrorMessage message)
        {
            // An HttpErrorMessage is handled by the controller alone, so the wrapped receiver
            // never sees it. Every other error, including other detailed errors, goes to the
            // wrapped receiver.
            if (message is HttpErrorMessage httpError)
            {
                return _jpegPullController.OnErrorDuringFramePull(httpError);
            }
               
            return _baseMessageReceiver.OnError(message);
        }

        public void OnRebufferingStarted(Instant time)
        {
        }

        public void OnBufferingPercentChange(int percentBuffered)
        {
        }

        public void OnOut()
        {
            // Subject.OnNext calls subscribers synchronously, so Outs observers react before the
            // wrapped receiver hears of the out.
            _outs.OnNext(Unit.Default);
            _baseMessageReceiver.OnOut();
        }

        public void OnWarning(StreamError e)
        {
        }

        public void OnWarningCleared()
        {
        }

        public void OnVideoCellChange(double aspectRatio)
        {
            _baseMessageReceiver.OnVideoCellChange(aspectRatio);
        }

        public void OnLineCountersChanged(IList<string> changedCounterIds)
        {
            
        }
    }
}
