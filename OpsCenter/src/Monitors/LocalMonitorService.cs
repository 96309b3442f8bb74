/*
 * Keeps this workstation's monitor windows and the repository's monitor records in step, in both
 * directions. Inbound, HandleModifyCellAsync applies a remote cell change to a local monitor: it
 * opens a window on that monitor if none exists, then loads, disconnects, seeks or plays a cell.
 * TryUpdateMonitorAsync and ValidateLocalMonitorConfiguration hand monitor settings to the mode
 * component. Outbound, messenger messages registered in the constructor cause current window
 * layouts and cell data sources to be written back to the repository records. The _oneAtATime
 * event, shared with the mode component, serializes cell modifications, while _loadingWindow and
 * _monitorUpdateInProgress keep outbound writes from echoing inbound work or an update already
 * running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Capabilities;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// A monitor counts as local here when its repository DeviceId equals the workstation id
    /// reported by the login manager; window lookups by monitor number are passed through to the
    /// mode component.
    /// </summary>
    public class LocalMonitorService : ILocalMonitorService
    {
        private readonly ILoginManager _loginManager;
        private readonly Phoenix.Shared.Util.ISecurityManager _securityManager;
        private readonly ISerRepository _repository;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly Phoenix.Interfaces.Log.ILogger _logger;
        private readonly MonitorConfigRepository _monitorConfigRepo;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Supplies monitor numbers, window and config lookups, and the actual monitor-record
        /// updates; it receives the same event and timeout as this class so it can take part in the
        /// same serialization.
        /// </summary>
        private readonly ILocalMonitorServiceComponent _modeComponent;
        /// <summary>
        /// Bound on the wait for _oneAtATime, also handed to the mode component.
        /// </summary>
        private static readonly TimeSpan LOCK_TIMEOUT = TimeSpan.FromSeconds(10);
        /// <summary>
        /// True from the start of window creation in HandleModifyCellAsync until that call
        /// finishes; the layout message handler and cell sync check it so a half-built window's
        /// state is not written back to the repository.
        /// </summary>
        private bool _loadingWindow;
        /// <summary>
        /// Raised while a layout publish or full sync runs; data-source-change messages are ignored
        /// while it is set, so cell changes caused by that update are not published again.
        /// </summary>
        private bool _monitorUpdateInProgress;
        /// <summary>
        /// Starts signaled, so the first WaitOne passes at once and resets it; each Set in a
        /// finally lets exactly one next waiter through.
        /// </summary>
        private readonly AutoResetEvent _oneAtATime = new AutoResetEvent(true);

        /// <summary>
        /// securityManager must not be null here because its Repository is read immediately; both
        /// messenger registrations use this instance as recipient and fire for every matching
        /// message sent after construction.
        /// </summary>
        public LocalMonitorService(ILoginManager loginManager, IWorkspaceManager workspaceManager,
            Phoenix.Shared.Util.ISecurityManager securityManager, Phoenix.Interfaces.Log.ILogger logger, MonitorConfigRepository monitorConfigRepo, IDispatcher dispatcher,
            ILocalMonitorServiceComponent modeComponent)
        {
            _loginManager = loginManager;
            _workspaceManager = workspaceManager;
            _securityManager = securityManager;
            _repository = securityManager.Repository;
            _logger = logger;
            _monitorConfigRepo = monitorConfigRepo;
            _dispatcher = dispatcher;
            _modeComponent = modeComponent;
            _modeComponent?.Initialize(_oneAtATime, LOCK_TIMEOUT);

            Messenger.Default.Register<UpdateMonitorsLayoutMessage>(this, ReceiveUpdateMonitorsMessage);
            Messenger.Default.Register<UpdateMonitorCellDataSourceMessage>(this, ReceiveUpdateMonitorCellDataSourceMessage);
        }

        /// <summary>
        /// Wraps a synchronous query in an already completed task; only ids of local monitors are
        /// returned.
        /// </summary>
        public Task<List<string>> GetMonitorIdsAsync()
        {
            return Task.FromResult(GetLocalMonitors().Select(m => m.Id).ToList());
        }

        /// <summary>
        /// Returns a lazy sequence, so the filter reruns each time it is enumerated; any null along
        /// the repository chain yields an empty sequence, and a null login manager gives a null id
        /// that matches only monitors with a null DeviceId.
        /// </summary>
        private IEnumerable<ISerMonitor> GetLocalMonitors()
        {
            string localId = _loginManager?.GetWorkstationId();
            return _repository?.Monitors?.Resources?.Where(m => m?.DeviceId == localId) ?? Enumerable.Empty<ISerMonitor>();
        }

        /// <summary>
        /// A user has moved a TabContainer.
        /// </summary>
        /// <param name="tabViewModelBase">the window who's layout just changed.</param>
        public async Task PublishSerMonitorLayoutUpdate(TabViewModelBase tabViewModelBase)
        {
            // Don't publish unless there is a security manager.
            if (_securityManager == null || tabViewModelBase == null || !tabViewModelBase.Capabilities.Cells.IsSupported)
            {
                // Tabs without cell support have no cell layout to publish.
                return;
            }

            // The local monitors are materialized before any await, so the mode component receives
            // a fixed snapshot.
            CellLayout layout = tabViewModelBase.Capabilities.Cells.CurrentLayout.ID.ToCellLayout();
            IList<ISerMonitor> localSerMonitors = GetLocalMonitors().ToList();
            MonitorConfig tabMonitorConfig = GetMonitorConfigForTabViewModel(tabViewModelBase);

            // Only tabs placed on a configured, numbered monitor are published.
            if (tabMonitorConfig== null || !tabMonitorConfig.MonitorNumber.HasValue)
            {
                return;
            }

            // Raised before the await so data-source messages triggered by the publish are
            // ignored; the finally lowers it even if the publish throws.
            _monitorUpdateInProgress = true;
            try
            {
                if (tabMonitorConfig.MonitorNumber != null)
                {
                    // The cached monitor records are refreshed only when the mode component
                    // reports true; false leaves the cache as it was.
                    if (await _modeComponent.PublishSerMonitorLayoutUpdate(tabMonitorConfig.MonitorNumber.Value, localSerMonitors, layout))
                    {
                        await _repository.Monitors.Refresh();
                    }
                }
                else
                {
                    Log.Debug("Unable to publish SerMonitor Layout Update as MonitorNumber was null");
                }
            }
            finally
            {
                _monitorUpdateInProgress = false;
            }
        }

        /// <summary>
        /// Called at MPP startup, to ensure all our monitor configurations are identical across MPP's
        /// </summary>
        public async Task<bool> ValidateLocalMonitorConfiguration()
        {
            // Each local monitor is resent with its own number as both old and new number, plus
            // its current layout string and name, so the mode component can reapply the stored
            // settings.
            IEnumerable<ISerMonitor> localMpps = GetLocalMonitors();

            // With no local monitors there is nothing to validate and the result is false.
            if (!localMpps.Any())
            {
                Trace.WriteLine("We have no local monitors");
                return false;
            }

            IList<Task<bool>> tasks = new List<Task<bool>>();

            foreach (ISerMonitor mpp in localMpps)
            {
                tasks.Add(_modeComponent.UpdateMonitorInternalAsync(mpp.Number, CellLayoutExtensions.ToString(mpp.Layout),
                    mpp.Number, mpp.Name));
            }

            // All updates run concurrently; if any task throws, this await rethrows and no bool is
            // returned. Otherwise the result is true only when every task returned true, e.g.
            // results true, false, true give false.
            await Task.WhenAll(tasks);

            // Determine if any tasks failed
            return !tasks.Any(t => !t.Result);
        }

        /// <summary>
        /// Requests for another device or without a monitor number are ignored; a non-numeric
        /// cellIndex throws before the lock is taken, so that exception reaches the caller.
        /// cellIndex is 1-based: "3" selects the cell view model at position 2.
        /// </summary>
        public async Task HandleModifyCellAsync(string deviceId, string cellIndex, string monitorId, int? monitorNumber,
            string monitorName, string newDataSourceId, string newSpeed, string newTime, bool forceAcceptance = false)
        {
            if (deviceId != _loginManager.GetWorkstationId())
            {
                Trace.WriteLine("Device Id does not match workstation Id");
                return;
            }

            if (!monitorNumber.HasValue)
            {
                return;
            }

            int parsedCellIndex;
            if (!int.TryParse(cellIndex, out parsedCellIndex))
            {
                throw new ArgumentOutOfRangeException("cellIndex not an int");
            }

            try
            {
                // The wait sits inside the try so the finally's Set runs on every exit path,
                // including the early returns below.
                _oneAtATime.WaitOne(LOCK_TIMEOUT);
                TabViewModelBase tabViewModel = GetTabViewModelForMonitorNumber(monitorNumber);

                // With no window and no new source there is nothing to clear or load, so no window
                // is opened.
                if (tabViewModel == null && string.IsNullOrEmpty(newDataSourceId))
                {
                    return;
                }

                // forceAcceptance bypasses the mode component's veto; otherwise a false answer
                // drops the request.
                if (!forceAcceptance && !await _modeComponent.AcceptMonitorCellModification(monitorNumber))
                {
                    return;
                }

                if (tabViewModel == null)
                {
                    // Set before creating the window so layout and cell messages raised by the new
                    // window do not overwrite repository records mid-load; the finally resets it.
                    _loadingWindow = true;
                    tabViewModel = await CreateWindowOnMonitor(monitorNumber);
                    if (tabViewModel == null)
                    {
                        Log.Debug("Unable to create new TabWindow for modify cell event");
                        return;
                    }
                }

                // Only a TabViewModel can be modified here; other TabViewModelBase kinds fall
                // through without change.
                if (tabViewModel is TabViewModel localVM)
                {
                    // Awaiting LoadingTask ensures CellViewModels is populated, since a window
                    // created through CreateWindowAtPlace returns before its loading finishes.
                    await localVM.LoadingTask;
                    // Converts the 1-based index to a position; an index of 0 or beyond the cell
                    // count gives null, which is logged before returning.
                    CellViewModelBase cellViewModel = localVM.CellViewModels.ElementAtOrDefault(parsedCellIndex - 1);
                    if (cellViewModel == null)
                    {
                        _logger.Info("Could not locate cell.");
                        return;
                    }

                    double parsedNewSpeed;
                    // Speed and time are optional; an unparsable or empty string simply means that
                    // value was not sent.
                    bool hasNewSpeed = double.TryParse(newSpeed, out parsedNewSpeed);

                    DateTime parsedNewTime;
                    bool hasNewTime = DateTime.TryParse(newTime, out parsedNewTime);
                    // In case they didn't come through as UTC. It is likely most of them will not have kind set.
                    if (hasNewTime && parsedNewTime.Kind != DateTimeKind.Utc)
                    {
                        parsedNewTime = parsedNewTime.ToUniversalTime();
                    }
                    // When seek and speed are set, they MUST come in one at a time, and seek must come first. 
                    if (newDataSourceId.HasValue())
                    {
                        // Without a parsable time no playback state is built and LoadVideo
                        // receives null.
                        DateTime? startTime = hasNewTime ? parsedNewTime : (DateTime?)null;

                        ISerPlaybackState playbackState = null;
                        if (startTime != null)
                        {
                            playbackState = new SerPlaybackState
                            {
                                PlayParameter =
                                    new Phoenix.DataTypes.Streaming.PlayParameter
                                    {
                                        Speed = hasNewSpeed ? parsedNewSpeed : 1d,
                                        Anchor = NodaTime.Instant.FromDateTimeUtc(startTime.Value)
                                    },
                                Timestamp = startTime.Value
                            };
                            // A window of 30 minutes either side of the start time: a start of
                            // 12:00 UTC gives a range of 11:30 to 12:30 and a scope of 60 minutes;
                            // speed defaults to 1 when none was parsed.
                            var windowSizeInMinutes = 30.0;
                            playbackState.StartRange = startTime.Value.AddMinutes(windowSizeInMinutes * -1);
                            playbackState.EndRange = startTime.Value.AddMinutes(windowSizeInMinutes);
                            playbackState.PlaybackScopeInMinutes = windowSizeInMinutes * 2;
                            playbackState.VcrMode = VcrMode.Playback;
                            // Initiated records the current UTC time at which this playback
                            // request was built.
                            playbackState.PlayParameter.Initiated = NodaTime.Instant.FromDateTimeUtc(DateTime.Now.ToUniversalTime());
                            playbackState.Speed = playbackState.PlayParameter.Speed;
                        }

                        await localVM.LoadVideo(
                            cellViewModel, 
                            newDataSourceId, 
                            false,
                            false, 
                            playbackState);
                        cellViewModel = localVM.CellViewModels.ElementAtOrDefault(parsedCellIndex - 1);
                    }
                    else if (!hasNewTime && !hasNewSpeed)
                    {
                        // A request with no source, no time and no speed clears the cell.
                        await cellViewModel.ExecuteDisconnectCommand();
                    }
                    else if (!cellViewModel.CellInfo.IsInSyncGroup)
                    {
                        // Only reached for cells outside a sync group, whose requests are
                        // otherwise ignored; when both values were parsed, the seek is awaited
                        // before play starts.
                        if (hasNewTime)
                        {
                            await cellViewModel.PlaybackManager.Seek(parsedNewTime);
                        }

                        if (hasNewSpeed)
                        {
                            await cellViewModel.PlaybackManager.Play(parsedNewSpeed, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller sees a completed task.
                _logger.Exception("Error updating monitor cell.", ex);
            }
            finally
            {
                _loadingWindow = false;
                // Released on every path, including early returns after the wait.
                _oneAtATime.Set();
            }
        }

        /// <summary>
        /// Only to be used to create the Landing WorkspaceWindows.  The LoadingTask of the viewmodel has not been awaited.
        /// </summary>
        /// <param name="serTab">the SerTab to load into the new TabWindow</param>
        /// <param name="placementRect">the bounds of the new tab container</param>
        /// <returns>the selected TabViewModelBase of the new TabWindow</returns>
        private TabViewModelBase CreateWindowAtPlace(ISerTab serTab, Rect placementRect)
        {
            // Returns null when the workspace manager's result is not a Window.
            TabViewModelBase retVal = null;

            Window result = _workspaceManager.OpenNewTabWindow(serTab, placementRect, true, LaunchContentSourceTriggerType.LOCAL_MONITOR_SERVICE) as Window;

            if (result != null)
            {
                // The new window's selected tab view model, or null when its tab container is
                // absent.
                retVal = (result.DataContext as TabWindowViewModel).TabCVM?.SelectedTabViewModel;
            }

            return retVal;
        }

        private async Task<TabViewModelBase> CreateWindowOnMonitor(int? monitorNumber)
        {
            TabViewModelBase tabViewModel = null;

            if (!monitorNumber.HasValue)
            {
                return null;
            }

            // Prefers the first repository record with this number, falling back to a local
            // monitor with the same number.
            ISerMonitor tabMonitor = (await _repository.Monitors.GetMonitorsAsync(monitorNumber.Value))?.FirstOrDefault();

            if (tabMonitor == null)
            {
                // Or let's just use the first on this MPP
                tabMonitor = GetLocalMonitors().FirstOrDefault(m => m.Number == monitorNumber);
            }

            if (tabMonitor == null)
            {
                Log.Warn($"Error locating monitor with monitor number {monitorNumber}.");
                return null;
            }

            // The monitor's stored layout selects the predefined layout definition whose tab is
            // opened.
            CellLayout layout = tabMonitor.Layout;

            TabDefinitionModel tabDef = _workspaceManager.PredefinedLayoutDefinitions.FirstOrDefault(ld => ld.LayoutID.ToCellLayout() == layout);
            ISerTab serTab = tabDef.Tab;
            // Placement comes from the local monitor config; with no match, GetRectForMonitor
            // yields an empty rect at the origin.
            MonitorConfig matchedMonitorConfig = _monitorConfigRepo.MonitorConfigCollection.FirstOrDefault(mc => mc.MonitorNumber == monitorNumber);
            Rect rect = GetRectForMonitor(matchedMonitorConfig);

            // The window is built through the dispatcher and the closure assigns tabViewModel; the
            // method returns whatever was assigned when Dispatch returns, and
            // HandleModifyCellAsync treats null as failure.
            _dispatcher.Dispatch(() =>
            {
                tabViewModel = CreateWindowAtPlace(serTab, rect);
            });

            return tabViewModel;
        }

        /// <summary>
        /// A union of logic from the old monitors plugin and limited logic from the self 
        /// publish logic related to only doing basic updates as restricted by specs.
        /// </summary>
        /// <param name="serMonitor">the Monitor to update</param>
        /// <param name="cellLayout">the layout type, eg Single</param>
        /// <param name="newMonitorNumber">the new monitor number</param>
        /// <param name="newMonitorName">the new monitor name</param>
        /// <param name="oldMonitorNumber">the old moniotr number</param>
        public async Task TryUpdateMonitorAsync(ISerMonitor serMonitor, 
                                                string cellLayout, 
                                                int? newMonitorNumber, 
                                                string newMonitorName, 
                                                int? oldMonitorNumber)
        {
            // Acts only for monitors owned by this workstation.
            Trace.WriteLine($"layout: {cellLayout} number: {newMonitorNumber} name: {newMonitorName}");

            ISerDevice device = await serMonitor.GetDeviceAsync();

            if (_loginManager.GetWorkstationId() != device.Id)
            {
                Trace.WriteLine("Device Id does not match workstation Id");
                return;
            }

            // A null old number defaults to the monitor's current number, so the mode component
            // can find the record being renumbered or renamed.
            if (!oldMonitorNumber.HasValue)
            {
                oldMonitorNumber = serMonitor.Number;
            }

            await _modeComponent.UpdateMonitorInternalAsync(oldMonitorNumber, cellLayout, newMonitorNumber, newMonitorName);
        }

        /// <summary>
        /// Pass-through to the mode component, which owns the mapping from monitor numbers to
        /// windows.
        /// </summary>
        public TabViewModelBase GetTabViewModelForMonitorNumber(int? monitorNumber)
        {
            return _modeComponent.GetTabViewModelForMonitorNumber(monitorNumber);
        }

        private MonitorConfig GetMonitorConfigForTabViewModel(TabViewModelBase tabViewModel)
        {
            return _modeComponent.GetMonitorConfigForTabViewModel(tabViewModel);
        }

        public TabContainerViewModelBase GetTabContainerViewModelForMonitorNumber(int? monitorNumber)
        {
            return _modeComponent.GetTabContainerViewModelForMonitorNumber(monitorNumber);
        }

        /// <summary>
        /// A null config gives an empty rect at the origin; TopLeft is truncated toward zero by the
        /// int casts, e.g. X 1919.7 becomes 1919, while width and height pass through unchanged.
        /// </summary>
        public static Rect GetRectForMonitor(MonitorConfig monitorConfig)
        {
            if (monitorConfig == null)
            {
                return new Rect(0, 0, 0, 0);
            }

            return new Rect((int)monitorConfig.TopLeft.X, (int)monitorConfig.TopLeft.Y, monitorConfig.Width,
                monitorConfig.Height);
        }

        /// <summary>
        /// A null monitor number also matches configs whose MonitorNumber is null, since nullable
        /// equality treats two nulls as equal.
        /// </summary>
        public Rect GetRectForMonitorNumber(int? monitorNumber)
        {
            return GetRectForMonitor(_monitorConfigRepo.MonitorConfigCollection.FirstOrDefault(mc => mc.MonitorNumber == monitorNumber));
        }

        /// <summary>
        /// Locality here means having an entry in the monitor config repository, unlike
        /// GetLocalMonitors, which compares repository DeviceIds.
        /// </summary>
        public bool IsLocalMonitor(int? monitorNumber)
        {
            return _monitorConfigRepo.MonitorConfigCollection.Any(mc => mc.MonitorNumber == monitorNumber);
        }

        /// <summary>
        /// Entry point when a monitor layout has changed.
        /// </summary>
        /// <param name="message">The message sent with MonitorNumber</param>
        private async void ReceiveUpdateMonitorsMessage(UpdateMonitorsLayoutMessage message)
        {
            try
            {
                if (!_workspaceManager.IsWorkspaceLoading && !_loadingWindow)
                {
                    await UpdateSerMonitorsLayoutToMatchReality();
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Entry point when a tab changed the data source. Specifically, a single live source was changed.
        /// This is to inform the ser repository a source has changed. this.TabViewModel.MonitorNumber
        /// </summary>
        /// <param name="message">The message sent with DataSourceId</param>
        private void ReceiveUpdateMonitorCellDataSourceMessage(UpdateMonitorCellDataSourceMessage message)
        {
            // The async lambda is started and not awaited, so the handler returns at once; the
            // flags are read when the task runs, and errors inside it are logged rather than
            // thrown.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    if (!_monitorUpdateInProgress && !_loadingWindow)
                    {
                        TabViewModelBase tabViewModel = message.TabViewModel as TabViewModelBase;
                        if (tabViewModel != null)
                        {
                            MonitorConfig monitorConfig = GetMonitorConfigForTabViewModel(tabViewModel);

                            if (monitorConfig != null && monitorConfig.MonitorNumber.HasValue)
                            {
                                // message.Index is passed through unchanged as the 1-based cell
                                // index.
                                await UpdateSerMonitorCell(monitorConfig.MonitorNumber.Value, message.DataSourceId, message.Index);
                            }
                            else
                            {
                                Log.Debug("Unable to Update SerMonitorCell as MonitorNumber was null");
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.DebugException(e);
                }
            });
        }


        /// <summary>
        /// Walks the currently open windows for each monitor, and if the window id does not match the one on the SerMon
        /// it corrects the representation in our ser
        /// </summary>
        private async Task UpdateSerMonitorsLayoutToMatchReality()
        {
            try
            {
                // Raised for the whole pass so data-source messages produced during it are
                // ignored; an exception aborts the remaining monitors and is logged.
                _monitorUpdateInProgress = true;
                List<int?> monitorInts = _modeComponent.GetMonitorNumbers();

                foreach (var monitorInt in monitorInts)
                {
                    if (monitorInt != null)
                    {
                        TabContainerViewModelBase container = GetTabContainerViewModelForMonitorNumber(monitorInt);
                        TabViewModelBase viewModel = container?.SelectedTabViewModel;

                        if (viewModel != null)
                        {
                            if (viewModel.Capabilities.Cells.IsSupported)
                            {
                                CellLayout layout = viewModel.Capabilities.Cells.CurrentLayout.ID.ToCellLayout();
                                // Tabs with cell support publish their current layout; a monitor
                                // wall tab always publishes Quad3X3.
                                await UpdateSerMonitorWithLayout(monitorInt.Value, layout);
                            }
                            else if (viewModel is Tab.MonitorWallTab.MonitorWallTabViewModel)
                            {
                                // always send 3x3 layout with wall events, until schema supports different layouts for 
                                // wall vs monitors
                                await UpdateSerMonitorWithLayout(monitorInt.Value, CellLayout.Quad3X3);
                            }
                        }

                        // Runs even when no window is open on the monitor, so the cell records of
                        // an empty monitor are cleared.
                        await UpdateSerMonitorCellsToMatchReality(monitorInt);
                    }
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            finally
            {
                _monitorUpdateInProgress = false;
            }
        }

        /// <summary>
        /// Ensures that the SerCells for each SerMonitor match the reality of a monitor's tab
        /// </summary>
        /// <param name="monitorInt">the monitor to lookup.</param>
        /// <returns>nada</returns>
        private async Task UpdateSerMonitorCellsToMatchReality(int? monitorInt)
        {
            // With no window for the monitor, every cell record that has a source is cleared
            // unless a window is being created. Otherwise each record cell is matched by index:
            // record Index is 1-based and the cell definition 0-based, so record cell 1 pairs with
            // definition 0. Saves happen only when the values differ, and record cells with no
            // matching view model are left unchanged.
            if (!monitorInt.HasValue)
            {
                return;
            }

            TabViewModelBase tabViewModel = GetTabViewModelForMonitorNumber(monitorInt);

            IEnumerable<ISerMonitor> sermons = await _repository.Monitors.GetMonitorsAsync(monitorInt.Value);
            foreach (var sermon in sermons)
            {
                foreach (var sercell in sermon.Cells)
                {
                    if (tabViewModel == null)
                    {
                        if (!_loadingWindow && !string.IsNullOrEmpty(sercell.DataSourceId))
                        {
                            sercell.DataSourceId = null;
                            await sercell.SaveAsync();
                        }
                    }
                    else
                    {
                        CellViewModelBase cellVM = tabViewModel.Capabilities.Cells?.CellViewModels?
                            .FirstOrDefault(cvm => cvm.CellDefinition.Index == (uint)(sercell.Index - 1));

                        if (cellVM != null && sercell.DataSourceId != cellVM.CellInfo.DataSourceID)
                        {
                            sercell.DataSourceId = cellVM.CellInfo.DataSourceID;
                            await sercell.SaveAsync();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates a ser monitor cell for a given monitor.
        /// </summary>
        /// <param name="monitorNumber">The monitor number of the monitor to update.</param>
        /// <param name="dataSourceId">The data source id to set.</param>
        /// <param name="index">The index to target (1-16)</param>
        /// <returns>Nada</returns>
        private async Task UpdateSerMonitorCell(int monitorNumber, string dataSourceId, int index)
        {
            try
            {
                IEnumerable<ISerMonitor> sermons = await _repository.Monitors.GetMonitorsAsync(monitorNumber);
                foreach (var sermon in sermons)
                {
                    // An index beyond the cell count of any record ends the whole update,
                    // including records not yet visited.
                    if (index > sermon.Cells.Length)
                    {
                        return;
                    }
                    var sercell = sermon.Cells.FirstOrDefault(cell => cell.Index == index);

                    // Saves only when the value differs; a null dataSourceId clears the cell.
                    if (sercell != null && sercell.DataSourceId != dataSourceId)
                    {
                        sercell.DataSourceId = dataSourceId;
                        await sercell.SaveAsync();
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                // Both failure kinds are logged and not rethrown, so the message handler never
                // sees them.
                Log.DebugException(e);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Updates the SerMonitor for a given monitorInt with a CellLayout.
        /// </summary>
        /// <param name="monitorInt">The monitor number.</param>
        /// <param name="layout">The layout to set /null</param>
        /// <returns>Nada</returns>
        private async Task UpdateSerMonitorWithLayout(int monitorInt, CellLayout layout)
        {
            // Every record with this number receives the layout, and records already matching are
            // not saved again.
            IEnumerable<ISerMonitor> sermons = await _repository.Monitors.GetMonitorsAsync(monitorInt);
            foreach (var sermon in sermons)
            {
                if (layout != sermon.Layout)
                {
                    sermon.Layout = layout;
                    await sermon.SaveAsync();
                }
            }
        }

        /// <summary>
        /// Same lookup as GetRectForMonitorNumber without the conversion; returns null when no
        /// config matches.
        /// </summary>
        public MonitorConfig GetMonitorConfigForMonitorNumber(int? monitorNumber)
        {
            return _monitorConfigRepo.MonitorConfigCollection.FirstOrDefault(mc => mc.MonitorNumber == monitorNumber);
        }
    }
}
