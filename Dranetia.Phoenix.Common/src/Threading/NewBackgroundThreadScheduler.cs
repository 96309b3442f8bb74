using System;
using System.Reactive.Concurrency;
using System.Threading;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// An Rx scheduler that runs its work on new background threads carrying the given name, so they never keep the
    /// process alive and show up by name in a debugger or a dump. Periodic work runs on one such thread.
    /// </summary>
    public class NewBackgroundThreadScheduler : IScheduler, IServiceProvider
    {
        private readonly NewThreadScheduler _scheduler;

        public NewBackgroundThreadScheduler(string threadName)
        {
            _scheduler = new NewThreadScheduler(start => new Thread(start) { Name = threadName, IsBackground = true });
        }

        public DateTimeOffset Now => _scheduler.Now;

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
            => _scheduler.Schedule(state, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            => _scheduler.Schedule(state, dueTime, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
            => _scheduler.Schedule(state, dueTime, action);

        /// <summary>Hands on the inner scheduler's periodic and long-running services.</summary>
        public object GetService(Type serviceType) => ((IServiceProvider)_scheduler).GetService(serviceType);
    }
}
