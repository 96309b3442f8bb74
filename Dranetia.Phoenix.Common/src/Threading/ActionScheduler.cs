using System;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// Runs an action again and again on a scheduler, one interval apart, until the returned handle is disposed.
    /// An action that throws is logged and runs again at the next interval.
    /// </summary>
    public class ActionScheduler
    {
        private readonly IScheduler _scheduler;

        public ActionScheduler(IScheduler scheduler, TimeSpan interval)
        {
            _scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
            Interval = interval;
        }

        public TimeSpan Interval { get; }

        public IDisposable SchedulePeriodic(Action action)
        {
            return _scheduler.SchedulePeriodic(Interval, () =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Log.Error("A periodic action failed.", e);
                }
            });
        }
    }
}
