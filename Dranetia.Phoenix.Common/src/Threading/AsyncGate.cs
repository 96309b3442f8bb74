using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// A gate that one caller at a time passes: <see cref="WaitForGateToOpen"/> waits until the gate is open and
    /// closes it behind the caller, who opens it again with <see cref="OpenGate"/> when done.
    /// </summary>
    public class AsyncGate : IDisposable
    {
        private readonly SemaphoreSlim _gate;

        public AsyncGate(bool isOpen)
        {
            _gate = new SemaphoreSlim(isOpen ? 1 : 0, 1);
        }

        public bool IsOpen => _gate.CurrentCount > 0;

        /// <summary>Passes the gate, or throws <see cref="TimeoutException"/> when it stays closed that long.</summary>
        public async Task WaitForGateToOpen(TimeSpan timeout)
        {
            if (!await _gate.WaitAsync(timeout).ConfigureAwait(false))
            {
                throw new TimeoutException($"The gate did not open within {timeout}.");
            }
        }

        public Task WaitForGateToOpen(int timeoutMilliseconds) => WaitForGateToOpen(TimeSpan.FromMilliseconds(timeoutMilliseconds));

        public void OpenGate()
        {
            if (_gate.CurrentCount == 0)
            {
                _gate.Release();
            }
        }

        public void Dispose() => _gate.Dispose();
    }
}
