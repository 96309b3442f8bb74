using elnoVex;
using NodaTime;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Factory instance for creating and destroying subscribers to Decoder events. Allows for attaching behaviors to
    /// Video and Audio events in a decoder subscriber.
    /// </summary>
    public class VideoEventSubscriberFactory : IVideoEventSubscriberFactory, IDisposable
    {
        /// <summary>
        /// The decoder event subscribers created by this factory.
        /// </summary>
        protected List<IVideoEventSubscriber> Subscribers { get; } = new List<IVideoEventSubscriber>();

        /// <summary>
        /// Tests can replace the clock through a derived factory; this default reads real system
        /// time.
        /// </summary>
        protected IClock Clock { get; } = SystemClock.Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoEventSubscriberFactory"/> class.
        /// </summary>
        /// <param name="timestampProvider">The timestamp provider for managing time across comps.</param>
        /// <param name="schedulerFactory">Provides schedulers for producing tasks/threads.</param>
        public VideoEventSubscriberFactory(ITimestampProvider timestampProvider, ISchedulerFactory schedulerFactory)
        {
            TimestampProvider = timestampProvider;
            // One new-thread scheduler is shared by every subscriber and audio handler this
            // factory creates, so their scheduled work runs on a single named thread.
            Scheduler = schedulerFactory.GetNewThreadScheduler(nameof(VideoEventSubscriberFactory));
        }

        protected ITimestampProvider TimestampProvider { get; }

        /// <summary>
        /// Creates a subscriber to handle Decoder Events for a given decoder.
        /// </summary>
        /// <param name="decoder">The decoder to subscribe to.</param>
        public virtual IVideoEventSubscriber Create(DecoderBase decoder)
        {
            return Create(decoder, null);
        }

        /// <summary>
        /// Creates a subscriber to handle Decoder Events for a given decoder.
        /// </summary>
        /// <param name="decoder">The decoder to subscribe to.</param>
        /// <param name="audioDecoder">The (optional) audio portion of a video stream.</param>
        public virtual IVideoEventSubscriber Create(DecoderBase decoder, AudioDecoder audioDecoder)
        {
            // Each subscriber gets its own logger keyed by the decoder's IP.
            var logger = new DecoderLogger(decoder.IP);
            var subscriber = new VideoEventSubscriber(decoder, logger, Clock, Scheduler, TimestampProvider);
            // The subscriber is registered with the decoder before it is tracked, so a
            // registration failure leaves nothing in the list.
            decoder.GetTombstoneInterface().RegisterEventListener(subscriber);
            Subscribers.Add(subscriber);
            // Audio is attached after registration; when no audio decoder is given the subscriber
            // has no audio handler.
            AddAudioHandler(subscriber, logger, audioDecoder);
            return subscriber;
        }

        /// <summary>
        /// Removes an existing subscriber from a decoder. This resets the decoder's event pipeline and allows
        /// new behaviors to be added to a decoder with a new subscriber.
        /// </summary>
        /// <param name="decoder">The decoder to remove.</param>
        public void Remove(DecoderBase decoder)
        {
            // Throws if the decoder has no subscriber here, so Remove must only follow a
            // successful Create for the same decoder.
            var subscriber = Subscribers.First(sub => sub.Decoder == decoder);
            // The listener is unregistered before disposal so the decoder stops delivering events
            // to a subscriber that is being torn down.
            decoder.GetTombstoneInterface().UnregisterEventListener();
            Subscribers.Remove(subscriber);
            subscriber.Dispose();
        }

        /// <summary>
        /// Get the event subscriber for a given decoder.
        /// </summary>
        /// <param name="decoder">The decoder.</param>
        public IVideoEventSubscriber Get(DecoderBase decoder)
        {
            // Returns null when the decoder has no subscriber.
            return Subscribers.FirstOrDefault(sub => sub.Decoder == decoder);
        }

        protected IScheduler Scheduler { get; }

        #region Audio

        protected virtual void AddAudioHandler(IVideoEventSubscriber subscriber, ILogger logger, AudioDecoder audioDecoder)
        {
            if (audioDecoder == null)
            {
                return;
            }

            var audioHandler = new AudioEventHandler(audioDecoder, logger, Clock, Scheduler);
            subscriber.AudioEventHandler = audioHandler;
        }

        #endregion Audio

        /// <summary>
        /// Disposes the subscribers but leaves them in the list and registered with their decoders.
        /// </summary>
        public void Dispose()
        {
            Subscribers.ForEach(p => p.Dispose());
        }
    }
}
