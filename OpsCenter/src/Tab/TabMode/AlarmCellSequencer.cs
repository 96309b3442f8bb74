using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.UI.Cell;
using DataSourceModel = Dranetia.Phoenix.Common.Model.DataSourceModel;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{

    public class AlarmCellSequencer : SeObservableObject, ICellSequencer, IDisposable
    {

        #region Member Variables

        private static int NEXT_ID;

        private int? _currentDataSourceIndex;
        private int? _currentCellIndex;
        private IDisposable _autoCloseScheduled;
        private CancellationTokenSource _autoCloseTokenSource;
        private AlarmSequenceTabModeModel _tabMode;
        private PropertyObserver<AlarmSequenceTabModeModel> _tabModePropertyObserver;
        private bool _isDisposed;
        private bool _isSequencingActive;
        private readonly ConcurrentDictionary<int, DataSourceModel> _cellDataSourceLinks = new ConcurrentDictionary<int, DataSourceModel>();
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly ActionDelayer _notifyActiveDataSourcesChangedDelayer = new ActionDelayer(TimeSpan.FromMilliseconds(250), true, true);
        private ConcurrentDictionary<DataSourceModel, DateTime> _dataSourceAddedTimes = new ConcurrentDictionary<DataSourceModel, DateTime>();
        private DateTimeOffset? _nextAutoCloseTime;
        private readonly ActionDelayer _handleActivatingSequenceDelayer = new ActionDelayer(TimeSpan.FromSeconds(1), false, true);
        private bool _forceLoadNextActivate;
        /// <summary>
        /// Per-instance ID taken from a static counter that is not synchronized. It is used only to
        /// tell sequencers apart in debug logs.
        /// </summary>
        private int _id = NEXT_ID++;
        private DwellTimer _dwellTimer;
        private DataSourceModel _lastDwellDataSource;
        private readonly SemaphoreSlim _loadCellSemaphore = new SemaphoreSlim(1, 1);
        private CancellationTokenSource _handleActSeqCancelToken;
        private bool _rerunHandleActivateSequence;
        #endregion

        #region Constructor

        public AlarmCellSequencer(AlarmSequenceTabModeModel tabMode, ISchedulerFactory schedulerFactory)
        {
            TabMode = tabMode;
            _schedulerFactory = schedulerFactory;
        }

        public void Dispose()
        {
            // The dwell timer is disposed outside the guard, so a second Dispose call is harmless
            // for it.
            if (!_isDisposed)
            {
                _notifyActiveDataSourcesChangedDelayer.Dispose();
                _handleActivatingSequenceDelayer.Dispose();
                // The tab mode is cleared before cancelling. Setting it to null unhooks the
                // property observer, so pending handlers cannot reschedule.
                TabMode = null;
                CancelCurrentSequence();
                CancelAutoCloseTimer();
                _isDisposed = true;
            }

            if (_dwellTimer != null)
            {
                _dwellTimer.Dispose();
                _dwellTimer = null;
            }

            _lastDwellDataSource = null;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The Tab Mode that this item sequencer is using to sequence data sources in a cell and cell layout.
        /// </summary>
        public SequenceTabModeModel TabMode
        {
            get
            {
                return _tabMode;
            }
            set
            {
                // Set compares against a local copy because the property type is the base model.
                // Any value that is not an AlarmSequenceTabModeModel is stored as null.
                SequenceTabModeModel alarmTabMode = _tabMode;
                if (Set(ref alarmTabMode, value)) 
                {
                    _tabMode = alarmTabMode as AlarmSequenceTabModeModel;
                    OnTabModeChanged();
                }
            }
        }

        /// <summary>
        /// Called when the tab mode is changed. This will take care of the ovserver tasks.
        /// </summary>
        private void OnTabModeChanged()
        {
            if (_isDisposed)
            {
                return;
            }

            // Handlers are taken off the old model before attaching to the new one, so an old tab
            // mode no longer drives this sequencer.
            if (_tabModePropertyObserver != null)
            {
                _tabModePropertyObserver
                    .UnregisterHandler(x => x.DwellTimeSpan)
                    .UnregisterHandler(x => x.AutoCloseTimeSpan)
                    .UnregisterHandler(x => x.AutoCloseMode);
                _tabModePropertyObserver = null;
            }

            if (_tabMode != null)
            {
                _tabModePropertyObserver = new PropertyObserver<AlarmSequenceTabModeModel>(_tabMode)
                  .RegisterHandler(x => x.DwellTimeSpan, x => OnDwellTimeSpanChanged())
                  .RegisterHandler(x => x.AutoCloseTimeSpan, x => OnAutoCloseTimeSpanChanged())
                  .RegisterHandler(x => x.AutoCloseMode, x => OnAutoCloseTimeSpanChanged());
            }
        }

        /// <summary>
        /// The current CELL index that we would like to position the next sequence to be executed on. This property is
        /// only used to ensure that the starting cell for the first sequence is set properly and jitter is avoided.
        /// </summary>
        public int? CurrentCellIndex
        {
            get { return _currentCellIndex; }
            set { Set(ref _currentCellIndex, value); }
        }

        /// <summary>
        /// The current DATASOURCE index that we would like to position the next sequence to be executed on. This property is
        /// only used to ensure that the starting cell for the first sequence is set properly and jitter is avoided.
        /// </summary>
        public int? CurrentDataSourceIndex
        {
            get { return _currentDataSourceIndex; }
            set { Set(ref _currentDataSourceIndex, value); }
        }

        #endregion

        #region Sequencing

        public void StartSequence()
        {
            IsPlaying = true;
            // Any pending dwell is cancelled and every cell link is cleared before the forced
            // load, so the restart rebuilds the cell mapping from scratch.
            Host.OnSequenceStarting();
            CancelCurrentSequence();
            ClearAllDataSourcesStreaming();
            HandleActivateSequencing(forceLoad: true);
        }

        public void PauseSequence()
        {
            IsPlaying = false;
            CleanupPausedSequence();
        }

        private void CleanupPausedSequence()
        {
            CancelCurrentSequence();
            CancelAutoCloseTimer();
        }

        /// <summary>
        /// The list of Datasources to sequence for this Tab
        /// </summary>
        private IReadOnlyList<DataSourceModel> DataSourcesToSequence
        {
            get { return Host.DataSourcesToSequence; }
        }

        /// <summary>
        /// The ICellSequencerHost responsible for managing this sequencer.
        /// </summary>
        public ICellSequencerHost Host { get; set; }

        /// <summary>
        /// The AlarmCellSequencerHost responsible for managing this sequencer.
        /// </summary>
        public IAlarmCellSequencerHost AlarmHost
        {
            get { return Host as IAlarmCellSequencerHost; }
        }

        /// <summary>
        /// Cancels the next sequence scheduling if a sequence is scheduled.
        /// </summary>
        public void CancelCurrentSequence()
        {
            IsSequencingActive = false;
            _lastDwellDataSource = null;
            if (_dwellTimer != null)
            {
                if (!_dwellTimer.IsCompleted)
                {
                    LogDebugWithID("Sequence was cancelled.");
                }

                _dwellTimer.Dispose();
                _dwellTimer = null;
            }
        }

        /// <summary>
        /// Cancels the auto close time timer.
        /// </summary>
        private void CancelAutoCloseTimer()
        {
            try
            {
                // Cancel the token before disposing the scheduled item, so a callback already
                // queued sees the cancellation and returns early.
                if (_autoCloseTokenSource != null) _autoCloseTokenSource.Cancel();
                if (_autoCloseScheduled != null)
                {
                    try
                    {
                        _autoCloseScheduled.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                    }
                }
            }
            finally
            {
                _autoCloseTokenSource = null;
                _autoCloseScheduled = null;
                NextAutoCloseTime = null;
            }
        }

        /// <summary>
        /// Sets a new DataSource that is streaming in the respective cell.
        /// </summary>
        /// <param name="layoutCellIndex">The index for the associated cell that this DataSource is streaming in.</param>
        /// <param name="ds"></param>
        private void SetDataSourceStreaming(int layoutCellIndex, DataSourceModel ds)
        {
            // The previous occupant of the cell is cleared first, so its IsActiveInSequence flag
            // does not stay true once it is out of view.
            UnsetDataSourceStreaming(layoutCellIndex);
            ds.IsActiveInSequence = true;
            _cellDataSourceLinks.AddOrUpdate(layoutCellIndex, ds);
            Host.LastDataSourceStreamed = ds;
            NotifyActiveDataSourcesChanged();
        }

        /// <summary>
        /// Unsets the DataSource that is streaming in the respective cell given by index.
        /// </summary>
        /// <param name="layoutCellIndex">The index for the associated cell that should no longer have a streaming datasource.</param>
        private void UnsetDataSourceStreaming(int layoutCellIndex)
        {
            DataSourceModel ds;
            if (_cellDataSourceLinks.TryGetValue(layoutCellIndex, out ds))
            {
                ds.IsActiveInSequence = false;
                _cellDataSourceLinks.FindAndRemove(layoutCellIndex);
                NotifyActiveDataSourcesChanged();
            }
        }

        /// <summary>
        /// Unsets the DataSource that is streaming in the respective cell given by a DataSourceModel.
        /// </summary>
        /// <param name="dataSource"></param>
        private void UnsetDataSourceStreaming(DataSourceModel dataSource)
        {
            dataSource.IsActiveInSequence = false;
            // Copied to a list before removing entries. A source can be linked to more than one
            // cell, and every link is dropped.
            foreach (var kvp in _cellDataSourceLinks.Where(kvp => kvp.Value == dataSource).ToList())
            {
                _cellDataSourceLinks.FindAndRemove(kvp.Key);
            }
            NotifyActiveDataSourcesChanged();
        }

        /// <summary>
        /// Clears the DataSource by looping through _cellDataSourceLinks and sets IsActiveInSequence = false;
        /// This is used when the tabs dwell timer was reset and a complete restart of the sequence is needed.
        /// </summary>
        public void ClearAllDataSourcesStreaming()
        {
            foreach (var kvp in _cellDataSourceLinks.ToList())
            {
                kvp.Value.IsActiveInSequence = false;
            }
            _cellDataSourceLinks.Clear();
            NotifyActiveDataSourcesChanged();
        }

        private void NotifyActiveDataSourcesChanged()
        {
            // UI notifications are throttled to at most one per 250 ms. Bulk swaps would otherwise
            // flood the dispatcher.
            _notifyActiveDataSourcesChangedDelayer.Execute(
                () => RaisePropertyChanged(() => ActiveDataSources) //This pushes an update notification reduced to no more than 1 per 250 milliseconds.  This is an
             // attempt to resolve UI unresponsive locks that can occur when swapping out big amounts of video
            );
        }

        #endregion

        #region DataSource / Cell Loading

        /// <summary>
        /// Triggered when a datasource is added to the tabmode.
        /// If a sequence is running, the datasource will be immediately loaded into the first available cell.
        /// If all cells are loaded and a sequence is running, this method will return immediately
        ///    and the sequence will continue uninterrupted until the dwell is up.
        /// If sequencing is not running, then the datasource shall look to the cells and see
        ///    if there are any empty cells. Should there be any, the datasource shall
        ///    be added to the first empty cell and remain paused. Streaming will be
        ///    triggered when the play button is pressed.
        /// </summary>
        /// <param name="dataSource">the datasource added which will be loaded</param>
        public async void OnDataSourceAddedToSequence(DataSourceModel dataSource)
        {
            if (_isDisposed)
                return;

            if (dataSource == null)
            {
                LogDebugWithID("dataSource is null");
                return;
            }

            if (IsPlaying)
            {
                // if the datasource is not along for any ride then act accordingly.
                if (!Host.IsDataSourceStreaming(dataSource).HasValue)
                {
                    // we must try to add the datasource without moving any other datasources around
                    var loadedIndex = await LoadInNextEmptyCell(dataSource, 0);
                    if (loadedIndex.HasValue)
                    {
                        LogDebugWithID($"Successfully loaded datasource \"{dataSource.Name}\" in the next empty cell index {loadedIndex.Value}.");
                    }
                    else
                    {
                        LogDebugWithID($"\"{dataSource.Name}\" was added to sequence but could not be immediately streamed because there are no empty cells.");
                    }

                    HandleActivateSequencing();
                }
                else
                {
                    LogDebugWithID($"Received datasource added event for \"{dataSource.Name}\" which is already streaming.");
                }
                // Every add event, even for a source already streaming, resets its auto-close
                // clock.
                UpdateDataSourceAddedTime(dataSource);
            }
            else
            {
                UpdateDataSourceAddedTime(dataSource);
                LogDebugWithID($"Received datasource added event for \"{dataSource.Name}\" but sequence is paused.");
            }

        }

        private void UpdateDataSourceAddedTime(DataSourceModel dataSource)
        {
            _dataSourceAddedTimes.AddOrUpdate(dataSource, DateTime.UtcNow);
            ScheduleNextAutoClose();
        }

        private async Task<int?> LoadInNextEmptyCell(DataSourceModel dataSource, int? cellStartIndex = null)
        {
            int? result = null;
            // Loads into empty cells are serialized, so two sources added at once cannot both
            // claim the same empty cell between the streaming check and the load.
            await _loadCellSemaphore.WaitAsync();

            try
            {
                // Make sure the datasource is still not streaming     
                var existingIndex = Host.IsDataSourceStreaming(dataSource);
                int? nextEmptyCellIndex;
                if (existingIndex.HasValue)
                    return result;

                // now traverse from the current cell to the last cell and attempt find an empty cell to put the datasource in.
                // If there are no empty cells, then nothing happens as we do not want to interrupt the current sequence.
                int currentCellIndex = cellStartIndex ?? CurrentCellIndex ?? 0;
                // A remembered cell index can be out of range after the layout shrinks. Restart
                // the search at 0 in that case.
                if (currentCellIndex > Host.CellCount - 1)
                {
                    currentCellIndex = 0;
                }

                nextEmptyCellIndex = Host.GetNextEmptyCellIndex(currentCellIndex);
                if (nextEmptyCellIndex.HasValue)
                {
                    currentCellIndex = nextEmptyCellIndex.Value;
                    UnsetDataSourceStreaming(currentCellIndex);
                    var loaded = await Host.LoadCellAsync(currentCellIndex, dataSource);

                    if (loaded)
                    {
                        SetDataSourceStreaming(currentCellIndex, dataSource);
                        result = currentCellIndex;
                    }

                    // The cursor moves to the empty cell even when the load fails, so the next
                    // search starts there.
                    CurrentCellIndex = currentCellIndex;
                }
            }
            finally
            {
                _loadCellSemaphore.Release();
            }

            return result;
        }

        private void HandleActivateSequencing(bool forceLoad = false)
        {
            //If we are void or paused, do nothing, we came here by mistake (we can be here purely for removal of datasources)
            if (_isDisposed || !IsPlaying)
                return;

            if (forceLoad)
                _forceLoadNextActivate = true;

            // Calls within one second collapse into a single pass. The force flag is kept in a
            // field so that a forced request merged with later plain requests is not lost.
            _handleActivatingSequenceDelayer.Execute(() => HandleActivatingSequenceExecute().RunAsync());
        }

        private async Task HandleActivatingSequenceExecute()
        {
            // Only one activation pass runs at a time. A request that arrives while one is in
            // flight cancels it and sets a flag so that a single fresh pass runs from the finally
            // block once the current one unwinds.
            if (_handleActSeqCancelToken != null)
            {
                _rerunHandleActivateSequence = true;
                _handleActSeqCancelToken?.Cancel();
                return;
            }

            var cancelToken = new CancellationTokenSource();
            _handleActSeqCancelToken = cancelToken;

            try
            {
                await HandleActivatingSequenceWork(cancelToken.Token);
            }
            finally
            {
                // Clear the field only if it still holds this run's source, so the reference of a
                // run started later is not wiped.
                if (_handleActSeqCancelToken == cancelToken)
                {
                    _handleActSeqCancelToken = null;
                }

                cancelToken.Dispose();

                // The rerun starts after this pass has cleared its token, so it is not treated as
                // a concurrent request and is not cancelled straight away.
                if (_rerunHandleActivateSequence)
                {
                    _rerunHandleActivateSequence = false;
                    HandleActivatingSequenceExecute().RunAsync();
                }
            }
        }

        private async Task HandleActivatingSequenceWork(CancellationToken cancelToken)
        {
            var dataSourceList = DataSourcesToSequence.ToList();

            // now handle the scheduling of the dwells
            if (dataSourceList.Count <= Host.CellCount)
            {
                if (IsSequencingActive || _forceLoadNextActivate)
                {
                    await LoadAllDataSourcesAndDisableSequencing(dataSourceList, cancelToken);
                }
            }
            else
            {
                // With more sources than cells, a forced load (start or restart) first fills the
                // empty cells. After that a single dwell timer is started unless one is already
                // running.
                if (_forceLoadNextActivate)
                {
                    await PopulateEmptyCells(dataSourceList, cancelToken);
                }

                if (!IsSequencingActive)
                {
                    ScheduleNextSequence(false);
                    ScheduleNextAutoClose();
                }
            }
            // Consumed at the end of every pass, cancelled or not. A cancelled forced pass that
            // gets rerun therefore runs without the force flag.
            _forceLoadNextActivate = false;
        }

        /// <summary>
        /// Triggered when a datasource is removed from the tabmode
        /// </summary>
        /// <param name="dataSource">the datasource removed</param>
        public async Task OnDataSourceRemovedFromSequence(DataSourceModel dataSource, bool closeHostCell = true, bool checkCounts = true, int? removalIndex = null)
        {
            if (_isDisposed || !IsPlaying)
                return;

            bool dataSourceIndexAdjusted = false;

            // Callers that close the cell themselves pass false. The close is fired without
            // waiting for it.
            if (closeHostCell)
            {
                // Do not want to trigger the loading of an empty cell here in the case user is manually closing cells
                // in a sequence tab mode which can cause jitter as the cell is just open and removed two rapid;
                Host.CloseCell(dataSource).RunAsync();
            }

            UnsetDataSourceStreaming(dataSource);
            DateTime removed;
            _dataSourceAddedTimes.TryRemove(dataSource, out removed);

            // When the removed source was at or before the cursor, the cursor steps back by one,
            // so the source that followed it is not skipped. Stepping back from index 0 wraps to
            // 0, not to the end of the list.
            if (removalIndex.HasValue)
            {
                int currentDataSourceIndex = CurrentDataSourceIndex ?? 0;
                if (removalIndex.Value <= currentDataSourceIndex)
                {
                    CurrentDataSourceIndex = GetNextIndex(currentDataSourceIndex, listSize: DataSourcesToSequence.Count, increment: -1);
                    dataSourceIndexAdjusted = true;
                }
            }

            if (checkCounts)
            {
                HandleActivateSequencing();
            }

            // Runs after HandleActivateSequencing has been queued, which is delayed by one second.
            // Any cell freed by the removal is refilled right away from the sources not yet shown.
            await PopulateEmptyCells(DataSourcesToSequence.ToList(), CancellationToken.None);

            LogDebugWithID($"\"{dataSource.Name}\" removed from sequence: Datasource Count = {DataSourcesToSequence.Count}, Removal Index = {removalIndex}, Current Datasource Index = {CurrentDataSourceIndex}, Index Adjusted = {dataSourceIndexAdjusted}");
        }

        /// <summary>
        /// Loads all of the DataSources into cells. Because the DataSource list is large than the cell count,
        /// the DataSource that were not loaded into a cell should be closed without interfering with the sequence.
        /// </summary>
        private async Task LoadAllDataSourcesAndDisableSequencing(IList<DataSourceModel> dataSourceList, CancellationToken cancelToken)
        {
            CancelCurrentSequence();
            await PopulateAllDataSources(dataSourceList, cancelToken);
            LogDebugWithID($"All {dataSourceList.Count} datasource(s) loaded and sequence canceled.");
        }

        public void OnDwellTimeSpanChanged()
        {
            ScheduleNextSequence(cancelCurrentSequence: true);
        }

        public void OnAutoCloseTimeSpanChanged()
        {
            CancelAutoCloseTimer();

            if (_tabMode.AutoCloseMode == AutoCloseMode.TIMER_BASED)
            {
                ScheduleNextAutoClose();
            }
        }

        /// <summary>
        /// Gets the list of DataSources that is currently streaming in cells. If no DataSources that are streaming,
        /// it just returns an empty list instead of null.
        /// </summary>
        public IList<DataSourceModel> ActiveDataSources
        {
            // Ordered by cell index, so the list follows the layout order. It is empty, not null,
            // when nothing streams.
            get { return _cellDataSourceLinks.OrderBy(kvp => kvp.Key).Select(kvp => kvp.Value).ToList(); }
        }

        public bool IsSequencingActive
        {
            get { return _isSequencingActive; }
            set { Set(ref _isSequencingActive, value); }
        }

        /// <summary>
        /// Called to check if sequencing needs to start, and start it.
        /// </summary>
        private void ScheduleNextSequence(bool cancelCurrentSequence)
        {
            if (_isDisposed)
            {
                return;
            }

            if (!IsPlaying)
            {
                CleanupPausedSequence();
                return;
            }

            try
            {
                // Sequencing is needed only when there are more sources than cells. Any running
                // timer is cancelled so no cell is swapped.
                if (DataSourcesToSequence.Count <= Host.CellCount)
                {
                    // if there are not enough data sources to cover all of the cell, then no sequencing is required.
                    // in that case, always cancel the sequence to prevent any unwanted changes to layout
                    CancelCurrentSequence();
                    LogDebugWithID($"Next sequence was NOT scheduled: Datasource Count = {DataSourcesToSequence.Count}, Cell Count = {Host.CellCount}");
                    return;
                }

                // now handle the scheduling of the dwells
                if (IsSequencingActive)
                {
                    if (cancelCurrentSequence)
                    {
                        CancelCurrentSequence();
                    }
                    else
                    {
                        // do not do anything as we are already sequencing.
                        return;
                    }
                }

                IsSequencingActive = true;
                // The timer passes itself to the callback, so OnDwellTimerElapsed can reject
                // callbacks from timers that have been replaced.
                _dwellTimer = new DwellTimer(_schedulerFactory.GetUIScheduler(), _tabMode.DwellTimeSpan, t => OnDwellTimerElapsed(t).RunAsync());
                LogDebugWithID($"Next sequence scheduled: Due Time = {_tabMode.DwellTimeSpan}, Datasource Count = {DataSourcesToSequence.Count}, Cell Count = {Host.CellCount}");
            }
            catch (Exception ex)
            {
                Log.Error("Exception occurred while scheduling the next sequence.", ex);
                LogDebugWithID($"Null checks: DataSourcesToSequence={DataSourcesToSequence == null}; Host={Host == null}; _tabMode={_tabMode == null}; _isDisposed={_isDisposed}");
                throw;
            }
        }

        private async Task OnDwellTimerElapsed(DwellTimer source)
        {
            // Callbacks from a timer that has been replaced or cancelled are ignored. Only the
            // timer currently held in the field may advance the sequence.
            if (_isDisposed || _dwellTimer != source)
            {
                return;
            }

            if (IsSequencingActive && DataSourcesToSequence.Count > 0)
            {
                try
                {
                    //Going to force load when we increment, so lets karate the indexes first so coming out, the next ones are actually valid
                    IncrementIndices();

                    var fromCellIndex = CurrentCellIndex ?? 0;
                    var fromDataSourceIndex = CurrentDataSourceIndex ?? 0;
                    var dataSource = DataSourcesToSequence[fromDataSourceIndex];

                    // If the next source is the one shown on the previous dwell, skip one more
                    // source (the cell index stays put) so the cell visibly changes. For example,
                    // with 3 sources and 2 cells, the wraparound can otherwise repeat a source.
                    if (dataSource == _lastDwellDataSource)
                    {
                        LogDebugWithID($"Skipping cell index {fromCellIndex} because the datasource did not change.");
                        IncrementIndices(true, false);
                        fromDataSourceIndex = CurrentDataSourceIndex ?? 0;
                        dataSource = DataSourcesToSequence[fromDataSourceIndex];
                    }

                    LogDebugWithID($"Dwell time elapsed, loading next sequence: Cell Index = {fromCellIndex}, Datasource Index = {fromDataSourceIndex}, Datasource Count = {DataSourcesToSequence.Count}, Cell Count = {Host.CellCount}");
                    await LoadSingleCellAsync(fromCellIndex, dataSource, true);

                    _lastDwellDataSource = dataSource;
                }
                finally
                {
                    // The next dwell is always rescheduled, even when loading failed, so the
                    // rotation never stalls on one bad cell.
                    var lastDwellDataSource = _lastDwellDataSource;
                    ScheduleNextSequence(cancelCurrentSequence: true);
                    if (IsSequencingActive)
                    {
                        _lastDwellDataSource = lastDwellDataSource;
                    }
                }
            }
            else
            {
                // we still need to dispose the scheduled item to release the resources as we do not need this anymore
                _dwellTimer.Dispose();
                _dwellTimer = null;
            }
        }

        private void IncrementIndices(bool incDataSourceIndex = true, bool incCellIndex = true)
        {
            //Try not to go negative or above max
            if (incDataSourceIndex)
            {
                if (CurrentDataSourceIndex != null)
                {
                    CurrentDataSourceIndex = GetNextIndex(CurrentDataSourceIndex.Value, DataSourcesToSequence.Count);
                }
                else //Start at the very beginning
                {
                    CurrentDataSourceIndex = 0;
                }
            }

            if (incCellIndex)
            {
                if (CurrentCellIndex != null)
                {
                    CurrentCellIndex = GetNextIndex(CurrentCellIndex.Value, Host.CellCount);
                }
                else //Start at the very beginning
                {
                    CurrentCellIndex = 0;
                }
            }
        }

        /// <summary>
        /// Wraps to 0 on any step that goes outside 0..listSize-1, whichever direction it goes. For
        /// example, with listSize 4: 3 with increment +1 gives 0, and 0 with increment -1 also
        /// gives 0 rather than 3.
        /// </summary>
        private int GetNextIndex(int startIndex, int listSize, int increment = 1)
        {
            var inc = startIndex + increment;
            if (inc >= 0 && inc <= listSize - 1)
            {
                return inc;
            }

            return 0;
        }

        private async Task<bool> LoadSingleCellAsync(int cellIndex, DataSourceModel dataSource, bool allowSwap = false)
        {
            try
            {
                // before doind anything, make sure this datasource is not streaming already
                var existingIndex = Host.IsDataSourceStreaming(dataSource);
                if (existingIndex.HasValue && !allowSwap)
                {
                    LogDebugWithID($"Datasource \"{dataSource.Name}\" NOT loaded in cell index {cellIndex} because it is already streaming in cell index {existingIndex}.");
                    return false;
                }

                // An increment of 0 only clamps the index: a cell index at or beyond the current
                // cell count (after a layout shrink) falls back to 0.
                var layoutCellIndex = GetNextIndex(cellIndex, Host.CellCount, 0);

                //'Swappy Time'
                DataSourceModel streamingDataSource = null;

                // Swap: when the incoming source already shows elsewhere, the source currently in
                // the target cell moves into that old cell, so nothing disappears from view. If
                // the target cell is empty or holds the same source, the old cell is closed
                // instead.
                if (existingIndex.HasValue)
                {
                    var swapDataSourceID = Host.GetDataSourceIdByCellIndex(layoutCellIndex);

                    if (swapDataSourceID.HasValue())
                    {
                        streamingDataSource = DataSourcesToSequence
                            .FirstOrDefault(d => string.Equals(d.DataSourceID, swapDataSourceID));
                    }

                    if (streamingDataSource == dataSource)
                    {
                        streamingDataSource = null;
                    }

                }

                if (streamingDataSource != null)
                {
                    //Load the streaming datasource in the current cell before our dataSource
                    await LoadCell(existingIndex.Value, streamingDataSource);
                }
                else if (existingIndex.HasValue)
                {
                    //Otherwise close it before you load the new guy.
                    CloseCell(dataSource);
                }

                await LoadCell(layoutCellIndex, dataSource);

                if (streamingDataSource != null && _cellDataSourceLinks.Values.Contains(streamingDataSource))
                {
                    streamingDataSource.IsActiveInSequence = true;
                }
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }

            // Returns true even when an exception was logged or only a swap happened. Only the
            // already-streaming refusal returns false.
            return true;
        }

        private void CloseCell(DataSourceModel dataSource)
        {
            Host.CloseCell(dataSource);
            UnsetDataSourceStreaming(dataSource);
        }

        private async Task LoadCell(int cellIndex, DataSourceModel dataSource, bool wasSwap = false)
        {
            if (await Host.LoadCellAsync(cellIndex, dataSource))
            {
                SetDataSourceStreaming(cellIndex, dataSource);

                if (wasSwap)
                {
                    LogDebugWithID($"Datasource \"{dataSource.Name}\" swapped to cell index {cellIndex}.");
                }
                else
                {
                    LogDebugWithID($"Datasource \"{dataSource.Name}\" loaded in cell index {cellIndex}.");
                }
            }
        }

        /// <summary>
        /// Called when the cell count has changed in the layout for the tab.
        /// </summary>
        public void OnCellCountChanged()
        {
            HandleActivateSequencing();
        }

        #endregion

        /// <summary>
        /// Schedules auto closing of the earliest added datasource in sequence.
        /// </summary>
        private void ScheduleNextAutoClose()
        {
            if (_isDisposed || !IsPlaying)
                return;
            if (_tabMode.AutoCloseTimeSpan.Ticks > 0 && _tabMode.AutoCloseMode == AutoCloseMode.TIMER_BASED)
            {
                // if the auto close has already been scheduled then nothing should be done (let it go off before going on to the next one).
                if (_autoCloseScheduled == null)
                {
                    // Takes the entry with the earliest added time, since ConcurrentDictionary
                    // does not guarantee insertion order.
                    // HandleAutoClose still closes every entry that has expired, whichever one
                    // triggered it.
                    DataSourceModel firstAddedDataSource = _dataSourceAddedTimes.OrderBy(kvp => kvp.Value).Select(kvp => kvp.Key).FirstOrDefault();

                    // the object can be null becauseh this method will be called at every datasource removal so we should be aware of this condition and act accordingly.
                    DateTime dataSourceAddedTime;
                    if (firstAddedDataSource != null && _dataSourceAddedTimes.TryGetValue(firstAddedDataSource, out dataSourceAddedTime))
                    {
                        CancelAutoCloseTimer();
                        NextAutoCloseTime = dataSourceAddedTime.Add(_tabMode.AutoCloseTimeSpan);
                        // A deadline that has already passed is handled synchronously instead of
                        // being scheduled in the past.
                        if (NextAutoCloseTime <= DateTimeOffset.UtcNow)
                        {
                            OnAutoCloseTimerElapsed();
                        }
                        else
                        {
                            _autoCloseTokenSource = new CancellationTokenSource();
                            // Runs on the UI scheduler at an absolute time. The token lets
                            // CancelAutoCloseTimer stop a callback that has already been
                            // dispatched.
                            _autoCloseScheduled = _schedulerFactory.GetUIScheduler().Schedule(_autoCloseTokenSource.Token, NextAutoCloseTime.Value, (iScheduler, token) => OnAutoCloseTimerElapsed(token));
                            LogDebugWithID($"Next auto-close time scheduled {NextAutoCloseTime.Value.ToLocalTime()}");
                        }
                    }
                    else
                    {
                        NextAutoCloseTime = null;
                    }
                }
            }
            else
            {
                if (_autoCloseScheduled != null)
                {
                    CancelAutoCloseTimer();
                }
            }
        }

        /// <summary>
        /// Called when autoclose time elapses. This shall take care of switching to the next datasource in the list if it is not currently being seen by a cell.
        /// </summary>
        private Task OnAutoCloseTimerElapsed(CancellationToken? token = null)
        {
            if (_isDisposed || !IsPlaying || (token != null && token.Value.IsCancellationRequested))
            {
                // Returns a cancelled task when the token fired. A call with no token (the
                // immediate path from ScheduleNextAutoClose) reaching this branch while disposed
                // or paused has no token value to read.
                return Task.FromCanceled(token.Value);
            }

            try
            {
                HandleAutoClose();
                return Task.CompletedTask;
            }
            finally
            {
                // The timer is always cleared and rescheduled, even if HandleAutoClose throws, so
                // auto-close keeps running for the remaining sources.
                CancelAutoCloseTimer();
                ScheduleNextAutoClose();
            }
        }

        /// <summary>
        /// Handles AutoClose of Datasources
        /// </summary>
        private void HandleAutoClose()
        {
            // The expired set is copied to a list before the loop, because the removal calls below
            // change the dictionary.
            foreach (var ds in _dataSourceAddedTimes.Where(kvp => kvp.Value.Add(_tabMode.AutoCloseTimeSpan) <= DateTime.UtcNow).Select(kvp => kvp.Key).ToList())
            {
                _dataSourceAddedTimes.FindAndRemove(ds);
                Host.RemoveDataSourceFromSequence(ds);
                AlarmHost.AddDataSourceRemovalTime(ds.DataSourceID);
                LogDebugWithID($"Datasource {ds.Name} auto-closed.");
            }
        }

        public DateTimeOffset? NextAutoCloseTime
        {
            get { return _nextAutoCloseTime; }
            set { Set(ref _nextAutoCloseTime, value); }
        }


        public bool IsPlaying
        {
            get { return Host.IsPlaying; }
            set { Host.IsPlaying = value; }
        }

        #region Synchronous Population

        /// <summary>
        /// Populates the empty cells on the tab with datasources that have not been shown yet.
        /// </summary>
        /// <param name="dataSourceList"></param>
        /// <param name="cancelToken"></param>
        private async Task<Dictionary<int, DataSourceModel>> PopulateEmptyCells(IList<DataSourceModel> dataSourceList, CancellationToken cancelToken)
        {

            var loadedCellIndexes = new Dictionary<int, DataSourceModel>();

            int? nextEmptyCellIndex = 0;

            foreach (var dataSource in dataSourceList)
            {
                if (_isDisposed || cancelToken.IsCancellationRequested)
                {
                    break;
                }

                if (Host.IsDataSourceStreaming(dataSource).HasValue)
                {
                    continue;
                }

                // if no empty cell, then we do not have anything else to do. just break
                nextEmptyCellIndex = Host.GetNextEmptyCellIndex(nextEmptyCellIndex.Value);
                if (!nextEmptyCellIndex.HasValue)
                {
                    break;
                }

                // This is a legitimate unused cell, lets show our datasource here
                var cellIndex = await LoadInNextEmptyCell(dataSource, nextEmptyCellIndex);
                if (cellIndex.HasValue && !loadedCellIndexes.TryAdd(cellIndex.Value, dataSource))
                {
                    Log.Warn($"Failed to add {dataSource.Name} at index {cellIndex.Value}");
                }

            }

            LogDebugWithID($"{loadedCellIndexes.Count} empty cell(s) have been loaded.");
            return loadedCellIndexes;
        }

        /// <summary>
        /// Populates all of the cells one datasource at a time using the LoadSingleCell method
        /// </summary>
        /// <param name="dataSourceList"></param>
        /// <param name="cancelToken"></param>
        private async Task PopulateAllDataSources(IList<DataSourceModel> dataSourceList, CancellationToken cancelToken)
        {
            var loadedCellIndexes = await PopulateEmptyCells(dataSourceList, cancelToken);

            // The cursor is shared across sources, so each source takes the next cell that
            // PopulateEmptyCells did not already fill. Once the cells run out, the remaining
            // sources are skipped.
            int currentCellIndex = 0;  // initialize for the first cell index
            // loop through all of the dataSources
            foreach (var dataSource in dataSourceList)
            {
                if (_isDisposed || cancelToken.IsCancellationRequested)
                {
                    break;
                }

                // if it is already loaded, then go with the next one.
                if (loadedCellIndexes.Values.Contains(dataSource))
                {
                    continue;
                }

                // if the datasource is already streaming, we should not load it again as it can cause conflicts.
                if (Host.IsDataSourceStreaming(dataSource).HasValue)
                {
                    continue;
                }


                //Since we are loading a datasource, lets get our new cell index
                //We need a valid cell index so let go till we can setup our index)
                while (currentCellIndex <= Host.CellCount - 1)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        break;
                    }

                    if (loadedCellIndexes.Keys.Contains(currentCellIndex))
                    {
                        currentCellIndex++;
                    }
                    else
                    {
                        await LoadSingleCellAsync(currentCellIndex, dataSource);
                        currentCellIndex++;
                        break;
                    }
                }

            }
        }

        public void OnDataSourceAlreadyExistsInSequence(DataSourceModel dataSource)
        {
            UpdateDataSourceAddedTime(dataSource);
            HandleActivateSequencing();
        }

        /// <summary>
        /// print logs with identifying metadata
        /// </summary>
        private void LogDebugWithID(string msg,
                                  [CallerFilePath] string callerPath = "",
                                  [CallerMemberName] string callerMember = "",
                                  [CallerLineNumber] int callerLine = 0)
        {
            Log.Debug($"Sequence ID {_id}: {msg}", callerPath, callerMember, callerLine);
        }

        /// <summary>
        /// Called when the list of cells is changed, re-evaluate which datasources are streaming if any.
        /// </summary>
        /// <param name="newPositions">The new list of cells</param>
        public async void OnCellPositionsChanged(List<Dranetia.Phoenix.UI.Cell.CellViewModelBase> newPositions)
        {
            // Cell links are rebuilt from the new layout order, using position i as the cell
            // index. Cells that hold sources outside the sequence list are left unlinked.
            ClearAllDataSourcesStreaming();

            for (int i = 0; i < newPositions.Count; i++)
            {
                var cell = newPositions[i] as VideoCellViewModelBase;
                var cellDataSourceID = cell?.DataSource?.ID;
                if (cellDataSourceID.HasValue())
                {
                    var dataSouce = DataSourcesToSequence.FirstOrDefault(d => string.Equals(d.DataSourceID, cellDataSourceID));
                    if (dataSouce != null)
                    {
                        SetDataSourceStreaming(i, dataSouce);
                    }
                }
            }

            if (IsPlaying)
            {
                await PopulateEmptyCells(DataSourcesToSequence.ToList(), CancellationToken.None);
                HandleActivateSequencing();
            }
        }
        #endregion
    }
}
