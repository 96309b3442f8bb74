/*
 * Loads monitor walls from the repository into one sorted list, and keeps track of the monitor
 * viewers currently on screen, keyed by system id and monitor id. Each registered viewer receives
 * the cached list of monitor-tab layouts and the shared layout command. That list is rebuilt when
 * the workspace is reloaded and emptied on log-off. When a monitor or one of its cells changes,
 * the new data is fetched and applied on the dispatcher to every viewer showing that monitor. Cell
 * data source models are loaded in the background and written back only while the cell still holds
 * the id that was loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Messages;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Utils;
using Dranetia.Phoenix.UI.Tab;
using DataSourceModel = Dranetia.Phoenix.Common.Model.DataSourceModel;
using MonitorModel = Dranetia.Phoenix.Common.Model.MonitorModel;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab
{
    public class MonitorWallManager
        : SeManagerBase, IMonitorWallManager
    {
        private readonly IComparer<MonitorWallModel> _monitorWallSorter = new MonitorWallTabSorter();
        /// <summary>
        /// Register hands viewers this list by reference, and reload and log-off replace it with a
        /// new one, so a viewer registered earlier keeps the old list until it registers again.
        /// </summary>
        private List<TabDefinitionModel> _tabLayouts = new List<TabDefinitionModel>();
        /// <summary>
        /// One key can hold several viewers, because the same monitor can be shown in more than one
        /// place.
        /// </summary>
        private readonly ConcurrentLookup<string, MonitorViewer> _loadedViewers = new ConcurrentLookup<string, MonitorViewer>();

        private readonly ITabLayoutManager _layoutManager;
        private readonly IDispatcher _dispatcher;
        private readonly ILocalMonitorService _localMonitorService;

        public IAsyncCommand LayoutSelectedCommand { get; }

        public MonitorWallManager(ISecurityManager securityManager, ITabLayoutManager layoutManager, IDispatcher dispatcher, IMessenger messenger, ILocalMonitorService localMonitorService)
            : base(securityManager, messenger)
        {
            _layoutManager = layoutManager;
            _dispatcher = dispatcher;
            _localMonitorService = localMonitorService;

            // The same command instance is given to every registered viewer, so choosing a layout
            // in any viewer runs ExecuteLayoutSelectedCommand.
            LayoutSelectedCommand =
                new AsyncDelegateCommand<ChangeMonitorLayoutModel>(ExecuteLayoutSelectedCommand);

            // Watch for menu changes
            Messenger.Default.Register<WorkspaceManagerReLoadedMessage>(this, WorkspaceManagerReLoadedMessageReceived);
        }

        private void WorkspaceManagerReLoadedMessageReceived(WorkspaceManagerReLoadedMessage obj)
        {
            // Only definitions of type MonitorTab are kept, because these are the layouts offered
            // to monitors.
            this._tabLayouts = new List<TabDefinitionModel>(_layoutManager.GetNewTabDefinitionsList().Where(
                    tab => tab.TabType == TabType.MonitorTab
                    )
                );
        }

        protected override void OnUserLoggedIn(UserLoginMessage msg)
        {
            base.OnUserLoggedIn(msg);
        }

        protected override void OnUserLoggedOff(UserLogoffMessage msg)
        {
            base.OnUserLoggedOff(msg);
            // Cleared on log-off so the next user does not see the previous user's layouts;
            // viewers already holding the old list are not touched.
            _tabLayouts = new List<TabDefinitionModel>();
        }
    


        /// <summary>
        /// Fetches the Monitor Walls from the OCC.
        /// </summary>
        /// <returns>A list of Monitor Walls that are defined in the OCC.</returns>
        public async Task<IList<MonitorWallModel>> GetMonitorWalls()
        {
            var result = await Repository.GetMonitorWallsAsync();

            var list = new List<MonitorWallModel>();

            foreach (var systemMonitorWalls in result)
            {
                var systemId = systemMonitorWalls.SystemId;
                var systemName = systemMonitorWalls.SystemName;
                foreach (var serMonitorWall in systemMonitorWalls.MonitorWalls)
                {
                    // Each wall is stamped with the id and name of the system group it came from,
                    // which GetFriendlyName uses when multiple sites are enabled.
                    list.Add(serMonitorWall.ToMonitorWallModel(systemId, systemName));
                }
            }
            
            // The sort uses friendly names, so enabling multiple sites also affects the order.
            list.Sort(_monitorWallSorter);
            return list;
        }

        #region Monitors
        public void Register(MonitorViewer monitorViewer)
        {
            // Monitor must be set before Register is called, because it supplies the key.
            _loadedViewers.Add(GetMonitorKey(monitorViewer.Monitor), monitorViewer);

            monitorViewer.Layouts = this._tabLayouts;
            monitorViewer.LayoutSelectedCommand = this.LayoutSelectedCommand;
        }

        public void Unregister(MonitorViewer monitorViewer, string monitorID)
        {
            // The key is computed from the viewer's current Monitor, so that monitor must still
            // have the system id and id it had at registration, or the entry is not found.
            _loadedViewers.Remove(GetMonitorKey(monitorViewer.Monitor), monitorViewer);

            monitorViewer.Layouts = null;
            monitorViewer.LayoutSelectedCommand = null;
        }

        private string GetMonitorKey(MonitorModel monitor)
        {
            // SystemId "S1" and Id "7" give "S1_7"; the cell overload builds the same key from
            // MonitorId, so cell updates reach the viewers of their monitor.
            return $"{monitor.SystemId}_{monitor.Id}";
        }

        private string GetMonitorKey(MonitorCellModel monitorCell)
        {
            return $"{monitorCell.SystemId}_{monitorCell.MonitorId}";
        }

        private async Task ExecuteLayoutSelectedCommand(ChangeMonitorLayoutModel request)
        {
            await UpdateLayoutAsync(request.Monitor, request.TabDefinition);
        }

        public async Task UpdateLayoutAsync(MonitorModel monitor, object tabDefinitionObj)
        {
            // The definition arrives as an object from the command payload; if it is not an
            // ITabDefinitionModel, or the monitor is null, nothing happens.
            var tabDefinitionModel = tabDefinitionObj as ITabDefinitionModel;

            if (monitor != null && tabDefinitionModel != null)
            {
                var isLocalMonitor = _localMonitorService.IsLocalMonitor(monitor.Number);
                var cellLayout = tabDefinitionModel.LayoutID.ToCellLayout();

                // Local monitors, identified by their number, are updated through the local
                // monitor service with the layout enum's name; other monitors are updated through
                // the repository with the cell layout.
                if (isLocalMonitor)
                {
                    var layout = cellLayout.ToLayoutType();
                    var serMonitor = await Repository.Monitors.GetMonitorByIdAsync(monitor.SystemId, monitor.Id);
                    await _localMonitorService.TryUpdateMonitorAsync(serMonitor, layout.ToString(), null, null, 
                        monitor.Number);
                }
                else
                {
                    await Repository.Monitors.UpdateMonitorLayoutAsync(
                        monitor.SystemId,
                        monitor.Id,
                        cellLayout);
                }
            }
        }

        public void OnMonitorUpdated(MonitorModel updatedMonitor)
        {
            // Fire-and-forget, so callers are not blocked while the server monitor is fetched.
            this.OnMonitorUpdatedInternal(updatedMonitor).RunAsync();
        }

        private async Task OnMonitorUpdatedInternal(MonitorModel updatedMonitor)
        {
            var serMonitor = await Repository.Monitors.GetMonitorByIdAsync(updatedMonitor.SystemId, updatedMonitor.Id);

            // The fetched monitor is applied on the dispatcher, because MonitorUpdatedDispatched
            // sets properties on viewers.
            _dispatcher.Dispatch(() => MonitorUpdatedDispatched(updatedMonitor, serMonitor), "UI/Tab/MonitorWallTab/MonitorWallManager.cs", 170);
        }

        private void MonitorUpdatedDispatched(MonitorModel updatedMonitor, ISerMonitor serMonitor)
        {
            // ToList takes a snapshot, so viewers registering or unregistering during the loop do
            // not disturb it; viewers without a monitor are skipped.
            foreach (var x in _loadedViewers.Find(GetMonitorKey(updatedMonitor)).ToList())
            {
                if (x.Monitor != null)
                {
                    // Each viewer gets its own newly built model with its own cell layouts, so
                    // viewers never share one model instance.
                    var model = serMonitor.ToMonitorModel();
                    PopulateCellLayouts(model);
                    x.Monitor = model;
                }
            }
        }


        public void PopulateCellLayouts(MonitorModel monitor)
        {
            // Data source loading starts in the background and is not awaited, so the cell layouts
            // below are assigned before the data source models arrive.
            Task.Run(() => PopulateDataSourceModels(monitor));

            LayoutType layout;
            if (Enum.TryParse<LayoutType>(monitor.Layout, out layout))
            {
                var definition = _layoutManager.GetLayoutByEnum(layout);
                if (definition != null)
                {
                    foreach (var cell in monitor.Cells)
                    {
                        // Only cells whose index falls inside the definition are updated: with a
                        // four-cell definition, indexes 0 to 3 get a layout and a cell with index
                        // 5 keeps its old one.
                        if (cell.Index >= 0 && cell.Index <= definition.Cells.Count - 1)
                        {
                            cell.CellLayout = definition.Cells[cell.Index].ToCellLayoutModel();
                        }
                    }
                }
                else
                {
                    // A missing definition or an unparsable layout only writes a debug log, and
                    // all cells keep their previous layouts.
                    Log.Debug($"GetLayoutByEnum({monitor.Layout}) returned null.", "UI/Tab/MonitorWallTab/MonitorWallManager.cs", "PopulateCellLayouts", 218);
                }
            }
            else
            {
                Log.Debug($"Error parsing {monitor.Layout} to LayoutType.", "UI/Tab/MonitorWallTab/MonitorWallManager.cs", "PopulateCellLayouts", 223);
            }
        }
        #endregion

        #region ViewingCells

        public void OnMonitorCellUpdated(MonitorCellModel updatedMonitorCell)
        {
            // The cell update is applied on the dispatcher, because it changes models that the
            // viewers display.
            _dispatcher.Dispatch(() => MonitorCellUpdatedDispatched(updatedMonitorCell), "UI/Tab/MonitorWallTab/MonitorWallManager.cs", 233);
        }

        private async Task MonitorCellUpdatedDispatched(MonitorCellModel updatedMonitorCell)
        {
            if (updatedMonitorCell == null)
                return;

            //Find the cell model on the monitor so we can update it.
            foreach (var x in _loadedViewers.Find(GetMonitorKey(updatedMonitorCell)).ToList())
            {
                var monitor = x?.Monitor;
                // The index is checked against the viewer's own cell list, since a viewer's
                // monitor may have fewer cells than the update refers to.
                if (monitor != null && updatedMonitorCell.Index >= 0 && updatedMonitorCell.Index <= monitor.Cells.Count - 1)
                {
                    var monitorCell = monitor.Cells[updatedMonitorCell.Index];
                    // The new id is set before loading, so the id check in PopulateDataSourceModel
                    // accepts this load and drops any older load still in flight.
                    monitorCell.DataSourceId = updatedMonitorCell.DataSourceId;
                    await PopulateDataSourceModel(monitorCell);
                }
            }
        }
        #endregion
        
        #region Populate cell data sources
        private async Task PopulateDataSourceModels(MonitorModel monitor)
        {
            var cells = monitor?.Cells.ToList();
            // Works on a snapshot of the cells, so changes to the collection during loading do not
            // affect the loop; a null monitor loads nothing.
            if (cells != null)
                await cells.ParallelForEachAsync(PopulateDataSourceModel, 16);
        }

        private async Task PopulateDataSourceModel(MonitorCellModel monitorCell)
        {
            ISerDataSource dataSource = null;
            var dataSourceId = monitorCell?.DataSourceId;
            // With an empty id no lookup is made, and the cell receives a model built from a null
            // data source.
            if (!string.IsNullOrEmpty(dataSourceId))
            {
                dataSource = await Repository?.GetDataSourceAsync(dataSourceId);
            }

            var ds = new OccDataSourceModel(dataSource);
            // Assigned on the dispatcher, and only while the cell still holds the id that was loaded.
            _dispatcher.Dispatch(() =>
            {
                // If a cell's id changes from "A" to "B" while "A" is loading, the late "A" result
                // does not overwrite the cell.
                if (monitorCell.DataSourceId == dataSourceId)
                    monitorCell.DataSourceModel = ds;
            }, "UI/Tab/MonitorWallTab/MonitorWallManager.cs", 284);
        }
        #endregion

    }
}
