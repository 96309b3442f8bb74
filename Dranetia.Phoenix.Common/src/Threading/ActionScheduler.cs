using System;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>Runs an action again and again on a scheduler, once every interval, until stopped.</summary>
    public class ActionScheduler : IDisposable
    {
        private readonly IScheduler _scheduler;
        private readonly object _sync = new object();
        private IDisposable _running;

        public ActionScheduler(IScheduler scheduler, TimeSpan interval)
        {
            _scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
            Interval = interval;
        }

        public TimeSpan Interval { get; }

        public bool IsRunning
        {
            get
            {
                lock (_sync)
                {
                    return _running != null;
                }
            }
        }

        /// <summary>Runs the action now and then once every interval; a failing run is logged and the next one still comes.</summary>
        public void Start(Action action)
        {
            lock (_sync)
            {
                _running?.Dispose();
                _running = _scheduler.SchedulePeriodic(Interval, () => Run(action));
                _scheduler.Schedule(() => Run(action));
            }
        }

        public void Stop()
        {
            lock (_sync)
            {
                _running?.Dispose();
                _running = null;
            }
        }

        public void Dispose() => Stop();

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Log.Error("Scheduled action failed", ex);
            }
        }
    }
}
