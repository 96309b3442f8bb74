using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;

// ReSharper disable once CheckNamespace
namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Class for providing accurate timestamps into a central place
    /// where they can be consumed for application use.
    /// </summary>
    public class TimestampProvider : ITimestampProvider
    {
        /// <summary>
        /// All subscriptions share one background thread, so callbacks run serially and never block
        /// process exit.
        /// </summary>
        private readonly EventLoopScheduler _scheduler = 
            new EventLoopScheduler(ts => ThreadFactory("Timestamps", ts));

        private readonly Subject<StreamTime> _timestampSubject = new Subject<StreamTime>();

        /// <summary>
        /// Push a timestamp to all subscribers
        /// </summary>
        /// <param name="timestamp"></param>
        public void Push(StreamTime timestamp)
        {
            // Pushes are synchronous on the caller's thread; subscribers receive them later on the
            // scheduler thread.
            _timestampSubject.OnNext(timestamp);
        }

        /// <summary>
        /// Subscribe to the stream of timestamps from vxoe
        /// </summary>
        /// <param name="reportAction">The report action.</param>
        public IDisposable Subscribe(long streamId, Action<StreamTime> reportAction)
        {
            if (reportAction == null)
            {
                throw new ArgumentNullException(nameof(reportAction));
            }

            // Each subscriber sees only the timestamps whose ID matches its stream.
            return _timestampSubject
                .Where(report => report.ID == streamId)
                .SubscribeOn(_scheduler)
                .ObserveOn(_scheduler)
                .Subscribe(reportAction);
        }

        public IDisposable Subscribe(long streamId, TimeSpan sampleInterval, Action<StreamTime> reportAction)
        {
            if (reportAction == null)
            {
                throw new ArgumentNullException(nameof(reportAction));
            }

            return _timestampSubject
                .Where(report => report.ID == streamId)
                .Sample(sampleInterval, _scheduler)
                .ObserveOn(_scheduler)
                .Subscribe(reportAction);
        }

        public void Dispose()
        {
            // Disposing the scheduler stops delivery to every subscriber; the subject itself is
            // not completed.
            _scheduler.Dispose();
        }

        private static Thread ThreadFactory(string name, ThreadStart threadStart)
        {
            return new Thread(threadStart)
            {
                IsBackground = true,
                Name = name
            };
        }
    }
}
