using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// Lets one run through at a time: a caller waits for the gate to open, closes it behind itself and gets a
    /// token that <see cref="Cancel"/> cancels; <see cref="OpenGate"/> lets the next caller through.
    /// </summary>
    public sealed class CancellationGate : IDisposable
    {
        private readonly SemaphoreSlim _gate;
        private readonly object _lock = new object();
        private CancellationTokenSource _cancellation = new CancellationTokenSource();

        public CancellationGate(bool isOpen)
        {
            _gate = new SemaphoreSlim(isOpen ? 1 : 0, 1);
        }

        /// <summary>
        /// Waits until the gate is open and closes it. Throws TimeoutException after <paramref name="timeout"/>,
        /// OperationCanceledException when cancelled while waiting.
        /// </summary>
        public async Task<CancellationToken> WaitForGateToOpen(TimeSpan timeout)
        {
            CancellationToken token;
            lock (_lock)
            {
                // A run cancelled earlier keeps its cancelled token; the new caller gets a fresh one.
                if (_cancellation.IsCancellationRequested)
                {
                    _cancellation.Dispose();
                    _cancellation = new CancellationTokenSource();
                }

                token = _cancellation.Token;
            }

            if (!await _gate.WaitAsync(timeout, token).ConfigureAwait(false))
            {
                throw new TimeoutException("The gate did not open in time.");
            }

            return token;
        }

        public void OpenGate()
        {
            lock (_lock)
            {
                if (_gate.CurrentCount == 0)
                {
                    _gate.Release();
                }
            }
        }

        public void Cancel()
        {
            lock (_lock)
            {
                _cancellation.Cancel();
            }
        }

        public void Dispose()
        {
            _cancellation.Dispose();
            _gate.Dispose();
        }
    }
}
