using System;
using System.Reactive.Concurrency;
using System.Threading;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// The Rx schedulers of the running program: the UI dispatcher, the thread pool, new background threads and
    /// one shared event loop.
    /// </summary>
    public class SchedulerFactory : ISchedulerFactory
    {
        private static readonly Lazy<EventLoopScheduler> PersistentScheduler = new Lazy<EventLoopScheduler>(
            () => new EventLoopScheduler(start => new Thread(start) { IsBackground = true, Name = "PersistentScheduler" }));

        public IScheduler GetUIScheduler()
        {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            return dispatcher != null ? new DispatcherScheduler(dispatcher) : (IScheduler)CurrentThreadScheduler.Instance;
        }

        public IScheduler GetThreadPoolScheduler() => ThreadPoolScheduler.Instance;

        public IScheduler GetNewThreadScheduler() => new NewThreadScheduler(start => new Thread(start) { IsBackground = true });

        public IScheduler GetNewThreadScheduler(string name) => new NewThreadScheduler(start => new Thread(start) { IsBackground = true, Name = name });

        /// <summary>A new scheduler that runs all its work in order on one background thread.</summary>
        public IScheduler GetEventLoopScheduler() => new EventLoopScheduler(start => new Thread(start) { IsBackground = true });

        /// <summary>The one event loop that lives as long as the program.</summary>
        public IScheduler GetEventLoopScheduler(string name) => new EventLoopScheduler(start => new Thread(start) { IsBackground = true, Name = name });

        public IScheduler GetPersistentScheduler() => PersistentScheduler.Value;

        /// <summary>One long-lived scheduler per name, shared by everyone who asks for it.</summary>
        public IScheduler GetPersistentScheduler(SchedulerName name) =>
            NamedSchedulers.GetOrAdd(name, n => new EventLoopScheduler(start => new Thread(start) { IsBackground = true, Name = n.ToString() }));

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<SchedulerName, EventLoopScheduler> NamedSchedulers =
            new System.Collections.Concurrent.ConcurrentDictionary<SchedulerName, EventLoopScheduler>();

        public IActionDelayer GetActionDelayer(TimeSpan delay, bool throttleMode = false, bool dispatchOnUiThread = true)
            => new ActionDelayer(delay, throttleMode, dispatchOnUiThread);
    }
}
