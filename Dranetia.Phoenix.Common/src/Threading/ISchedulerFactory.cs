using System;
using System.Reactive.Concurrency;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// Hands out the Rx schedulers and action delayers that view models and services run their work on,
    /// so that tests can hand in their own.
    /// </summary>
    public interface ISchedulerFactory
    {
        IScheduler GetUIScheduler();

        IScheduler GetThreadPoolScheduler();

        IScheduler GetNewThreadScheduler();

        IScheduler GetNewThreadScheduler(string name);

        IScheduler GetEventLoopScheduler();

        IScheduler GetEventLoopScheduler(string name);

        IScheduler GetPersistentScheduler();

        IScheduler GetPersistentScheduler(SchedulerName name);

        IActionDelayer GetActionDelayer(TimeSpan delay, bool throttleMode = false, bool dispatchOnUiThread = true);
    }
}
