/*
 * Drives a tab that shows one selected monitor wall and accepts drag-and-drop of data sources or
 * spot tab definitions onto its monitors and cells. Loading fetches the walls from the monitor
 * wall manager and then restores a selection: the current wall, the tab definition's saved wall,
 * or the first wall. Selecting a wall makes the manager populate cell layouts for each positioned
 * monitor. DragOver decides whether a drop is accepted and records the payload kind on the drop
 * info, and Drop reads that kind to route the data. Data sources go one per cell through the local
 * or remote monitor service, wrapping around the monitor's cells; tab definitions go to the
 * manager as a layout update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using GongSolutions.Wpf.DragDrop;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Tab.Capabilities;
using Dranetia.Phoenix.UI.Tab.MonitorWallTab.Capabilities;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Tab;
using MonitorModel = Dranetia.Phoenix.Common.Model.MonitorModel;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab
{
    public class MonitorWallTabViewModel : TabViewModelBase, IDropTarget
    {
        #region Fields

        /// <summary>
        /// Supplies the monitor walls, fills in cell layouts and applies layouts from dropped tab
        /// definitions.
        /// </summary>
        private readonly IMonitorWallManager _monitorWallManager;
        /// <summary>
        /// Only its four-up layout is used here, for opening items and plugins.
        /// </summary>
        private readonly ITabLayoutManager _tabLayoutManager;
        /// <summary>
        /// Receives data source pushes for monitors that are not local.
        /// </summary>
        private readonly IRemoteMonitorService _remoteMonitorService;
        /// <summary>
        /// Decides whether a monitor number is local and modifies cells on local monitors.
        /// </summary>
        private readonly ILocalMonitorService _localMonitorService;
        /// <summary>
        /// Notified at the end of every load attempt, including failed ones.
        /// </summary>
        private readonly IWorkspaceManager _workspaceManager;
        /// <summary>
        /// Supplies the workstation id for modifying cells on local monitors.
        /// </summary>
        private readonly UI.Login.ILoginManager _loginManager;
        private MonitorWallModel _selectedMonitorWall;
        private IList<MonitorWallModel> _availableMonitorWalls;
        /// <summary>
        /// Together with _isLoading this gates RefreshCommand: refresh is possible only after a
        /// first load has finished and while no load is running.
        /// </summary>
        private bool _monitorWallsLoaded;
        private bool _isLoading;
        #endregion Fields

        #region Constructor

        public MonitorWallTabViewModel(MonitorWallTabEnvironment tabEnvironment) : base(tabEnvironment)
        {
            _monitorWallManager = tabEnvironment.MonitorWallManager;
            _tabLayoutManager = tabEnvironment.LayoutManager;
            _remoteMonitorService = tabEnvironment.RemoteMonitorService;
            _localMonitorService = tabEnvironment.LocalMonitorService;
            _monitorWallsLoaded = false;
            _workspaceManager = tabEnvironment.WorkspaceManager;
            _loginManager = tabEnvironment.LoginManager;
            // The can-execute predicate reads the two flags, whose setters raise CanExecuteChanged
            // so that the button state follows them.
            RefreshCommand = new AsyncDelegateCommand(ExecuteRefreshCommand,
                                                      () => MonitorWallsLoaded && !IsLoading);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// The status bar tab name
        /// </summary>
        public override string DisplayName => _selectedMonitorWall?.Name ?? PhoenixStrings.MonitorWallLabel;

        /// <summary>
        /// Determines if the tab supports the use of a TabDefinition
        /// </summary>
        public override ITabDefinitionModel TabDefinition { get; set; }

        /// <summary>
        /// Always false, so this tab never reports a selected cell.
        /// </summary>
        public override bool HasSelectedCell => false;

        public IAsyncCommand RefreshCommand { get; }

        public MonitorWallModel SelectedMonitorWall
        {
            get { return _selectedMonitorWall; }
            set
            {
                // Runs only on an actual change: DisplayName depends on the selection, and the new
                // wall's monitors get their cell layouts; setting null restores the default label
                // and populates nothing.
                if (Set(ref _selectedMonitorWall, value))
                {
                    NotifyPropertyChanged(nameof(DisplayName));
                    PopulateCellLayouts(_selectedMonitorWall);
                }
            }
        }

        /// <summary>
        /// Skips positions without a monitor and passes each remaining monitor to the manager one
        /// at a time, synchronously.
        /// </summary>
        private void PopulateCellLayouts(MonitorWallModel monitorWall)
        {
            if (monitorWall == null)
            {
                return;
            }
            foreach (var monitor in monitorWall.Positions.Where(m => m.Monitor != null))
            {
                _monitorWallManager.PopulateCellLayouts(monitor.Monitor);
            }
        }

        /// <summary>
        /// Replaced as a whole on each load; the private setter means only loading changes it.
        /// </summary>
        public IList<MonitorWallModel> AvailableMonitorWalls
        {
            get { return _availableMonitorWalls; }
            private set { Set(ref _availableMonitorWalls, value); }
        }

        public bool MonitorWallsLoaded
        {
            get { return _monitorWallsLoaded; }
            set
            {
                if (Set(ref _monitorWallsLoaded, value))
                {
                    RefreshCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }

            set
            {
                if (Set(ref _isLoading, value))
                {
                    RefreshCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #endregion Properties

        #region Methods

        protected override TabCapabilities InitializeCapabilities()
        {
            return new MonitorWallTabCapabilities(this);
        }

        /// <summary>
        /// Selection priority is: the current selection, then the wall whose MultiSystemUniqueId
        /// matches the tab definition's saved id, then the first available wall.
        /// </summary>
        protected override async Task LoadTabAsyncInternal(CancellationToken cancellationToken)
        {
            // Captured before the list is replaced, so a refresh can keep the current selection.
            var monitorWall = SelectedMonitorWall;

            IsLoading = true;

            try
            {
                // If this throws, the finally block still marks the walls loaded and notifies the
                // workspace manager, but the exception propagates and the selection stays
                // unchanged.
                AvailableMonitorWalls = await _monitorWallManager.GetMonitorWalls();

                if (monitorWall == null)
                {
                    // Either the tab definition or its Tab may be null, which leaves the id null.
                    var selectedMonitorWallId = TabDefinition?.Tab?.SelectedMonitorWallId;

                    if (selectedMonitorWallId.HasValue())
                    {
                        // Uses an ordinal comparison; when nothing matches, the code falls through
                        // to the first wall.
                        monitorWall = AvailableMonitorWalls.FirstOrDefault(mw => string.Equals(mw.MultiSystemUniqueId, selectedMonitorWallId));
                    }

                    if (monitorWall == null)
                    {
                        // This is null when no walls exist, and RestoreSelection then clears the
                        // selection.
                        monitorWall = AvailableMonitorWalls.FirstOrDefault();
                    }
                }

                // A wall just taken from the new list is found by Contains inside
                // RestoreSelection.
                RestoreSelection(monitorWall);
            }
            finally
            {
                // Set before IsLoading is cleared; both setters re-evaluate RefreshCommand, so
                // refresh becomes available once the first load ends.
                MonitorWallsLoaded = true;
                IsLoading = false;
                // Runs on every load attempt, whether it succeeded or failed.
                _workspaceManager.MonitorWallTabViewModelActivated(this);
            }
        }

        /// <summary>
        /// Attempts to restore the <paramref name="monitorWall" /> selection
        /// if the monitor wall contains a matching record. Otherwise, we
        /// default to null.
        /// </summary>
        /// <param name="monitorWall">The monitor wall model instance we want to restore.</param>
        private void RestoreSelection(MonitorWallModel monitorWall)
        {
            // Stays null when the given wall is null or has no counterpart, so a missing wall
            // clears the selection instead of leaving a stale one.
            MonitorWallModel match = null;

            if (monitorWall != null)
            {
                // If the fresh list holds different instances, the earlier selection is matched by
                // its Id below instead.
                if (AvailableMonitorWalls.Contains(monitorWall))
                {
                    match = monitorWall;
                }
                else if (monitorWall?.Id.HasValue() == true)
                {
                    // Ordinal comparison of Ids; the first wall with an equal Id wins.
                    match = AvailableMonitorWalls.FirstOrDefault(m => string.Equals(m.Id, monitorWall.Id));
                }
            }

            SelectedMonitorWall = match;
        }

        /// <summary>
        /// Runs the same load with no cancellation token; because a selection already exists, the
        /// load keeps it when it can still be matched.
        /// </summary>
        private Task ExecuteRefreshCommand()
        {
            return LoadTabAsyncInternal(default(CancellationToken));
        }

        /// <summary>
        /// Reloading does nothing; the refresh command is what fetches the walls again.
        /// </summary>
        protected override Task ReloadTabAsyncInternal() => Task.CompletedTask;

        /// <summary>
        /// Items open in the tab's four-up layout through the base class helper.
        /// </summary>
        public override void OpenItems(List<IDataSourceStartInfo> launchContents, bool isSelected = false)
        {
            OpenItemsInternal(launchContents, isSelected, _tabLayoutManager.FourUpLayout);
        }

        /// <summary>
        /// Plugins also open in the four-up layout.
        /// </summary>
        public override void OpenPlugin(Interfaces.Plugins.IPluginStartInfo plugin, bool isSelected = false)
        {
            OpenPluginInternal(plugin, isSelected, _tabLayoutManager.FourUpLayout);
        }

        /// <summary>
        /// There is nothing to release on unload.
        /// </summary>
        public override Task UnloadTabAsync() => Task.CompletedTask;

        public override void SavedDefinitionChanged()
        {
            // not relevant
        }

        public override void OnSaved()
        {
            // not relevant
        }

        /// <summary>
        /// Reports the window-manager layout, consistent with DoesCurrentLayoutMatch below.
        /// </summary>
        public override Serenity.Enums.CellLayout GetCellLayout()
        {
            return Serenity.Enums.CellLayout.WindowManager;
        }

        public override void ChangeLayout(Serenity.Interfaces.Custom.LayoutType layoutType)
        {
            // Cannot change the layout for the Monitor Wall Tab at this time. It will either have no monitor wall,
            // or have a monitor wall selected.
        }

        public override void HandleKeyStroke(Key key)
        {
            // Cannot resolve a key stroke for the Monitor Wall Tab.
        }

        /// <summary>
        /// True only for WindowManager, the one layout this tab reports.
        /// </summary>
        public override bool DoesCurrentLayoutMatch(Serenity.Interfaces.Custom.LayoutType layoutType)
        {
            return layoutType == Serenity.Interfaces.Custom.LayoutType.WindowManager;
        }

        /// <summary>
        /// Gives Copy when accepted and None otherwise; a drop info that is not a
        /// MonitorViewerDropInfo becomes null through the cast and is rejected.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            var effects = DragDropEffects.None;

            if (AcceptsDrop(dropInfo as MonitorViewerDropInfo))
            {
                effects = DragDropEffects.Copy;
            }

            dropInfo.Effects = effects;
        }

        /// <summary>
        /// Besides answering, it records on the drop info which payload kind it found, and Drop
        /// relies on those flags.
        /// </summary>
        private bool AcceptsDrop(MonitorViewerDropInfo dropInfo)
        {
            if (dropInfo == null || SelectedMonitorWall == null) return false;

            // A target needs at least a monitor or a cell.
            if (dropInfo.Monitor == null && dropInfo.MonitorCell == null) return false;

            // Monitors that use the WindowManager layout do not take drops. This is skipped
            // when only a cell was given.
            if (dropInfo.Monitor != null &&
                Enum.TryParse(dropInfo.Monitor.Layout, out Serenity.Interfaces.Custom.LayoutType layoutType) &&
                layoutType == Serenity.Interfaces.Custom.LayoutType.WindowManager)
            {
                return false;
            }

            // Only IDataObject payloads are inspected.
            if (!(dropInfo.Data is IDataObject dataObject))
            {
                return false;
            }

            // Data sources take precedence: when both kinds are present, only PayloadIsDataSources
            // is set.
            if (GetDraggedDataSources(dataObject)?.Any() == true)
            {
                dropInfo.PayloadIsDataSources = true;
                return true;
            }

            // Tab definitions need a monitor, so a drop that names only a cell rejects them.
            if (dropInfo.Monitor != null && GetDraggedTabDefinition(dataObject) != null)
            {
                dropInfo.PayloadIsTabDefinition = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lazy iterator: nothing is read from the data object until it is enumerated, and it
        /// yields nothing for content that is not valid launch content.
        /// </summary>
        private IEnumerable<IDataSourceStartInfo> GetDraggedDataSources(IDataObject dataObject)
        {
            if (LaunchContentExtensions.IsValidLaunchContent(dataObject))
            {
                var dropPackage = LaunchContentExtensions.GetDropPayload(dataObject);

                foreach (var dataSourceStartInfo in dropPackage.DataSources)
                {
                    yield return dataSourceStartInfo;
                }
            }
        }

        /// <summary>
        /// Only predefined tab definitions of the Spot type pass; any other definition, or data
        /// that is not a TabDefinitionModel, gives null.
        /// </summary>
        private TabDefinitionModel GetDraggedTabDefinition(IDataObject dataObject)
        {
            if (dataObject.GetDataPresent(typeof(TabDefinitionModel)))
            {
                var tabDefinition = dataObject.GetData(typeof(TabDefinitionModel)) as TabDefinitionModel;

                if (tabDefinition is PredefinedTabDefinitionModel &&
                    tabDefinition.TabType == Serenity.Interfaces.Custom.TabType.Spot)
                {
                    return tabDefinition;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the payload again from the data object instead of reusing what DragOver saw, and
        /// silently returns when any piece is missing.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            var dropModel = dropInfo as MonitorViewerDropInfo;
            var dataObject = dropInfo?.Data as IDataObject;

            if (dropModel == null ||
                SelectedMonitorWall == null ||
                dataObject == null)
            {
                return;
            }
            // Routing follows the flags that AcceptsDrop set during DragOver.
            if (dropModel.PayloadIsDataSources)
            {
                var dataSources = GetDraggedDataSources(dataObject)?.ToList();

                if (dataSources == null)
                {
                    return;
                }

                // A specific cell takes priority over the monitor; the monitor is still passed for
                // its number and its cells.
                if (dropModel.MonitorCell != null)
                {
                    SendDataSourcesToCell(dataSources, dropModel.MonitorCell, dropModel.Monitor).RunAsync();
                }
                else if (dropModel.Monitor != null)
                {
                    SendDataSourcesToMonitor(dataSources, dropModel.Monitor).RunAsync();
                }
            }
            else if (dropModel.PayloadIsTabDefinition)
            {
                // A tab definition needs a monitor to apply its layout to.
                if (dropModel.Monitor == null)
                {
                    return;
                }
                var tabDefinition = GetDraggedTabDefinition(dataObject);
                if (tabDefinition == null)
                {
                    return;
                }
                // Hands the monitor and the spot definition to the monitor wall manager's layout
                // update.
                _monitorWallManager.UpdateLayoutAsync(dropModel.Monitor, tabDefinition).RunAsync();
            }
        }

        /// <summary>
        /// Determines if we can send the streams to the monitor.
        /// The IDropInfo Monitor is validated to be not null and
        /// not using the WindowManager layout before this is called.
        /// </summary>
        /// <returns><c>true</c>, if send the streams to the monitor, <c>false</c> otherwise.</returns>
        private async Task<bool> SendDataSourcesToMonitor(IList<IDataSourceStartInfo> dataSourceStartInfoList, MonitorModel monitor)
        {
            var success = true;

            try
            {
                // Filling starts at the monitor's first cell; a monitor with no cells fails
                // without sending anything.
                var startCell = monitor.Cells.FirstOrDefault();

                if (startCell == null)
                {
                    Log.Warn($"Failed to send {dataSourceStartInfoList?.Count ?? 0} data source(s) to {monitor} because we could not obtain the first cell.");
                    return false;
                }

                success = await SendDataSourcesToCell(dataSourceStartInfoList, startCell, monitor);
            }
            catch (Exception ex)
            {
                // Any failure, including one from the cell-by-cell send, is logged and reported as
                // false.
                Log.DebugException(ex);

                // indicate failure so that the drop effect of none can inform the user
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Determines if we can send the streams to the monitor cell until
        /// no remaining cell can accomodate further streams.
        /// The IDropInfo MonitorCell is validated to be not null and the underlying
        /// Monitor is not using the WindowManager layout before this is called.
        /// </summary>
        /// <returns><c>true</c>, if send the streams to the monitor cell, <c>false</c> otherwise.</returns>
        private async Task<bool> SendDataSourcesToCell(IList<IDataSourceStartInfo> dataSourceStartInfoList, MonitorCellModel startCell, MonitorModel monitor)
        {
            // Sends one source per cell, starting at startCell, moving to the next index and
            // wrapping to 0, until all sources are sent or the walk returns to the start. Example:
            // four cells, start at index 2, five sources: cells 2, 3, 0 and 1 each get one, the
            // next would be 2 again, so the fifth is not sent and the result is still true if
            // every attempted send succeeded.
            var success = true;

            // Fails only for a monitor whose number is unset; a null monitor passes this check,
            // then throws inside the try, and the exception is caught, logged and returned as
            // false.
            if (monitor?.Number.HasValue == false)
            {
                Log.Warn($"Failed to send {dataSourceStartInfoList?.Count ?? 0} data source(s) to {monitor} because the monitor number is not set.");
                return false;
            }

            try
            {
                var currentCell = startCell;
                var monitorNumber = monitor.Number.Value;

                // Decided once for the whole monitor, so every source goes through the same
                // service.
                var isLocalMonitor = _localMonitorService.IsLocalMonitor(monitorNumber);

                var dataSourcesToSend = dataSourceStartInfoList.Count;
                foreach (var dataSourceStartInfo in dataSourceStartInfoList)
                {
                    var sendSuccess = true;

                    if (isLocalMonitor)
                    {
                        // Cell numbers are one-based here, so index 0 is sent as "1"; this call
                        // returns no result, so a local send counts as successful unless it
                        // throws.
                        await _localMonitorService.HandleModifyCellAsync(_loginManager.GetWorkstationId(),
                                                                         Convert.ToString(currentCell.Index + 1), null,
                                                                         monitor.Number, null,
                                                                         dataSourceStartInfo.ID, null, null, true);
                    }
                    else
                    {
                        // The remote push reports its own success and also uses the one-based cell
                        // number.
                        sendSuccess = await _remoteMonitorService.PushDatasourceToMonitor(monitorNumber,
                                                                                          currentCell.Index + 1,
                                                                                          dataSourceStartInfo.ID, null, null);
                    }

                    // Counted down before a next cell is chosen, so the last source never moves
                    // the cursor or logs that the cells ran out.
                    dataSourcesToSend--;

                    // Once an item fails to be sent to a cell, revert success to indicate that the drop effect will fail
                    // for the UI
                    if (!sendSuccess)
                    {
                        success = false;
                    }

                    if (dataSourcesToSend > 0)
                    {
                        currentCell = GetNextSendToCell(currentCell, monitor, startCell);
                        if (currentCell == null)
                        {
                            // Sources still remaining are left unsent; success reflects only the
                            // sends that were attempted.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);

                // indicate failure so that the drop effect of none can inform the user
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Determines the next send to cell in the monitor, or null
        /// if there are no available cells.
        /// </summary>
        /// <returns>The next send to cell or null.</returns>
        private MonitorCellModel GetNextSendToCell(MonitorCellModel currentCell, MonitorModel monitor, MonitorCellModel startCell)
        {
            // Wraps to index 0 after the last cell and returns null on reaching startCell's index
            // again, which limits the send loop to one pass over the cells.
            if (monitor.Cells.Count == 0)
            {
                Log.Debug("The monitor does not contain any cells.");
                return null;
            }

            // The cell's own Index is used as its position in monitor.Cells, so the two must
            // agree.
            var currentCellIndex = currentCell.Index;

            // An Index of -1 stops the walk.
            if (currentCellIndex == -1)
            {
                Log.Debug("Error locating the next cell index.");
                return null;
            }

            var nextCellIndex = currentCellIndex + 1;

            // Example: with three cells, index 2 becomes 3, which is greater than 2, so it wraps
            // to 0.
            if (nextCellIndex > monitor.Cells.Count - 1)
            {
                nextCellIndex = 0;
            }

            // With a single cell the next index always equals the start index, so only one source
            // is ever sent.
            if (nextCellIndex == startCell.Index)
            {
                Log.Debug("We are back to the start cell which means all available cells have been exhausted.");

                return null;
            }

            return monitor.Cells[nextCellIndex];
        }

        #endregion Methods
    }
}
