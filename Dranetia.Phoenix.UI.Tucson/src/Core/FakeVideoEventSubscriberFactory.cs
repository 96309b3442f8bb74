using elnoVex;
using NodaTime;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Log;
using System.Diagnostics.CodeAnalysis;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Factory instance for creating and destroying subscribers to Decoder events. Allows for attaching behaviors to
    /// Video and Audio events in a decoder subscriber.
    /// </summary>
    public class FakeVideoEventSubscriberFactory : VideoEventSubscriberFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FakeVideoEventSubscriberFactory"/> class.
        /// </summary>
        /// <param name="schedulerFactory">The scheduler factory.</param>
        /// <param name="timestampProvider">The timestamp provider for managing time across comps.</param>
        public FakeVideoEventSubscriberFactory(ITimestampProvider timestampProvider, ISchedulerFactory schedulerFactory)
            : base(timestampProvider, schedulerFactory) { }

        /// <summary>
        /// Creates a subscriber to handle Decoder Events for a given decoder.
        /// </summary>
        /// <param name="decoder">The decoder to subscribe to.</param>
        [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
        public override IVideoEventSubscriber Create(DecoderBase decoder, AudioDecoder audioDecoder)
        {
            // Mirrors the base Create but builds a fake subscriber, so callers of either overload
            // get the fake.
            var logger = new DecoderLogger(decoder.IP);
            var subscriber = new FakeVideoEventSubscriber(decoder, logger, Clock, Scheduler, TimestampProvider);
            decoder.GetTombstoneInterface().RegisterEventListener(subscriber);
            // Here audio is attached before the subscriber is added to the list, the reverse of
            // the base order; Remove and Get only rely on the list entry.
            AddAudioHandler(subscriber, logger, audioDecoder);
            this.Subscribers.Add(subscriber);
            return subscriber;
        }
    }
}
