using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Thread safe loading and unloading of a cell
    /// Defends against long running loads.
    /// </summary>
    public class CellLoader : IDisposable
    {
        public delegate Task LoadFunc(CancellationToken token);
        public delegate Task<Func<Task>> UnloadFunc(bool unloadAll);

        /// <summary>
        /// The gate wait allows longer than a load (15 s against 10 s), so a caller queued behind a
        /// load that times out can still get the gate.
        /// </summary>
        private static readonly TimeSpan MAX_GATE_WAIT = TimeSpan.FromSeconds(15);
        private static readonly TimeSpan MAX_LOAD_WAIT = TimeSpan.FromSeconds(10);
        private static readonly TimeSpan MAX_UNLOAD_WAIT = MAX_LOAD_WAIT;

        private readonly LoadFunc _loadFunc;
        private readonly UnloadFunc _unloadFunc;
        /// <summary>
        /// Created signalled, so the first operation enters at once. Each operation resets the gate
        /// on entry and sets it again in its finally block, so only one load, unload or reload runs
        /// at a time.
        /// </summary>
        private readonly AutoResetEvent _gate = new AutoResetEvent(initialState: true);

        private bool _isLoaded;
        private CancellationTokenSource _loadCancelSource = new CancellationTokenSource();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loadFunc">function that actually performs load</param>
        /// <param name="unloadFunc">function that performs the unload the content and returns
        /// a function that will be invoked once the reload completes.</param>
        public CellLoader(LoadFunc loadFunc, UnloadFunc unloadFunc)
        {
            _loadFunc = loadFunc;
            _unloadFunc = unloadFunc;
        }

        /// <summary>
        /// Performs the load of the content
        /// </summary>
        /// <returns>when the load is complete, regardless of default</returns>
        public async Task Load()
        {
            await WaitForGateToOpen();

            try
            {
                await LoadInternal();
            }
            finally
            {
                CloseGate();
            }
        }

        /// <summary>
        /// Performs the unload of the content. Also cancels any ongoing load.
        /// </summary>
        /// <returns>when the unload is complete, regardless of default</returns>
        public async Task Unload(bool unloadAll)
        {
            // The load is cancelled before waiting for the gate, so an unload does not wait behind
            // a slow load for up to the full load timeout.
            CancelLoad();
            await WaitForGateToOpen();

            try
            {
                // The unload returns a completion callback, which runs only after the unload
                // itself has succeeded.
                var unloadComplete = await UnloadInternal(unloadAll);
                await unloadComplete();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                CloseGate();
            }
        }

        /// <summary>
        /// Performs the unload, the doInBetween, then the load operation.
        /// Also cancels any ongoing load.
        /// </summary>
        /// <param name="doInBetween"> Function to run between unload and reload</param>
        /// <returns>when the reload is completed, regardless of default</returns>
        public async Task Reload(Func<Task> doInBetween, bool unloadAll)
        {
            CancelLoad();
            await WaitForGateToOpen();

            try
            {
                // The whole unload, in-between step and load run while the gate is held, so no
                // other operation can interleave.
                await SeamlessSwap(doInBetween, unloadAll);
            }
            finally
            {
                CloseGate();
            }
        }

        /// <summary>
        /// The unload operation, then the doInBetween, followed by the load operation.
        /// </summary>
        /// <param name="doInBetween">The Function to run while the cell is unloaded</param>
        /// <returns>Task that completes once the magic completes.</returns>
        private async Task SeamlessSwap(Func<Task> doInBetween, bool unloadAll)
        {
            var unloadComplete = await UnloadInternal(unloadAll);

            try
            {
                await doInBetween();
                await LoadInternal();
            }
            finally
            {
                // The completion callback runs even when the in-between step or the reload throws,
                // so unload cleanup always finishes.
                await unloadComplete();
            }
        }

        public void CancelLoad()
        {
            _loadCancelSource.Cancel();
        }

        public void Dispose()
        {
            CancelLoad();
            _gate.Dispose();
        }

        private async Task LoadInternal()
        {
            // Precondition: the cell must be unloaded first. A second Load call without an Unload
            // throws here.
            if (_isLoaded)
            {
                throw new InvalidOperationException("Cannot load a cell that is already loaded.");
            }

            // Each load gets a fresh token source, so a cancellation made earlier by an unload
            // does not cancel this new load.
            _loadCancelSource = new CancellationTokenSource();

            try
            {
                await _loadFunc(_loadCancelSource.Token).WithTimeout(MAX_LOAD_WAIT);
            }
            catch (Exception)
            {
                // Cancels a load that timed out or failed, so the load function can see that it
                // should stop. _isLoaded stays false.
                _loadCancelSource.Cancel();
                throw;
            }

            _isLoaded = true;
        }

        private async Task<Func<Task>> UnloadInternal(bool unloadAll)
        {
            try
            {
                return await _unloadFunc(unloadAll).WithTimeout(MAX_UNLOAD_WAIT);
            }
            finally
            {
                // The cell counts as unloaded even when the unload throws or times out, so a later
                // Load is allowed.
                _isLoaded = false;
            }
        }

        private Task WaitForGateToOpen()
        {
            // Runs the blocking WaitOne on the thread pool so the calling thread, often the UI
            // thread, is not blocked.
            return Task.Run(() =>
            {
                var success = _gate.WaitOne(MAX_GATE_WAIT);
                if (!success)
                {
                    throw new TimeoutException("Cell loading operation timed-out wait for gate.");
                }
            });
        }

        /// <summary>
        /// Despite its name, this signals the gate and lets the next waiting operation in.
        /// </summary>
        private void CloseGate()
        {
            try
            {
                _gate.Set();
            }
            catch (ObjectDisposedException) { }
        }
    }
}
