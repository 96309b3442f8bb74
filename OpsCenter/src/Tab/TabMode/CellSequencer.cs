using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using DataSourceModel = Dranetia.Phoenix.Common.Model.DataSourceModel;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Drives the sequence grid. Each dwell tick loads either one cell or the whole grid, and
    /// _cellDataSourceLinks records which source sits in which cell.
    /// </summary>
    public class CellSequencer : SeObservableObject, ICellSequencer, IDisposable
    {
        #region private fields

        /// <summary>
        /// Next data source to load; it wraps modulo DataSourcesToSequence.Count.
        /// </summary>
        private int _currentDataSourceIndex;
        /// <summary>
        /// Next cell to fill; it wraps modulo Host.CellCount.
        /// </summary>
        private int _currentCellIndex;
        private IDisposable _currentSequenceScheduled;
        private CancellationTokenSource _currentSequenceTokenSource;

        private SequenceTabModeModel _tabMode;

        private readonly ISchedulerFactory _schedulerFactory;
        #endregion

        #region constructors

        public CellSequencer(SequenceTabModeModel tabMode, ISchedulerFactory schedulerFactory)
        {
            _tabMode = tabMode;
            _schedulerFactory = schedulerFactory;
        }

        #endregion

        #region public properties

        /// <summary>
        /// The host for this sequencer
        /// </summary>
        public ICellSequencerHost Host { get; set; }

        public int CurrentCellIndex
        {
            get { return _currentCellIndex; }
            set { Set(ref _currentCellIndex, value); }
        }

        public int CurrentDataSourceIndex
        {
            get { return _currentDataSourceIndex; }
            set { Set(ref _currentDataSourceIndex, value); }
        }

        /// <summary>
        /// The list of data sources to be sequenced 
        /// </summary>
        private IReadOnlyList<DataSourceModel> DataSourcesToSequence
        {
            get { return Host.DataSourcesToSequence; }
        }

        /// <summary>
        /// List of data sources currently playing in sequence. 
        /// </summary>
        public IList<DataSourceModel> ActiveDataSources
        {
            // Builds a new list on each read, so callers get a snapshot that later loads leave
            // unchanged. Entries are sorted by cell index, e.g. links {2:B, 0:A} give [A, B].
            get { return _cellDataSourceLinks.OrderBy(kvp => kvp.Key).Select(kvp => kvp.Value).ToList(); }  // AC-6582: ordered by cell index
        }

        public bool IsPlaying
        {
            get { return Host.IsPlaying; }
            set
            {
                Host.IsPlaying = value;
            }
        }

        /// <summary>
        /// The tab mode in which this sequencer is running.
        /// </summary>
        public SequenceTabModeModel TabMode
        {
            get { return _tabMode; }
            set { Set(ref _tabMode, value); }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Start sequencing from the current state of the grid. This function is non-blocking.
        /// </summary>
        public async void StartSequence()
        {
            Log.Info($"Starting sequence TabModeId={TabMode.TabModeID}.");

            // Set before anything is loaded, because LoadNextSequenceAsync and
            // ScheduleNextSequence stop and clean up whenever IsPlaying is false.
            IsPlaying = true;

            Host.OnSequenceStarting();

            // Any pending step is cancelled and all cell links are cleared before the new token
            // source exists, so a step from the previous run cannot write into the fresh grid.
            CancelCurrentSequence();
            ClearAllDataSourcesStreaming();
            // A full-grid load of the cancelled run no longer links its cells, so this run loads
            // the grid itself instead of skipping.
            _isLoadingFullGrid = false;

            // AC-5051: Always reload the entire grid when starting to sequence
            // no more jumping into the middle of the data source list
            _currentSequenceTokenSource = new CancellationTokenSource();
            var cancellationToken = _currentSequenceTokenSource.Token;
            // This method is async void, so the caller cannot await it; the load catches its own
            // exceptions.
            await LoadFullGridInSequenceAsync(cancellationToken);

            // A pause or restart meanwhile owns the schedule now.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            //  schedule the next sequence step.
            ScheduleNextSequence();
        }

        /// <summary>
        /// Pause sequencing.
        /// </summary>
        public void PauseSequence()
        {
            Log.Info($"Pauing sequence TabModeId={TabMode.TabModeID}.");

            IsPlaying = false;
            CleanupPausedSequence();            
        }

        private void CleanupPausedSequence()
        {
            CancelCurrentSequence();
            ClearAllDataSourcesStreaming();
        }

        /// <summary>
        /// Load the next step of the sequence into the grid, one cell or the full grid depending on the replacement method.
        /// </summary>
        /// <param name="tokenSource"></param>
        /// <returns>an IDisposable that can be used to cancel the current sequence</returns>
        private async Task<IDisposable> LoadNextSequenceAsync(CancellationTokenSource tokenSource)
        {
            // A scheduled step can fire after a pause; this check keeps it from loading and clears
            // the state instead.
            if (!IsPlaying)
            {
                CleanupPausedSequence();
                return null;
            }

            if (_tabMode.ReplacementMethod == ReplacementMethodType.ONE_AT_A_TIME)
            {
                // Load just one cell with the next data source
                await LoadSingleCellAsync(CurrentCellIndex, CurrentDataSourceIndex, tokenSource.Token);
                // A pause or restart meanwhile owns the indexes and the schedule now.
                if (tokenSource.IsCancellationRequested)
                {
                    return null;
                }
                // With 4 cells and 6 sources, after cell 3 and source 3 the next tick uses cell 0
                // and source 4. Cells and sources drift apart, so every source gets shown in turn.
                CurrentCellIndex = (CurrentCellIndex + 1) % Host.CellCount;
                CurrentDataSourceIndex = (CurrentDataSourceIndex + 1) % DataSourcesToSequence.Count;
            }
            else
            {
                // Load all cells with the next segment of data sources
                await LoadFullGridInSequenceAsync(tokenSource.Token);
                if (tokenSource.IsCancellationRequested)
                {
                    return null;
                }
            }


            ScheduleNextSequence();

            // Handed back to the scheduler; disposing it cancels this step's token source.
            return Disposable.Create(tokenSource.Cancel);
        }
        #endregion

        #region private methods

        private async Task LoadSingleCellAsync(int cellIndex, int dataSourceIndex, CancellationToken cancellationToken)
        {
            Log.Debug($"Cell Index = {cellIndex}, Data Source Index = {dataSourceIndex}");
            try
            {
                // The modulo keeps both indexes in range even if the list or cell count shrank
                // after they were computed.
                var ds = DataSourcesToSequence[dataSourceIndex % DataSourcesToSequence.Count];
                int cell = cellIndex % Host.CellCount;

                // The cell is linked only when the host reports success. A failed load leaves the
                // cell's previous link untouched.
                if (await Host.LoadCellAsync(cell, ds, false) && !cancellationToken.IsCancellationRequested)
                {
                    SetDataSourceStreaming(cell, ds);
                }
            }
            catch (Exception exc)
            {
                // Swallowed so that one failing cell does not fault the Task.WhenAll over the full
                // grid.
                Log.WarnException(exc);
            }
        }

        private bool _isLoadingFullGrid = false;
        private Dictionary<int, DataSourceModel> _cellDataSourceLinks = new Dictionary<int, DataSourceModel>();

        private async Task LoadFullGridInSequenceAsync(CancellationToken cancellationToken)
        {
            // A second full-grid load while one is running is skipped, not queued.
            if (_isLoadingFullGrid)
            {
                Log.Warn($"Sequence full grid loading cancelled because the grid is still being loaded.");
                return;
            }

            _isLoadingFullGrid = true;

            try
            {
                Log.DebugFormat2("Cell Index = {0}, Data Source Index = {1}", CurrentCellIndex, CurrentDataSourceIndex);

                var cellCount = Host.CellCount;
                List<Task> tasks = new List<Task>(cellCount);

                // With more sources than cells, every cell is filled starting where the last cycle
                // stopped. With 4 cells, 10 sources and index 8, cells get sources 8, 9, 0, 1 and
                // the next cycle starts at 2.
                if (DataSourcesToSequence.Count > cellCount)
                {
                    for (int cell = 0; cell < cellCount; cell++)
                    {
                        // load next cell and replace a cell
                        tasks.Add(LoadSingleCellAsync(cell, CurrentDataSourceIndex, cancellationToken));
                        // the cell and data source index to start from on the next sequence cycle
                        CurrentCellIndex = (cell + 1) % Host.CellCount;
                        CurrentDataSourceIndex = (CurrentDataSourceIndex + 1) % DataSourcesToSequence.Count;

                        // if loading is cancelled, end the loop.  The state of the grid is not consistent (mixed datasources) so it doesn't make sense to continue loading.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            Log.Debug("Cancellation requested, ending loop.");
                            // Returns without awaiting loads already started. They still run but
                            // no longer link their cells.
                            return;
                        }
                    }
                }
                else
                {
                    // AC-5211: always start at first data source and cell because all datasource fit in the grid
                    // add all datasources even if they're already on the grid
                    // but work the cells starting at the top left (first) cell
                    CurrentCellIndex = 0;
                    CurrentDataSourceIndex = 0;

                    // When all sources fit, each source goes to the cell with the same index,
                    // counting from 0. Cells past the source count are not loaded.
                    for (int i = 0; i < DataSourcesToSequence.Count; i++)
                    {
                        tasks.Add(LoadSingleCellAsync(CurrentCellIndex, i, cancellationToken));
                        CurrentCellIndex = (CurrentCellIndex + 1) % Host.CellCount;
                        CurrentDataSourceIndex = (CurrentDataSourceIndex + 1) % DataSourcesToSequence.Count;  // this won't be used in this mode, but let's try to keep it simple

                        // if loading is cancelled, end the loop.  The state of the grid is not consistent (mixed datasources) so it doesn't make sense to continue loading.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            Log.Debug("Cancellation requested, ending loop.");
                            return;
                        }
                    }
                }

                try
                {
                    // The per-cell loads were started without awaiting inside the loop, so they
                    // run concurrently. The grid is complete only after this await.
                    await Task.WhenAll(tasks);
                }
                catch (Exception e)  // don't rethrow
                {
                    Log.DebugException(e);  // this is so extremely common, let's skip warning for now
                }
            }
            catch (Exception exc)
            {
                Log.DebugException(exc);
            }
            finally
            {
                // Reset in finally so that an exception or a cancelled early return never blocks
                // later full-grid loads.
                _isLoadingFullGrid = false;
            }
        }

        private void ScheduleNextSequence()
        {
            if (!IsPlaying)
            {
                CleanupPausedSequence();
                return;
            }

            CancelCurrentSequence();

            // When every source fits in the grid there is nothing to rotate, so no timer is set
            // and the grid stays as loaded.
            if (DataSourcesToSequence.Count <= Host.CellCount)
            {
                return;
            }
            IScheduler scheduler = this._schedulerFactory.GetUIScheduler();
            _currentSequenceTokenSource = new CancellationTokenSource();

            TimeSpan delay = _tabMode.DwellTimeSpan;

            // After DwellTimeSpan this runs LoadNextSequenceAsync on the UI scheduler. That call
            // schedules the next step, so the loop continues until paused or cancelled.
            this._currentSequenceScheduled = scheduler.ScheduleAsync(delay, (iScheduler, token) =>
            {
                return LoadNextSequenceAsync(_currentSequenceTokenSource);
            });
        }

        public void ClearAllDataSourcesStreaming()
        {
            foreach (var cellIndexAndDataSource in _cellDataSourceLinks.ToList())
            {
                // Each linked source loses its IsActiveInSequence flag before the map is emptied.
                cellIndexAndDataSource.Value.IsActiveInSequence = false;
            }
            _cellDataSourceLinks.Clear();
            NotifyActiveDataSourcesChanged();
        }

        public void CancelCurrentSequence()
        {
            // Cancel the current sequence, if any.
            try
            {
                // Each field is nulled after use, so a repeated call does nothing.
                if (this._currentSequenceTokenSource != null)
                {
                    this._currentSequenceTokenSource.Cancel();
                    this._currentSequenceTokenSource = null;
                }

                if (this._currentSequenceScheduled != null)
                {
                    this._currentSequenceScheduled.Dispose();
                    this._currentSequenceScheduled = null;
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        private void SetDataSourceStreaming(int layoutCellIndex, DataSourceModel ds)
        {
            // Clears any source already in this cell first. Without it, Add would throw on the
            // duplicate key and the old source would keep its active flag.
            UnsetDataSourceStreaming(layoutCellIndex);
            ds.IsActiveInSequence = true;
            _cellDataSourceLinks.Add(layoutCellIndex, ds);
            Host.LastDataSourceStreamed = ds;

            NotifyActiveDataSourcesChanged();
        }

        /// <summary>
        /// Remove datasource from sequence grid at specific layout cell index.
        /// </summary>
        /// <param name="layoutCellIndex"></param>
        private void UnsetDataSourceStreaming(int layoutCellIndex)
        {
            DataSourceModel v;
            if (_cellDataSourceLinks.TryGetValue(layoutCellIndex, out v))
            {
                v.IsActiveInSequence = false;
                _cellDataSourceLinks.Remove(layoutCellIndex);
                NotifyActiveDataSourcesChanged();
            }
        }

        #endregion

        public Task OnDataSourceRemovedFromSequence(DataSourceModel datasource, bool closeHostCell = true, bool checkCounts = false, int? removalIndex = null)
        {
            return Task.CompletedTask;
        }

        public void OnDataSourceAddedToSequence(DataSourceModel datasource)
        {
        }

        /// <summary>
        /// ActiveDataSources change notifications go through a 250 ms ActionDelayer rather than
        /// being raised on every cell update.
        /// </summary>
        private ActionDelayer _notifyActiveDataSourcesChangedDelayer = new ActionDelayer(TimeSpan.FromMilliseconds(250), true, true);
        private void NotifyActiveDataSourcesChanged()
        {
            _notifyActiveDataSourcesChangedDelayer.Execute(() =>
            {
                RaisePropertyChanged(() => ActiveDataSources);
            });
        }

        public void Dispose()
        {
            _notifyActiveDataSourcesChangedDelayer.Dispose();

            this.IsPlaying = false;
            this.CleanupPausedSequence();
        }

        public void OnCellCountChanged()
        {
        }

        public void OnDataSourceAlreadyExistsInSequence(DataSourceModel dataSource)
        {
        }

        public void OnCellPositionsChanged(List<CellViewModelBase> newPositions)
        {
        }
    }
}
