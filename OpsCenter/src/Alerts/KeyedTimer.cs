/*
 * One-shot timer on an Rx IScheduler: Start schedules a single Elapsed raise after Interval, and
 * Stop or Dispose cancels it through the schedule's handle. Key lets a shared handler, such as
 * AlertSoundManager's loop handler, find which alert fired.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;

namespace Dranetia.Phoenix.UI.Alerts
{
    public class KeyedTimer : IDisposable
    {
        private readonly IScheduler _scheduler;

        public object Key { get; private set; }
        public TimeSpan Interval { get; set; }
        public event EventHandler Elapsed;
        /// <summary>
        /// Starts as an empty handle, so Stop before Start does nothing.
        /// </summary>
        private IDisposable _pendingActionHandle = Disposable.Empty;

        public KeyedTimer(object key, IScheduler scheduler)
        {
            Key = key;
            _scheduler = scheduler;
        }

        public void Start()
        {
            _pendingActionHandle = _scheduler.Schedule(Interval, RaiseElapsed);
        }

        public void Stop()
        {
            _pendingActionHandle.Dispose();
        }

        public void Dispose()
        {
            Stop();
        }

        private void RaiseElapsed()
        {
            Elapsed?.Invoke(this, EventArgs.Empty);
        }
    }
}
