using System;
using System.Collections.Concurrent;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using Dranetia.Phoenix.Common.Threading;
using Xunit;

namespace Dranetia.Phoenix.Common.Tests
{
    public class SchedulerFactoryTests
    {
        [Fact]
        public void EventLoopSchedulerRunsWorkInOrderOnOneBackgroundThread()
        {
            IScheduler scheduler = new SchedulerFactory().GetEventLoopScheduler();
            var threads = new ConcurrentBag<int>();
            var order = new ConcurrentQueue<int>();

            int last = Observable.Range(1, 20).ObserveOn(scheduler)
                .Do(i => { threads.Add(Thread.CurrentThread.ManagedThreadId); order.Enqueue(i); })
                .Timeout(TimeSpan.FromSeconds(5)).Wait();

            Assert.Equal(20, last);
            Assert.Equal(System.Linq.Enumerable.Range(1, 20), order);
            Assert.Single(new System.Collections.Generic.HashSet<int>(threads));
            Assert.DoesNotContain(Thread.CurrentThread.ManagedThreadId, threads);
            ((IDisposable)scheduler).Dispose();
        }
    }
}
