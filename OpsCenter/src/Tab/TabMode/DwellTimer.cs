using System;
using System.Reactive.Concurrency;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// One dwell of a sequence: after the dwell time it calls back once on the given scheduler,
    /// passing itself so the sequencer can tell a replaced timer's call from the current one.
    /// </summary>
    public sealed class DwellTimer : IDisposable
    {
        private readonly IDisposable _scheduled;
        private volatile bool _isCompleted;
        private volatile bool _isDisposed;

        public DwellTimer(IScheduler scheduler, TimeSpan dueTime, Action<DwellTimer> elapsed)
        {
            _scheduled = scheduler.Schedule(dueTime, () =>
            {
                if (_isDisposed)
                    return;
                _isCompleted = true;
                elapsed(this);
            });
        }

        /// <summary>Whether the dwell time has passed and the callback ran.</summary>
        public bool IsCompleted => _isCompleted;

        public void Dispose()
        {
            _isDisposed = true;
            _scheduled.Dispose();
        }
    }
}
