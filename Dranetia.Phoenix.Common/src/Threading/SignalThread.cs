using System;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// A background worker that runs its work each time it is signalled. Signals that come while the work runs
    /// fold into one more run, so the work never runs twice at once and never misses a signal.
    /// </summary>
    public class SignalThread : IDisposable
    {
        private readonly Func<Task> _work;
        private readonly SemaphoreSlim _signal = new SemaphoreSlim(0, 1);
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private Task _loop;

        public SignalThread(Action work)
            : this(() =>
            {
                work();
                return Task.CompletedTask;
            })
        {
        }

        public SignalThread(Func<Task> work)
        {
            _work = work ?? throw new ArgumentNullException(nameof(work));
        }

        public void Start()
        {
            if (_loop == null)
            {
                _loop = Task.Run(RunAsync);
            }
        }

        /// <summary>Asks for one more run of the work.</summary>
        public void Signal()
        {
            try
            {
                _signal.Release();
            }
            catch (SemaphoreFullException)
            {
                // A run is already pending; it covers this signal too.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            _stop.Cancel();
        }

        private async Task RunAsync()
        {
            while (!_stop.IsCancellationRequested)
            {
                try
                {
                    await _signal.WaitAsync(_stop.Token).ConfigureAwait(false);
                    await _work().ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (_stop.IsCancellationRequested)
                {
                    break;
                }
                catch (Exception ex)
                {
                    Log.Error("Signalled work failed", ex);
                }
            }
        }
    }
}
