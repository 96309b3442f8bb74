using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>
    /// A timer that raises <see cref="Elapsed"/> every <see cref="Interval"/> on the given scheduler while it is
    /// started; the owner is passed as the sender, so one handler can tell the owners' timers apart.
    /// </summary>
    public class KeyedPeriodicTimer : IDisposable
    {
        private readonly object _owner;
        private readonly IScheduler _scheduler;
        private IDisposable _subscription;

        public KeyedPeriodicTimer(object owner, IScheduler scheduler)
        {
            _owner = owner;
            _scheduler = scheduler ?? DefaultScheduler.Instance;
        }

        public event EventHandler Elapsed;

        public TimeSpan Interval { get; set; } = TimeSpan.FromSeconds(1);

        public bool IsRunning => _subscription != null;

        public void Start()
        {
            Stop();
            _subscription = Observable.Interval(Interval, _scheduler).Subscribe(_ => Elapsed?.Invoke(_owner, EventArgs.Empty));
        }

        public void Stop()
        {
            _subscription?.Dispose();
            _subscription = null;
        }

        public void Dispose() => Stop();
    }
}
