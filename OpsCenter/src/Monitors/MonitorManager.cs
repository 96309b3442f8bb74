/*
 * Keeps an observable collection of monitor models in step with the repository and pushes tab
 * layout changes to the local monitor service. LoadAsync clears the collection and fills it from
 * the pages of a repository refresh. The add, modify and cell handlers fetch single monitors and
 * swap them in through UpdateCollection. Every change to the collection made here happens under
 * its SynchronizeRoot lock. Tab changes go into a subject that is throttled and published only
 * after Register has been called; until then NotifyTabChanged values are dropped.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Core;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// Manages Monitor walls and their use in tab walls
    /// </summary>
    public class MonitorManager : SeManagerBase, IMonitorManager
    {
        #region Fields

        private readonly ISecurityManager _securityManager;
        private readonly IRemoteMonitorService _remoteMonitorService;
        private readonly ILocalMonitorService _localMonitorService;
        /// <summary>
        /// A plain Subject does not replay, so tab changes sent before Register subscribes are
        /// lost.
        /// </summary>
        private readonly ISubject<TabViewModel> _tabChangedSubject;
        /// <summary>
        /// Register moves tab notifications onto this scheduler before throttling them.
        /// </summary>
        private readonly IScheduler _scheduler;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ILoginManager _loginManager;
        /// <summary>
        /// Each mutation in this class locks SynchronizeRoot, so a replace in UpdateCollection is
        /// never seen half done by code that takes the same lock.
        /// </summary>
        private readonly SynchronizedObservableCollection<MonitorModel> _monitors;
        /// <summary>
        /// Starts as Disposable.Empty, so CancelLoad before the first LoadAsync disposes nothing
        /// and does not throw.
        /// </summary>
        private IDisposable _loadingSubscription = Disposable.Empty;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorManager" /> class.
        /// </summary>
        /// <param name="messenger"></param>
        public MonitorManager(ISecurityManager securityManager, IRemoteMonitorService remoteMonitorService, ILocalMonitorService localMonitorService,
            ISchedulerFactory schedulerFactory, IWorkspaceManager workspaceManager, GalaSoft.MvvmLight.Messaging.IMessenger messenger,
            ILoginManager loginManager) : base(securityManager, messenger)
        {
            _securityManager = securityManager;
            _remoteMonitorService = remoteMonitorService;
            _localMonitorService = localMonitorService;
            _scheduler = schedulerFactory.GetEventLoopScheduler("MonitorManager");
            _tabChangedSubject = new Subject<TabViewModel>();
            _monitors = new SynchronizedObservableCollection<MonitorModel>();
            _workspaceManager = workspaceManager;
            _loginManager = loginManager;
            // Refresh messages from the messenger are routed to MonitorRefreshMessageReceived for
            // the life of this registration.
            messengerInstance.Register<MonitorRefreshMessage>(this, MonitorRefreshMessageReceived);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Monitor Walls
        /// </summary>
        public ObservableCollection<MonitorModel> Monitors => _monitors;

        public IRemoteMonitorService RemoteMonitorService => _remoteMonitorService;

        public ILocalMonitorService LocalMonitorService => _localMonitorService;

        #endregion Properties

        #region IMonitorManager Methods

        /// <summary>
        /// Handles the add monitor async.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="monitorId"></param>
        /// <param name="monitorName">Name of the monitor.</param>
        /// <returns></returns>
        public async Task HandleAddMonitorAsync(string systemId, string monitorId, string monitorName)
        {
            // A null lookup result leaves the collection untouched.
            var newMonitor = await Repository.Monitors.GetMonitorByIdAsync(systemId, monitorId);
            if (newMonitor != null)
            {
                UpdateCollection(newMonitor);
            }
        }

        /// <summary>
        /// Handles the modify monitor asynchronous.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="monitorId">The monitor identifier.</param>
        /// <param name="monitorName">Old monitor name.</param>
        /// <param name="cellLayout">The monitor's layout (for example, if changes from 2x2 to 3x3).</param>
        /// <param name="newMonitorName">New name of the monitor.</param>
        /// <param name="newMonitorNumber">New monitor number to display.</param>
        /// <param name="oldMonitorNumber">Old monitor number.</param>
        /// <returns></returns>
        public async Task HandleModifyMonitorAsync(string systemId, string monitorId, string monitorName, string cellLayout,
            string newMonitorName, int? newMonitorNumber, int? oldMonitorNumber)
        {
            var newMonitor = await Repository.Monitors.GetMonitorByIdAsync(systemId, monitorId);
            if (newMonitor == null)
            {
                return;
            }

            // The collection is updated before the local update is tried. If the local service
            // then throws, the exception is logged at debug level and the new model stays in the
            // collection.
            UpdateCollection(newMonitor);

            try
            {
                await _localMonitorService.TryUpdateMonitorAsync(newMonitor, cellLayout, newMonitorNumber, newMonitorName, oldMonitorNumber);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Handles the remove monitor async.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="monitorId">The monitor identifier.</param>
        public void HandleRemoveMonitorAsync(string systemId, string monitorId)
        {
            // Removes every entry whose Id equals monitorId with an ordinal comparison; with no
            // match the collection is unchanged.
            lock (_monitors.SynchronizeRoot)
            {
                Monitors.RemoveAll(m => string.Equals(m.Id, monitorId));
            }
        }

        /// <summary>
        /// Handles the modify cell async.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="cellIndex">Index of the cell.</param>
        /// <param name="monitorId">The monitor identifier.</param>
        /// <param name="monitorName">Old monitor name.</param>
        /// <param name="newDataSourceId">The new data source identifier.</param>
        /// <param name="newSpeed">The new speed.</param>
        /// <param name="newTime">The new time.</param>
        /// <returns></returns>
        public async Task HandleModifyCellAsync(string systemId, string cellIndex, string monitorId, string monitorName,
            string newDataSourceId, string newSpeed, string newTime)
        {
            try
            {
                // Unlike the other handlers, this one loads all monitors and takes the first with
                // a matching Id, without filtering on systemId.
                var updatedMonitor = (await Repository.Monitors.GetAll()).FirstOrDefault(m => m.Id == monitorId);
                if (updatedMonitor == null)
                {
                    Log.Info($"Monitor with ID {monitorId} not found.");
                    return;
                }

                // Only monitors bound to this workstation are touched. For example, DeviceId "WS1"
                // with workstation "WS2" leaves the collection and the local service alone, and
                // nothing is logged.
                if (updatedMonitor.DeviceId != null && updatedMonitor.DeviceId.Equals(_loginManager.GetWorkstationId()))
                {
                    UpdateCollection(updatedMonitor);

                    // The monitor number may be null and is passed on as the screen number. The
                    // final false argument is passed as a fixed value.
                    int? screenNum = updatedMonitor.Number;
                    await LocalMonitorService.HandleModifyCellAsync(updatedMonitor.DeviceId, cellIndex, monitorId, screenNum, monitorName,
                        newDataSourceId, newSpeed, newTime, false);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error handling monitor cell change.", ex);
            }
        }

        /// <summary>
        /// Registers to events from this manager.
        /// </summary>
        /// <returns>Disposable to invalidate the subscriptions.</returns>
        public IDisposable Register() => _tabChangedSubject
            .ObserveOn(_scheduler)
            .Throttle(TimeSpan.FromMilliseconds(250))
            .Subscribe(async t =>
            {
                // Exceptions from the publish are caught and logged inside this async lambda.
                try
                {
                    // Throttle forwards a tab only after 250 ms without a newer one. For example,
                    // changes at 0, 100 and 200 ms give a single publish of the third tab, at
                    // about 450 ms. Subscribe treats the async lambda as returning nothing, so a
                    // throw here could not flow back into the observable; hence the catch.
                    await PublishUpdate(t);
                }
                catch (Exception ex)
                {
                    Log.Error("Error publishing monitor layout update.", ex);
                }
            });

        /// <summary>
        /// Notifies the tab changed asynchronous.
        /// </summary>
        /// <param name="tabViewModel">The tab to store change</param>
        /// <returns></returns>
        public void NotifyTabChanged(TabViewModel tabViewModel)
        {
            // Drops null tabs, tabs without a layout, and every change made while a workspace is
            // loading.
            if (tabViewModel?.CurrentLayout == null || _workspaceManager.IsWorkspaceLoading)
            {
                return;
            }

            _tabChangedSubject.OnNext(tabViewModel);
        }

        private async Task PublishUpdate(TabViewModel tabViewModel)
        {
            // Without a security manager nothing is published.
            if (_securityManager == null)
            {
                return;
            }

            await _localMonitorService.PublishSerMonitorLayoutUpdate(tabViewModel);
        }

        /// <summary>
        /// Loads monitors the asynchronous.
        /// </summary>
        /// <returns></returns>
        public async Task LoadAsync()
        {
            lock (_monitors.SynchronizeRoot)
            {
                // Disposing the previous subscription stops an earlier refresh from appending
                // pages after the Clear below.
                CancelLoad();

                Monitors.Clear();

                // Refresh returns a paged result; each page's Data is mapped and appended in
                // arrival order. Only the setup runs under the lock; the page callback runs later,
                // whenever a page arrives.
                var result = Repository.Monitors.Refresh();
                _loadingSubscription = result.Observable.Subscribe(page =>
                {
                    foreach (var monitorModel in page.Data.Select(MapSerMonitor))
                    {
                        Monitors.Add(monitorModel);
                    }
                });
            }

            // Runs after the subscription is in place but does not wait for any page to arrive.
            await ValidateLocalConfiguration();
        }

        /// <summary>
        /// Cancels the load.
        /// </summary>
        public void CancelLoad()
        {
            // The disposed subscription stays in the field until the next LoadAsync replaces it.
            _loadingSubscription.Dispose();
        }

        /// <summary>
        /// The messenger needs a void handler, hence async void; the catch keeps refresh failures
        /// from escaping as unobserved exceptions.
        /// </summary>
        private async void MonitorRefreshMessageReceived(MonitorRefreshMessage message)
        {
            try
            {
                await Repository.Monitors.Refresh();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        private async Task ValidateLocalConfiguration()
        {
            // The validation result is only logged; it does not change the collection.
            if (await _localMonitorService.ValidateLocalMonitorConfiguration())
            {
                Log.Info("Local configuration successfully validated.");
            }
            else
            {
                Log.Warn("Local configuration invalid.");
            }
        }

        /// <summary>
        /// Replace is remove-then-append, so the updated entry moves to the end. For example, [A,
        /// B, C] updated with B gives [A, C, B'].
        /// </summary>
        private void UpdateCollection(ISerMonitor newMonitor)
        {
            if (newMonitor == null)
            {
                return;
            }

            // Holding the lock across both steps means no reader that also locks sees the monitor
            // missing between removal and addition.
            lock (_monitors.SynchronizeRoot)
            {
                Trace.WriteLine($"Removing monitor {newMonitor.Id}.");
                Monitors.RemoveAll(m => string.Equals(m.Id, newMonitor.Id));

                Trace.WriteLine($"Adding new monitor {newMonitor.Id}.");
                Monitors.Add(MapSerMonitor(newMonitor));
            }
        }

        /// <summary>
        /// Used as a method group by LoadAsync and directly by UpdateCollection, so both paths
        /// build models the same way.
        /// </summary>
        private MonitorModel MapSerMonitor(ISerMonitor arg)
        {
            return arg.ToMonitorModel();
        }

        public Task UnloadAsync()
        {
            // Clears synchronously under the lock and returns an already completed task.
            lock (_monitors.SynchronizeRoot)
            {
                Monitors.Clear();
            }
            return Task.CompletedTask;
        }
        #endregion
    }
}
