using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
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
    /// Normal mode use of the Local Monitor Service.  Monitors have names, numbers, and layouts.
    /// All of that works as it is supposed to, in normal mode.
    /// </summary>
    public class LocalMonitorServiceNormalModeComponent : ILocalMonitorServiceComponent
    {
        private readonly IMessenger _messenger;
        private readonly IConfigurationFileService _configFileService;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly MonitorConfigRepository _monitorConfigRepo;
        private readonly IGlobalWindowManager _windowManager;
        private readonly IDispatcher _dispatcher;
        private AutoResetEvent _oneAtATime;
        private TimeSpan _lockTimeout;

        /// <summary>
        /// Dialog shared by every request for one monitor while it is open. Lock is held by the
        /// first caller for the whole time the dialog is shown, so later callers wait on it and
        /// then read the same DialogResult.
        /// </summary>
        private class AcceptMonitorCellModificationDialog : ConfirmationDialogViewModel
        {
            private int _count;
            private readonly int? _monitorNumber;

            public SemaphoreSlim Lock { get; } = new SemaphoreSlim(1);

            public AcceptMonitorCellModificationDialog(int? monitorNumber) : base(
                PhoenixStrings.AcceptIncomingDataSourceTitle,
                string.Format(PhoenixStrings.AcceptIncomingDataSourceText, monitorNumber),
                new DialogButtonCancel(PhoenixStrings.DenyButtontext), new DialogButtonDefault(PhoenixStrings.AcceptButtonText))
            {
                _monitorNumber = monitorNumber;
            }

            /// <summary>
            /// Called by each later request that joins an open dialog, so the text shows how many
            /// extra requests the one answer will cover. The count is not synchronized, so
            /// simultaneous joins can miss an increment.
            /// </summary>
            internal void IncCount()
            {
                _count++;
                DialogText = string.Format(PhoenixStrings.AcceptIncomingDataSourceMultipleText, _monitorNumber,
                        _count);
            }
        }


        /// <summary>
        /// Maintains a list of open dialogs for each monitor.  This lets
        /// us ask once for confirmation, and have that confirmation used
        /// for all pending cell updates.
        /// </summary>
        readonly ConcurrentDictionary<int?, AcceptMonitorCellModificationDialog> _pendingConfirmations =
            new ConcurrentDictionary<int?, AcceptMonitorCellModificationDialog>();

        public LocalMonitorServiceNormalModeComponent(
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

        /// <summary>
        /// Must be called before UpdateMonitorInternalAsync, which uses the shared event and
        /// timeout. The event is shared with the caller, so both components serialize on the same
        /// gate.
        /// </summary>
        public void Initialize(AutoResetEvent oneAtATime, TimeSpan lockTimeout)
        {
            _oneAtATime = oneAtATime;
            _lockTimeout = lockTimeout;
        }

        /// <summary>
        /// Only the monitor whose number matches is changed and saved. Returns false when no
        /// monitor matches or its layout already equals the tab layout, so false does not mean the
        /// save failed.
        /// </summary>
        public async Task<bool> PublishSerMonitorLayoutUpdate(int monitorNumber,
            IList<ISerMonitor> localMonitors, CellLayout tabLayout)
        {
            ISerMonitor currentMonitor = localMonitors.FirstOrDefault(m => m.Number == monitorNumber);
            if (currentMonitor != null && currentMonitor.Layout != tabLayout)
            {
                currentMonitor.Layout = tabLayout;
                return await currentMonitor.SaveAsync();
            }
            return false;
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
                // The result of WaitOne is ignored, so after the timeout the update runs anyway.
                // The finally then calls Set, which can release the gate while another caller
                // still holds it.
                _oneAtATime.WaitOne(_lockTimeout);
                var success = true;
                Trace.WriteLine("Update monitor internal.");
                // This mode only applies the layout. The new number and name are accepted but not
                // used here.
                if (cellLayout.HasValue())
                {
                    try
                    {
                        // The tab lookup, LoadingTask wait and ChangeLayout all run in one
                        // dispatched delegate so they happen on the UI thread. Awaiting the
                        // returned Task keeps the gate held until the layout change is done.
                        await _dispatcher.Dispatch<Task>(async () =>
                        {
                            // the GetTabViewModelForMonitorNumber call is in our closure so it occurs on the UI thread
                            TabViewModelBase tabViewModel = GetTabViewModelForMonitorNumber(oldMonitorNumber);
                            if (tabViewModel == null)
                                return;
                            // Waits for the tab to finish loading so the layout comparison and
                            // change act on its final state.
                            await tabViewModel.LoadingTask;
                            LayoutType newLayoutType = cellLayout.ToLayoutType();
                            if (tabViewModel.DoesCurrentLayoutMatch(newLayoutType))
                            {
                                // New layout type and current layout type are the same.
                                // No need to change layout
                                success = false;
                                return;
                            }
                            Trace.WriteLine($"Try set CurrentLayout to {newLayoutType}");
                            tabViewModel.ChangeLayout(newLayoutType);
                        }, "D:\\bamboo-agent-home\\xml-data\\build-dir\\PHOENIX-UM26-CIBUILD\\UI\\Monitors\\LocalMonitorServiceNormalModeComponent.cs", 104);
                    }
                    catch (NotImplementedException e)
                    {
                        Log.DebugException(e, "D:\\bamboo-agent-home\\xml-data\\build-dir\\PHOENIX-UM26-CIBUILD\\UI\\Monitors\\LocalMonitorServiceNormalModeComponent.cs", "UpdateMonitorInternalAsync", 124);
                    }
                    catch (InvalidOperationException e)
                    {
                        Log.DebugException(e, "D:\\bamboo-agent-home\\xml-data\\build-dir\\PHOENIX-UM26-CIBUILD\\UI\\Monitors\\LocalMonitorServiceNormalModeComponent.cs", "UpdateMonitorInternalAsync", 128);
                    }
                }
                return success;
            }
            finally
            {
                _oneAtATime.Set();
            }
        }

        public TabViewModelBase GetTabViewModelForMonitorNumber(int? monitorNumber)
        {
            return _dispatcher.Dispatch(() =>
            {
                return GetTabContainerViewModelForMonitorNumber(monitorNumber)?.SelectedTabViewModel;
            }, "D:\\bamboo-agent-home\\xml-data\\build-dir\\PHOENIX-UM26-CIBUILD\\UI\\Monitors\\LocalMonitorServiceNormalModeComponent.cs", 149);
        }

        /// <summary>
        /// Picks the container of the topmost visible TabWindow lying fully inside the monitor's
        /// rectangle. It returns null when the number is not configured or no such window exists.
        /// </summary>
        public TabContainerViewModelBase GetTabContainerViewModelForMonitorNumber(int? monitorNumber)
        {
            return _dispatcher.Dispatch(() =>
            {
                if(!_monitorConfigRepo.MonitorConfigCollection.Any(mc => mc.MonitorNumber == monitorNumber))
                {
                    return null;
                }

                Rect monitorRect = LocalMonitorService.GetRectForMonitor(_monitorConfigRepo.MonitorConfigCollection.FirstOrDefault(mc => mc.MonitorNumber == monitorNumber));
                IDictionary<int, TabWindow> zIndexToTabWindow = new Dictionary<int, TabWindow>();

                foreach (TabWindow window in _windowManager.GetOpenedWindows<TabWindow>())
                {
                    if (window.IsVisible)
                    {
                        Rect windowRect = window.GetWindowRect();

                        // Contains requires the whole window rectangle to be inside the monitor,
                        // so a window straddling two monitors belongs to neither.
                        if (monitorRect.Contains(windowRect))
                        {
                            int zIndex = _windowManager.GetZIndex(window);
                            // Add throws if two windows report the same z-index.
                            zIndexToTabWindow.Add(zIndex, window);
                        }
                    }
                }

                if (zIndexToTabWindow.Count > 0)
                {
                    // The highest z-index is the window in front, which is the one whose selected
                    // tab counts as the monitor's active tab.
                    int? maxZIndex = zIndexToTabWindow.Keys?.Max();
                    if (maxZIndex.HasValue)
                    {
                        TabWindow maxZIndexTabWindow = zIndexToTabWindow[maxZIndex.Value];
                        return maxZIndexTabWindow?.GetTabContainerViewModel();
                    }
                }
                return null;
            }, "D:\\bamboo-agent-home\\xml-data\\build-dir\\PHOENIX-UM26-CIBUILD\\UI\\Monitors\\LocalMonitorServiceNormalModeComponent.cs", 163);
        }

        /// <summary>
        /// Examine a given tab view model and determine which, if any, MonitorConfig it's associated with.
        /// </summary>
        /// <param name="tabViewModel">The tab view model to search for.</param>
        public MonitorConfig GetMonitorConfigForTabViewModel(TabViewModelBase tabViewModel)
        {
            // Returns a config only when the tab is the active tab of the frontmost window on that
            // monitor. A tab in a background window or an unselected tab gives null.
            return _dispatcher.Dispatch(() =>
            {
                Window window = _windowManager.GetParentWindowOrNull(tabViewModel);
                MonitorConfig mc = GetMonitorConfigContainingWindow(window);
                if (mc != null)
                {
                    // Dispatched again while already inside a dispatch, so the dispatcher must
                    // allow re-entrant calls from the UI thread.
                    TabViewModelBase activeInWindow = GetTabViewModelForMonitorNumber(mc?.MonitorNumber);
                    if (tabViewModel == activeInWindow)
                    {
                        return mc;
                    }
                }
                return null;
            }, "D:\\bamboo-agent-home\\xml-data\\build-dir\\PHOENIX-UM26-CIBUILD\\UI\\Monitors\\LocalMonitorServiceNormalModeComponent.cs", 212);
        }

        /// <summary>
        /// Given a window, find the Monitor Configuration of the monitor containing that window.
        /// There need be no open windows for this to work correctly.
        /// </summary>
        /// <param name="window">The window to search for.</param>
        /// <returns>The monitor configuration on which the window resides.</returns>
        private MonitorConfig GetMonitorConfigContainingWindow(Window window)
        {
            if (window != null)
            {
                Rect windowRect = window.GetWindowRect();
                // Returns the first config in collection order whose rectangle fully holds the
                // window. With overlapping rectangles, order decides.
                foreach (MonitorConfig monitorConfig in _monitorConfigRepo.MonitorConfigCollection)
                {
                    Rect monitorRect = LocalMonitorService.GetRectForMonitor(monitorConfig);
                    if (monitorRect.Contains(windowRect))
                    {
                        return monitorConfig;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Monitors without a number are left out, so the list can be shorter than the
        /// configuration collection.
        /// </summary>
        public List<int?> GetMonitorNumbers()
        {
            return _monitorConfigRepo.MonitorConfigCollection
                .Where(mc => mc.MonitorNumber.HasValue)
                .Select(mc => mc.MonitorNumber).ToList();
        }

        /// <summary>
        /// Given a query for a given monitor number, decide whether to accept or deny the connection.
        /// Accept if the monitor number is automatically accepted.
        /// Otherwise, check the queue to see if a user has already been prompted.
        /// Otherwise, pop up a dialog and ask, and wait for the answer.
        /// </summary>
        /// <param name="monitorNumber">The monitor number to check.</param>
        /// <returns>Should the query be accepted?</returns>
        public async Task<bool> AcceptMonitorCellModification(int? monitorNumber)
        {
            // Find the matching monitor index to get config
            if (_monitorConfigRepo.MonitorConfigCollection.FirstOrDefault(mc =>
                 mc.MonitorNumber == monitorNumber)?.AcceptAllIncomingVideo ?? false)
            {
                return true;
            }

            bool acceptMonitorData = false;
            // Check and add are not atomic: two first requests arriving together can each open
            // their own dialog, and the later AddOrUpdate replaces the earlier entry.
            if (_pendingConfirmations.TryGetValue(monitorNumber, out AcceptMonitorCellModificationDialog confirmationModel))
            {
                // Blocks until the first caller releases the lock after the dialog closes, then
                // reuses its answer. A closed dialog with no result counts as deny.
                confirmationModel.IncCount();
                await confirmationModel.Lock.WaitAsync();
                try
                {
                    acceptMonitorData = confirmationModel.DialogResult ?? false;
                }
                finally
                {
                    confirmationModel.Lock.Release();
                }
            }
            else
            {
                confirmationModel = new AcceptMonitorCellModificationDialog(monitorNumber);
                // Taken before the dialog is registered, so a joiner cannot read DialogResult
                // before the operator answers.
                await confirmationModel.Lock.WaitAsync();
                try
                {
                    _pendingConfirmations.AddOrUpdate(monitorNumber, confirmationModel);
                    try
                    {
                        acceptMonitorData = _windowManager.ShowConfirmationDialog(confirmationModel) ?? false;
                    }
                    finally
                    {
                        // Removed before the lock is released, so requests arriving after the
                        // answer open a new dialog instead of reusing the old one.
                        AcceptMonitorCellModificationDialog dummy;
                        _pendingConfirmations.TryRemove(monitorNumber, out dummy);
                    }
                }
                finally
                {
                    confirmationModel.Lock.Release();
                }
            } 
            return acceptMonitorData;
        }
    }
}
