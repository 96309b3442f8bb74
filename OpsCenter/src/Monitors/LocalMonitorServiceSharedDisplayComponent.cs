/*
 * Shared-display version of the monitor component: each monitor query resolves to the single
 * active tab, active tab container or first configuration entry, whatever number is passed. Layout
 * changes go to every local monitor. A rename or renumber is written to the configuration file,
 * and only a saved change triggers a message announcing the new properties. Initialize must run
 * before UpdateMonitorInternalAsync, since that method waits on and signals the event it supplies.
 * Cell modifications are accepted without any prompt.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Services;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// Shared display mode of LMS, monitors only have numbers.
    /// LMS can still listen for commands that affect monitors, and perform
    /// layout and window commands accordingly.
    /// </summary>
    public class LocalMonitorServiceSharedDisplayComponent : ILocalMonitorServiceComponent
    {
        private readonly IMessenger _messenger;
        private readonly IConfigurationFileService _configFileService;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly MonitorConfigRepository _monitorConfigRepo;
        private readonly IDispatcher _dispatcher;
        private readonly IGlobalWindowManager _windowManager;
        /// <summary>
        /// Event shared with the owner through Initialize; UpdateMonitorInternalAsync waits on it
        /// and sets it again in its finally block, so one update runs at a time.
        /// </summary>
        private AutoResetEvent _oneAtATime;
        private TimeSpan _lockTimeout;

        public LocalMonitorServiceSharedDisplayComponent(
            IWorkspaceManager workspaceManager,
            IConfigurationFileService configFileService,
            IMessenger messenger,
            MonitorConfigRepository monitorConfigRepo,
            IGlobalWindowManager windowManager,
            IDispatcher dispatcher)
        {
            _workspaceManager = workspaceManager;
            _configFileService = configFileService;
            _messenger = messenger;
            _monitorConfigRepo = monitorConfigRepo;
            _windowManager = windowManager;
            _dispatcher = dispatcher;
        }

        public void Initialize(AutoResetEvent oneAtATime, TimeSpan lockTimeout)
        {
            _oneAtATime = oneAtATime;
            _lockTimeout = lockTimeout;
        }

        /// <summary>
        /// monitorNumber is not used: every local monitor whose layout differs is given tabLayout,
        /// and the saves run concurrently. The method returns true even when no monitor needed
        /// saving; the save results are not inspected, but an exception from any save surfaces
        /// through WhenAll.
        /// </summary>
        public async Task<bool> PublishSerMonitorLayoutUpdate(int monitorNumber, IList<ISerMonitor> localMonitors, CellLayout tabLayout)
        {
            List<Task> tasks = new List<Task>();
            foreach (ISerMonitor item in localMonitors.Where(m => m.Layout != tabLayout))
            {
                item.Layout = tabLayout;
                tasks.Add(item.SaveAsync());
            }
            await Task.WhenAll(tasks);
            return true;
        }

        public MonitorConfig GetMonitorConfigForTabViewModel(TabViewModelBase tabViewModel)
        {
            // The tab view model is not consulted; the result is null when the collection is
            // empty.
            return _monitorConfigRepo.MonitorConfigCollection.FirstOrDefault();
        }

        /// <summary>
        /// The default null lets UpdateMonitorInternalAsync call this without a number; any number
        /// passed is ignored and the active tab is read on the dispatcher thread.
        /// </summary>
        public TabViewModelBase GetTabViewModelForMonitorNumber(int? monitorNumber = null)
        {
            return _dispatcher.Dispatch(() =>
            {
                return _workspaceManager.GetActiveTabViewModel();
            }, "D:\\bamboo-agent-home\\xml-data\\build-dir\\PHOENIX-UM26-CIBUILD\\UI\\Monitors\\LocalMonitorServiceSharedDisplayComponent.cs", 74);
        }

        public TabContainerViewModelBase GetTabContainerViewModelForMonitorNumber(int? monitorNumber)
        {
            return _dispatcher.Dispatch(() =>
            {
                // The monitor number is ignored; the lookup runs through the dispatcher like the
                // other view-model queries.
                return _windowManager.GetActiveTabContainerViewModel(true);
            }, "D:\\bamboo-agent-home\\xml-data\\build-dir\\PHOENIX-UM26-CIBUILD\\UI\\Monitors\\LocalMonitorServiceSharedDisplayComponent.cs", 79);
        }

        /// <summary>
        /// The monitor has been renamed, renumbered and/or given a new layout.  Make it so.
        /// </summary>
        /// <param name="oldMonitorNumber">The old number assigned to this monitor.</param>
        /// <param name="cellLayout">The layout of the monitor as reported by the display and getLayoutName</param>
        /// <param name="newMonitorNumber">The propogated new number of the monitor.  New to the display.</param>
        /// <param name="newMonitorName">The name as configured by the administrator.</param>
        public async Task<bool> UpdateMonitorInternalAsync(int? oldMonitorNumber, string cellLayout,
            int? newMonitorNumber, string newMonitorName)
        {
            try
            {
                // WaitOne returns after at most _lockTimeout, and the update continues in either
                // case.
                _oneAtATime.WaitOne(_lockTimeout);
                bool monitorUpdated = false;
                Trace.WriteLine("Update monitor internal.");

                // With no layout text, the layout step is skipped but the configuration update
                // below still runs.
                if (cellLayout.HasValue())
                {
                    try
                    {
                        TabViewModelBase tabViewModel = GetTabViewModelForMonitorNumber();
                        // Returning here also skips the configuration update, though the finally
                        // block still signals the event.
                        if (tabViewModel == null)
                            return false;
                        // Waiting for the tab's loading task means the layout change is applied to
                        // a fully loaded tab.
                        await tabViewModel.LoadingTask;
                        LayoutType newLayoutType = cellLayout.ToLayoutType();
                        Trace.WriteLine($"Try set CurrentLayout to {newLayoutType}");
                        // The layout is applied without first checking whether it already matches,
                        // and a layout change alone does not make the method return true.
                        tabViewModel.ChangeLayout(newLayoutType);
                    }
                    catch (NotImplementedException e)
                    {
                        Log.DebugException(e, "D:\\bamboo-agent-home\\xml-data\\build-dir\\PHOENIX-UM26-CIBUILD\\UI\\Monitors\\LocalMonitorServiceSharedDisplayComponent.cs", "UpdateMonitorInternalAsync", 117);
                    }
                    catch (InvalidOperationException e)
                    {
                        Log.DebugException(e, "D:\\bamboo-agent-home\\xml-data\\build-dir\\PHOENIX-UM26-CIBUILD\\UI\\Monitors\\LocalMonitorServiceSharedDisplayComponent.cs", "UpdateMonitorInternalAsync", 121);
                    }
                }

                try
                {
                    // update configuration so that the monitor is on the correct screen and stays that way through restarts.
                    monitorUpdated = UpdateConfigurationModelAsync(newMonitorNumber, newMonitorName);
                }
                catch (InvalidOperationException)
                {
                    Log.Error("There is no configuration file.");
                }

                // tab and window layout positions have to be reset here
                if (monitorUpdated)
                {
                   // The number is sent as text, or null when absent; the tab name falls back to
                   // an empty string when no tab is active.
                   _messenger.Send(new SharedDisplayMonitorPropertiesUpdatedMessage(newMonitorName,
                        newMonitorNumber.HasValue
                            ? newMonitorNumber.Value.ToString()
                            : null,
                        _workspaceManager.GetActiveTabViewModel()?.DisplayName ?? ""));
                }
                return monitorUpdated; 
            }
            finally
            {
                _oneAtATime.Set();
            }
        }

        /// <summary>
        /// Runs synchronously and returns true only when a field changed and the save reported
        /// success. Example: stored name "A" and number 3; a call with a null name and 3 changes
        /// nothing and returns false without saving, while a call with 4 sets the number and
        /// returns SaveConfiguration's result.
        /// </summary>
        private bool UpdateConfigurationModelAsync(int? newMonitorNumber, string newMonitorName)
        {
            ConfigurationModel configModel = _configFileService.LoadConfiguration(false);
            if (configModel == null)
            {
                throw new InvalidOperationException("There is no configuration file.");
            }

            bool isUpdated = false;
            if (newMonitorName.HasValue() && configModel.WorkstationName != newMonitorName)
            {
                configModel.WorkstationName = newMonitorName;
                isUpdated = true;
            }

            if (newMonitorNumber.HasValue && (configModel.SharedDisplayModeNumber != newMonitorNumber || configModel.SharedDisplayModeNumber == null))
            {
                configModel.SharedDisplayModeNumber = newMonitorNumber;
                isUpdated = true;
            }
            // The short-circuit means the file is written only when something changed.
            return isUpdated && _configFileService.SaveConfiguration(configModel);
        }

        public List<int?> GetMonitorNumbers()
        {
            // The configuration file is read on every call, and the method throws when there is
            // none.
            ConfigurationModel configModel = _configFileService.LoadConfiguration(false);
            if (configModel == null)
            {
                throw new InvalidOperationException("There is no configuration file.");
            }
            // Shared display mode has one number, so the list always holds exactly one entry,
            // which may be null.
            return new List<int?>() { configModel.SharedDisplayModeNumber };
        }

        public Task<bool> AcceptMonitorCellModification(int? monitorNumber)
        {
            // No confirmation dialog is shown in this mode; every request is accepted.
            return Task.FromResult(true);
        }
    }
}
