using System;
using System.Reactive.Concurrency;
using System.Threading;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>A scheduler that runs all its work in order on one named background thread of its own.</summary>
    public class NewBackgroundThreadScheduler : IScheduler, IDisposable
    {
        private readonly EventLoopScheduler _loop;

        public NewBackgroundThreadScheduler(string name)
        {
            _loop = new EventLoopScheduler(start => new Thread(start) { IsBackground = true, Name = name });
        }

        public DateTimeOffset Now => _loop.Now;

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) => _loop.Schedule(state, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action) => _loop.Schedule(state, dueTime, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) => _loop.Schedule(state, dueTime, action);

        public void Dispose() => _loop.Dispose();
    }
}
