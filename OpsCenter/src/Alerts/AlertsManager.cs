/*
 * Coordinates the client's alert list: it collects events pushed over one web socket per connected
 * system and from retroactive server queries, and turns them into alerts, updates or removals.
 * Incoming events and dismissals go into two queues guarded by a lock. A repeating timer, or an
 * immediate call, swaps both queues out and applies them to Alerts inside a MajorChange scope,
 * then raises AlertsProcessed on the UI context. Each add, update, snooze, suppress or removal is
 * passed on to the snooze, alarm and sound managers, which share this instance. Login enables
 * intake, and logoff stops the timer, clears all alert state and disposes every socket.
 * Situation-type configurations are loaded when systems connect and are kept current by
 * SituationModifiedMessage, and they decide which events become alerts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.Shared.Alerts;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.UI.Alerts.Models;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.PluginHost.Helpers;
using Dranetia.Phoenix.UI.Prime.PluginsList;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Workspace;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Phoenix.UI.Alerts.Helpers;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.Common.Threading;
using NodaTime;
using Dranetia.Phoenix.UI.Dialogs;
using Timer = System.Timers.Timer;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// The purpose of the <see cref="AlertsManager"/> is to centralize all of the Event & Notification logic.
    /// </summary>
    public class AlertsManager : SeManagerBase, IAlertsManager, IWebSocketManagerCallbacks
    {
        public const int DEFAULT_SUPPRESS_TIME_IN_SECONDS = 3600;
        /// <summary>
        /// Fixed UTC starting point for the last-received timestamp. It is restored at logoff, so
        /// the first retroactive query after login starts from here instead of from a stale session
        /// value.
        /// </summary>
        public static readonly DateTime DEFAULT_LAST_WEB_SOCKET_EVENT_RECEIVED = new DateTime(2013, 1, 1, 0, 0 ,0, DateTimeKind.Utc);
        
        /// <summary>
        /// Period of the processing timer, read once from settings when the type is initialized.
        /// </summary>
        private static readonly int ALERT_PROCESSING_INTERVAL_IN_MS = Settings.Default.AlertProcessingIntervalInMilliseconds;
        /// <summary>
        /// Separate cap applied to ack-needed and no-ack-needed alerts in ProcessEvent. Each kind
        /// is counted on its own against this value.
        /// </summary>
        public static readonly int MAX_ALERTS = Settings.Default.MaxAlerts;
        /// <summary>
        /// An event whose receive time is more than this far past its own timestamp is logged as
        /// late, unless its alert is snoozed.
        /// </summary>
        private static readonly TimeSpan EVENT_LATENCY_WARNING_THRESHOLD = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Subtracted from the last web socket receive time, so the retroactive query overlaps the
        /// period just before the socket's last known event.
        /// </summary>
        public const uint RETROACTIVE_EVENTS_BUFFER_MINUTES = 5;
        private const string EVENT_VIEWER_PLUGIN_NAME = "Event Viewer";

        /// <summary>
        /// Ack states accepted from web socket events. Any other state is dropped before lookup or
        /// creation.
        /// </summary>
        private static readonly ReadOnlyCollection<string> WEB_SOCKET_ACK_STATE_FILTER = new ReadOnlyCollection<string>(new List<string> { "ack_needed", "auto_acked", "no_ack_needed", "silenced" });
        private static readonly ReadOnlyCollection<string> ACK_NEEDED_ACK_STATE_FILTER = new ReadOnlyCollection<string>(new List<string> { "ack_needed", "silenced" });
        /// <summary>
        /// Events in these states are removed from the list if present and are never created.
        /// </summary>
        private static readonly ReadOnlyCollection<string> REMOVE_FROM_LIST_ACK_STATE_FILTER = new ReadOnlyCollection<string>(new List<string> { "acked", "auto_acked" });
        /// <summary>
        /// Situation types that are dropped in ProcessEvent before any list change.
        /// </summary>
        private static readonly ReadOnlyCollection<string> NO_ALERT_FOR_SITUATION_TYPE_FILTER = new ReadOnlyCollection<string>(new List<string> { "system/client_push", "system/client_push_ack" });

        private ISecurityManager _securityManager;
        private AlertsView _alertsView;
        private readonly SnoozeManager _snoozeManager;
        private readonly AlarmManager _alarmManager;
        private readonly AlertSoundManager _alertSoundManager;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ITabLayoutManager _tabLayoutManager;
        private readonly IFileIO _fileIO;
        private readonly ILoginManager _loginManager;
        private readonly INavigationManager _navigationManager;
        private readonly IWindowComponent _windowComponent;
        private readonly LaunchAssociatedVideoHelper _launchAssociatedVideoHelper;
        /// <summary>
        /// Keyed by Address:Port of the system, so each system has at most one manager. A replaced
        /// or removed entry is disposed.
        /// </summary>
        private readonly ConcurrentDictionary<string, WebSocketManager> _webSocketManagers;
        private readonly IMapHelper _mapHelper;
        /// <summary>
        /// Repeating System.Timers.Timer. Its Elapsed handler runs off the UI thread, which is why
        /// results are marshalled back through UIContext.
        /// </summary>
        private readonly Timer _eventTimer;
        /// <summary>
        /// Set on login and cleared on logoff. It gates both receipt of web socket events and
        /// ProcessEvent, so events already queued at logoff are discarded instead of creating
        /// alerts.
        /// </summary>
        private bool _allowNewData = true;
        /// <summary>
        /// Updated in UTC on every accepted web socket event. It is the lower bound, less the
        /// buffer minutes, for the next retroactive query.
        /// </summary>
        private DateTime _lastWebSocketEventReceivedTimeStamp = DEFAULT_LAST_WEB_SOCKET_EVENT_RECEIVED;
        private readonly ConcurrentDictionary<string, SituationTypeSettingsModel> _situationTypeConfigs = new ConcurrentDictionary<string, SituationTypeSettingsModel>();
        /// <summary>
        /// Set by DismissAll and consumed and reset by the next ProcessAlerts pass that has work.
        /// </summary>
        protected bool _shouldDismissAll;

        /// <summary>
        /// Filled by EnqueueEvent/EnqueueEvents and replaced wholesale by ProcessAlerts. Only touch
        /// it under _queueLock.
        /// </summary>
        protected Queue<Tuple<ISerEvent, EventSource>> _eventQueue = new Queue<Tuple<ISerEvent, EventSource>>();
        /// <summary>
        /// Alerts waiting to be removed, filled by Acknowledge, AcknowledgeAll and Dismiss.
        /// ProcessAlerts swaps it out under _queueLock like the event queue.
        /// </summary>
        protected Queue<IAlert> _pendingDismissals = new Queue<IAlert>();
        private readonly object _queueLock = new object();
        private readonly AvailablePluginList _pluginList;

        public AlertList Alerts { get; } = new AlertList();

        public enum EventSource
        {
            WEB_SOCKET,
            QUERY_REQUEST
        }

        public AlertsManager(
            IGlobalWindowManager globalWindowManager,
            IWorkspaceManager workspaceManager,
            ISecurityManager securityManager,
            ISchedulerFactory schedulerFactory,
            IDispatcher dispatcher,
            IMediaPlayer mediaPlayer,
            IFileIO fileIO,
            ILoginManager loginManager,
            ITabLayoutManager tabLayoutManager,
            INavigationManager navigationManager,
            IWindowComponent windowComponent,
            IMessenger messenger,
            AvailablePluginList pluginList,
            LaunchAssociatedVideoHelper launchAssociatedVideoHelper) : base(securityManager, messenger)
        {
            // The snooze, alarm and sound managers each receive this instance and are kept in step
            // through AlertUpdated and RemoveAlert.
            _snoozeManager = new SnoozeManager(this, schedulerFactory, dispatcher);
            _alarmManager = new AlarmManager(this, dispatcher);
            _alertSoundManager = new AlertSoundManager(this, schedulerFactory, mediaPlayer, fileIO);
            _fileIO = fileIO;
            _loginManager = loginManager;
            _webSocketManagers = new ConcurrentDictionary<string, WebSocketManager>();
            _mapHelper = new MapHelper(workspaceManager, securityManager);

            _securityManager = securityManager;
            _workspaceManager = workspaceManager;
            _globalWindowManager = globalWindowManager;
            _tabLayoutManager = tabLayoutManager;
            _navigationManager = navigationManager;
            _windowComponent = windowComponent;
            _pluginList = pluginList;
            _launchAssociatedVideoHelper = launchAssociatedVideoHelper;
           
            // Created stopped. EnsureEventProcessor starts it on the first enqueue, and logoff
            // stops it.
            _eventTimer = new Timer(ALERT_PROCESSING_INTERVAL_IN_MS) { AutoReset = true };
            // Ticks can overlap a pass that is still running. ProcessAlerts then returns early
            // while Alerts.MajorChange is active.
            _eventTimer.Elapsed += (sender, args) => ProcessAlerts().RunAsync();

            messenger.Register<SituationModifiedMessage>(this, async msg => await SituationModifiedMessageReceived(msg));
        }

        #region Public Events

        public event EventHandler<AlertsProcessedEventArgs> AlertsProcessed;

        #endregion

        #region Public Methods

        /// <summary>
        /// When the server allows a bulk acknowledge, one call is made, and the alerts needing
        /// acknowledgement are queued for removal and processed at once. Otherwise each such alert
        /// is acknowledged individually without awaiting the result.
        /// </summary>
        public async Task AcknowledgeAll()
        {
            if (await Repository.Events.CanAcknowledgeAll())
            {
                // The snapshot is taken before the server call, so only alerts that needed
                // acknowledgement at this moment are dismissed locally.
                var pendingDismissals = new List<IAlert>();
                for(int i = 0; i < Alerts.Count; i++)
                {
                    IAlert alert = Alerts[i];
                    if (alert.NeedsAcknowledgement)
                    {
                        pendingDismissals.Add(alert);
                    }
                }

                await Repository.Events.AcknowledgeAll();

                // Cache the alerts that were dismissed
                lock (_queueLock)
                {
                    pendingDismissals.ForEach(_pendingDismissals.Enqueue);
                }

                // Processes the dismissals now instead of waiting for the next timer tick.
                await ProcessAlerts();

                // Re-queries the server so alerts still unacknowledged after the bulk call come
                // back into the queue.
                await GetListOfUnacknowledgedEvents();
            }
            else
            {
                for (int i = 0; i < Alerts.Count; i++)
                {
                    IAlert alert = Alerts[i];
                    if (alert.NeedsAcknowledgement)
                    {
                        // Fire-and-forget: failures are only logged inside Acknowledge, and this
                        // method returns before they finish.
                        Acknowledge(alert).RunAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the alert reports a successful acknowledge. The alert is then
        /// queued for removal on the next processing pass. Throws when called on an alert that does
        /// not need acknowledgement, the opposite of the rule in Dismiss.
        /// </summary>
        public async Task<bool> Acknowledge(IAlert alert)
        {
            if (!alert.NeedsAcknowledgement)
            {
                throw new InvalidOperationException("This notification must be dismissed, not acknowledged.");
            }

            if (await alert.Acknowledge())
            {
                lock (_queueLock)
                {
                    _pendingDismissals.Enqueue(alert);
                }
                return true;
            }

            Log.Warn("Failed to acknowledge alert.");
            return false;
        }

        public AlertsView AlertsView
        {
            get { return _alertsView; }

            private set
            {
                _alertsView = value;
                NotifyPropertyChanged("AlertsView");
            }
        }

        /// <summary>
        /// Queues an alert that needs no acknowledgement for removal on the next processing pass.
        /// Alerts needing acknowledgement are rejected with an exception.
        /// </summary>
        public void Dismiss(IAlert alert)
        {
            if (alert.NeedsAcknowledgement)
            {
                throw new InvalidOperationException("This notification must be acknowledged, not dismissed.");
            }

            lock (_queueLock)
            {
                _pendingDismissals.Enqueue(alert);
            }
        }

        public void DismissAll()
        {
            // Only sets a flag. The next ProcessAlerts pass with any work removes every alert that
            // does not need acknowledgement.
            _shouldDismissAll = true;
        }

        /// <summary>
        /// Get the list of ISerDataSource associated with an event.
        /// </summary>
        /// <param name="alert">The alert to get the data sources from.</param>
        /// <returns>The list of data sources.</returns>
        private async Task<List<ISerDataSource>> GetAssociatedDataSources(IAlert alert)
        {
            // Starts from all sources of the alert. For an EventAlertModel whose event carries an
            // alarm_index property, it narrows to the one source with that Index. For example,
            // alarm_index "2" with three associated sources keeps only the source whose Index is
            // 2. If no source has that Index, the full list stays.
            List<ISerDataSource> associatedDataSources = await alert.GetAssociatedDataSources();

            //if this is a multpile sensor event, and we have configured a data_Source, get only the data source that corresponds
            EventAlertModel eam = null;
            int alarmSensorIndex = -1;
            try
            {
                eam = alert as EventAlertModel;
                if (eam != null && eam.AssociatedDataSources != null)
                {
                    object val = "";
                    if (eam?.SerEvent?.Properties?.TryGetValue("alarm_index", out val) == true)
                    {
                        string strOfAlarmSensorIndex = val?.ToString();
                        if (!string.IsNullOrEmpty(strOfAlarmSensorIndex))
                        {
                            // A non-numeric value throws here, is caught below and leaves the
                            // index at -1, so no narrowing happens.
                            alarmSensorIndex = Convert.ToInt32(strOfAlarmSensorIndex);

                            // The bound is checked against the model's AssociatedDataSources
                            // count. With two sources, an index of 2 is out of range and reset to
                            // -1.
                            if (eam.AssociatedDataSources.Count <= alarmSensorIndex)
                            {
                                alarmSensorIndex = -1; //invalid index
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                alarmSensorIndex = -1;
            }
            try
            {
                if (eam != null && alarmSensorIndex >= 0)
                {
                    ISerDataSource singleDataSource = null;
                    foreach (ISerDataSource dataSource in associatedDataSources)
                    {
                        if (dataSource.Index != null && dataSource.Index == alarmSensorIndex)
                        {
                            singleDataSource = dataSource;
                            break;
                        }

                    }
                    if (singleDataSource != null)
                    {
                        associatedDataSources = new List<ISerDataSource>();
                        associatedDataSources.Add(singleDataSource); //just play the one
                    }

                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                // If narrowing fails, the result is an empty list rather than the unfiltered one.
                associatedDataSources = new List<ISerDataSource>();
            }


            return associatedDataSources;
        }

        /// <summary>
        /// Checks <see cref="AvailablePluginList"/> if <see cref="EVENT_VIEWER_PLUGIN_NAME"/> exist or not.
        /// </summary>
        /// <returns></returns>
        public bool IsEventViewerPluginAvailable()
        {
            // Null-tolerant check against the plugin list, matched by exact, case-sensitive name.
            return _pluginList?.AvailablePlugins?.FirstOrDefault(x => x.Name.Equals(EVENT_VIEWER_PLUGIN_NAME)) != null;
        }

        public void LaunchEventLog()
        {
            // Create a new sheet and load the event viewer
            PluginMetaData eventLogPlugin = _pluginList.AvailablePlugins.FirstOrDefault(x => x.Name.Equals(EVENT_VIEWER_PLUGIN_NAME));
            if (eventLogPlugin != null)
            {
                // Opens the viewer in the next free cell. If the plugin is missing, a dialog is
                // shown instead.
                _workspaceManager.LoadCellSourceInNextAvailableCell(eventLogPlugin, LaunchContentSourceTriggerType.BUTTON_CLICK);
            }
            else
            {
                _globalWindowManager.ShowEventViewerNotFoundDialog();
            }
        }

        /// <summary>
        /// Called by the snooze manager when a snooze ends. It treats the change as a snooze change
        /// so sound and alarm state are re-evaluated, then tells listeners that snooze state
        /// changed.
        /// </summary>
        public void OnSnoozeWakeup(IAlert alert)
        {
            AlertUpdated(alert, false, true, false);
            UIContext.Send(() => RaiseAlertsProcessed(true));
        }
        
        /// <summary>
        /// async void: callers cannot await it or observe the server call. The local snooze takes
        /// effect first, and a failed server notification is only logged at debug level.
        /// </summary>
        public async void Snooze(IAlert alert, int durationInSeconds)
        {
            _snoozeManager.Snooze(alert, durationInSeconds);

            EventAlertModel alertModel = alert as EventAlertModel;
            if (alertModel != null && alertModel.SerEvent != null)
            {
                // Send a ClientSnoozeEvent to the server
                string userPath = _securityManager.SerUser?.UPN;

                // The event time string is parsed and converted to UTC before it goes into the
                // snooze event. A parse failure here is outside the try block.
                DateTime time = DateTime.Parse(alertModel.SerEvent.Time).ToUniversalTime();
                var clientSnoozeEvent = new SerClientSnoozeEvent(alertModel.SerEvent.ID, alertModel.SerEvent.Situation_Type, time, durationInSeconds, _loginManager.GetWorkstationId(), userPath, DateTime.Now);
                try
                {
                    await Repository.Events.AddClientEvent2(alertModel.SerEvent.SystemId, clientSnoozeEvent);
                    Log.DebugFormat("Sent ClientSnoozeEvent [ eventID: {0} sourceID: {1} ]", alertModel.SerEvent.ID, alertModel.SourceID);
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }

            // Runs whether or not the server was notified, so local snooze state and listeners are
            // always updated.
            AlertUpdated(alert, false, true, false);
            UIContext.Send(() => RaiseAlertsProcessed(true));
        }

        /// <summary>
        /// Passes the change to the other managers as a suppression change only when the alert
        /// reports success. On failure it logs and returns false with no local update.
        /// </summary>
        public async Task<bool> Suppress(IAlert alert)
        {
            if (await alert.Suppress())
            {
                AlertUpdated(alert, true, false, false);
                return true;
            }

            Log.Warn("Failed to suppress alert.");
            return false;
        }

        /// <summary>
        /// Mirror of Suppress: a successful unsuppress is reported as a suppression change, and a
        /// failure is logged and returns false.
        /// </summary>
        public async Task<bool> Unsuppress(IAlert alert)
        {
            if (await alert.Unsuppress())
            {
                AlertUpdated(alert, true, false, false);
                return true;
            }

            Log.Warn("Failed to unsuppress alert.");
            return false;
        }

        #endregion

        #region IWebSocketManagerCallbacks Methods

        /// <summary>
        /// Each new or re-established socket connection triggers a retroactive query, so events
        /// missed while disconnected are queued.
        /// </summary>
        public Task WebSocketConnectionEstablished(WebSocketManager sender)
        {
            return GetListOfUnacknowledgedEvents();
        }

        /// <summary>
        /// Returns a completed task at once. The event is only queued here, and all list changes
        /// happen later in ProcessAlerts.
        /// </summary>
        public Task WebSocketEventReceived(WebSocketManager sender, ISerEvent serEvent)
        {
            // log device online/offline event
            if (Settings.Default.EnableDeviceOnlineOfflineLogging &&
                (string.Equals(serEvent.Situation_Type, "system/device_online") || string.Equals(serEvent.Situation_Type, "system/device_offline")))
                Log.Debug($"Got an {serEvent.Situation_Type} event for device {serEvent.Source_Device_ID}. [event time: {serEvent.Time}] [allow new data: {_allowNewData}]");

            if (_allowNewData)
            {
                // Stamped before the latency check and used as its "now". With an event time of
                // 12:00:00 and receipt at 12:00:20, the delta is 20 s, which exceeds the 15 s
                // threshold and is logged.
                _lastWebSocketEventReceivedTimeStamp = DateTime.UtcNow;

                try
                {
                    TimeSpan deltaTime = _lastWebSocketEventReceivedTimeStamp - DateTime.Parse(serEvent.Time).ToUniversalTime();

                    if (deltaTime > EVENT_LATENCY_WARNING_THRESHOLD)
                    {
                        IAlert alert = null;

                        // Don't warn on snoozed alerts: it's fine if they arrive late.
                        if (!Alerts.TryGetValue(serEvent.ID, out alert) ||
                            alert == null ||
                            !_snoozeManager.Contains(alert))
                        {
                            Log.WarnFormat("Event latency warning: {0} ({1}) arrived {2} late.",
                                serEvent.Situation_Type, serEvent.ID, deltaTime);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.DebugException(e);
                }

                // Queued even when the latency check throws, because that check is only
                // diagnostic.
                EnqueueEvent(serEvent, EventSource.WEB_SOCKET);
            }

            return Task.CompletedTask;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Single point that keeps the snooze, alarm and sound managers in step for any change to
        /// an alert. The sound update runs without being awaited.
        /// </summary>
        private void AlertUpdated(IAlert alert, bool isSuppressedChanged, bool isSnoozeChanged, bool isNew)
        {
            _snoozeManager.AlertUpdated(alert);
            _alarmManager.AlertUpdated(alert, isNew);
            _alertSoundManager.AlertUpdated(alert, isSuppressedChanged, isSnoozeChanged).RunAsync();
        }

        /// <summary>
        /// Idempotent once the timer runs. On the first call it drains any queued events at once
        /// instead of waiting a full interval, then starts the repeating timer.
        /// </summary>
        private void EnsureEventProcessor()
        {
            if (_eventTimer.Enabled)
            {
                return;
            }

            // Processs events in the queue now to get rid of initial delay.
            if (_eventQueue.Count > 0)
            {
                ProcessAlerts().RunAsync();
            }

            _eventTimer.Start();
        }

        /// <summary>
        /// Asks for up to MaxAlerts events since the last receive time less the buffer. If the last
        /// event arrived at 10:30 UTC, the query starts at 10:25. Failures are logged, and no
        /// events are queued.
        /// </summary>
        private async Task GetListOfUnacknowledgedEvents()
        {
            try
            {
                // We don't need to clear out old alerts because older ones will drop off once we get
                // MaxAlerts (which is the limit on the number of alerts we support).
                EnqueueEvents(await Repository.Events.GetRetroactiveWebSocketEvents(Settings.Default.MaxAlerts, _lastWebSocketEventReceivedTimeStamp.AddMinutes(-RETROACTIVE_EVENTS_BUFFER_MINUTES)), EventSource.QUERY_REQUEST);
            }
            catch (Exception e)
            {
                Log.InfoException("Could not get list of unacknowledged events.", e);
            }
        }
        
        private async Task HandleTabWindowPlayback(TabWindow tabWindow, IAlert alert)
        {
            // Only a TabWindowViewModel with at least one tab is handled. The alert is loaded into
            // the first tab along with the window's shared playback bar.
            var tabWindowViewModel = tabWindow.DataContext as TabWindowViewModel;
            if (tabWindowViewModel != null)
            {
                var tabContainerViewModel = tabWindowViewModel.TabCVM;
                if (tabContainerViewModel != null && tabContainerViewModel.TabViewModels != null && tabContainerViewModel.TabViewModels.Count > 0)
                {
                    await tabContainerViewModel.TabViewModels[0].Capabilities.Alerts.LoadAlert(alert, tabWindow.SyncPlaybackBarViewModel);
                }
            }
        }

        private async Task LoadAlertConfiguration()
        {
            // The configuration may be null, and then nothing changes.
            AlertConfigurationModel alertConfig = await AlertConfigurationModel.LoadConfig(Repository, _fileIO);

            if (alertConfig != null)
            {
                int numSituationTypesAdded = 0;
                foreach (SituationTypeSettingsModel stm in alertConfig.SituationTypes)
                {
                    try
                    {
                        // TryAdd keeps an entry already held under the same key, so reloading
                        // after a reconnect does not replace configurations updated through
                        // situation messages. The logged count includes every entry attempted.
                        _situationTypeConfigs.TryAdd(stm.Key, stm);
                        numSituationTypesAdded++;
                    }
                    catch (Exception e)
                    {
                        Log.DebugException(e);
                    }
                }

                Log.InfoFormat("Successfully parsed {0} situation type configurations.", numSituationTypesAdded);
            }
        }

        protected override void OnUserLoggedIn(UserLoginMessage msg)
        {
            base.OnUserLoggedIn(msg);

            // Re-enables intake after a previous logoff. A new footer-mode view is created for
            // each session.
            _allowNewData = true;

            AlertsView = new AlertsView
            {
                ViewMode = AlertsViewMode.WINDOW_FOOTER
            };
        }

        protected override void OnUserLoggedOff(UserLogoffMessage msg)
        {
            base.OnUserLoggedOff(msg);

            // Intake is disabled before anything is cleared, so events arriving during cleanup are
            // not queued for processing.
            _allowNewData = false;
            _eventTimer.Stop();
            Alerts.Clear();
            _snoozeManager.Clear();
            _alarmManager.IsEnabled = false;
            _alertSoundManager.Clear();
            _launchAssociatedVideoHelper.TabWindows.Clear();
            // Resetting this means the first retroactive query of the next session reaches back to
            // the default start rather than to this session's last event.
            _lastWebSocketEventReceivedTimeStamp = DEFAULT_LAST_WEB_SOCKET_EVENT_RECEIVED;

            // Clean up web socket connections.
            foreach (WebSocketManager webSocketManager in _webSocketManagers.Values)
            {
                // Each manager is disabled before disposal, and the dictionary is emptied
                // afterwards, so the next login's connection messages create fresh sockets.
                webSocketManager.Enabled = false;
                webSocketManager.Dispose();
            }

            _webSocketManagers.Clear();
        }

        protected override async Task SystemConnectionsChanged(IList<SystemConnectionChangedMessage> msgs)
        {
            // Configuration is loaded, and alarms are enabled, whenever at least one site is
            // connected. Alarms are disabled when none is.
            if (Repository.ConnectionStore.GetConnectedSites().Any())
            {
                await LoadAlertConfiguration();

                _alarmManager.IsEnabled = true;
            }
            else
            {
                _alarmManager.IsEnabled = false;
            }

            foreach (SystemConnectionChangedMessage msg in msgs)
            {
                if (msg.ConnectedSystem != null)
                {
                    // Each message either connects or disconnects one system. A message with
                    // neither set is ignored.
                    AddWebSocket(msg.ConnectedSystem);
                }
                else if (msg.DisconnectedSystem != null)
                {
                    RemoveWebSocket(msg.DisconnectedSystem);
                }
            }

            // The base handler is started without being awaited, so this method can complete
            // before it does.
            base.SystemConnectionsChanged(msgs).RunAsync();
        }

        /// <summary>
        /// Creates an enabled socket for a system that the repository knows. A null model or an
        /// unknown system is ignored.
        /// </summary>
        private void AddWebSocket(SystemModel systemModel)
        {
            if (systemModel == null)
            {
                return;
            }

            ISerSystem serSystem = _securityManager.Repository.GetSystem(systemModel);
            if (serSystem == null)
            {
                return;
            }

            // One web socket per system.
            string key = GetWebSocketKey(systemModel);

            var callbackList = new List<IWebSocketManagerCallbacks>() { this };
            var webSocketManager = new WebSocketManager(serSystem, callbackList, true);
            webSocketManager.Enabled = true;

            // If a socket already exists for the same Address:Port, the old manager is disposed
            // and replaced by the new one.
            _webSocketManagers.AddOrUpdate(key, webSocketManager, (k, oldValue) =>
            {
                oldValue.Dispose();
                return webSocketManager;
            });
        }

        /// <summary>
        /// Disables and disposes the socket for this system, if one is held. An unknown key is a
        /// no-op.
        /// </summary>
        private void RemoveWebSocket(SystemModel systemModel)
        {
            WebSocketManager ws = null;
            string key = GetWebSocketKey(systemModel);
            if (_webSocketManagers.TryRemove(key, out ws))
            {
                ws.Enabled = false;
                ws.Dispose();
            }
        }

        /// <summary>
        /// Address and Port joined by a colon. Two system models with equal address and port share
        /// one socket slot.
        /// </summary>
        private string GetWebSocketKey(SystemModel systemModel)
        {
            return $"{systemModel.Address}:{systemModel.Port}";
        }
        
        public DataSourceAlertStatusModel GetAlertStatusByDataSourceID(string dataSourceID)
        {
            return _alarmManager.GetAlertStatusByDataSourceID(dataSourceID);
        }

        public IList<DataSourceAlertStatusModel> GetAllAlertStatuses()
        {
            return _alarmManager.GetAllAlertStatuses();
        }

        public void RegisterForAlarmUpdates(IDataSourceFrameworkElement source)
        {
            _alarmManager.RegisterForUpdates(source);
        }

        public void UnregisterForAlarmUpdates(IDataSourceFrameworkElement source, string dataSourceID = null)
        {
            _alarmManager.UnregisterForUpdates(source, dataSourceID);
        }

        /// <summary>
        /// Applies all queued work in one pass. It swaps out both queues under the lock, applies
        /// either dismiss-all or the individual dismissals, then each queued event in order, all
        /// inside one MajorChange scope. Listeners are then notified on the UI context.
        /// </summary>
        private async Task ProcessAlerts()
        {
            // Do not process events if data is being refreshed - UpdateCollection() will take care of it. 
            if (Alerts.MajorChange.IsActive)
            {
                return;
            }

            Queue<Tuple<ISerEvent, EventSource>> pendingEvents;
            Queue<IAlert> pendingDismissals;
            lock (_queueLock)
            {
                // Swapping in fresh queues lets producers keep enqueueing while this pass works on
                // a private snapshot.
                pendingEvents = Interlocked.Exchange(ref _eventQueue, new Queue<Tuple<ISerEvent, EventSource>>());
                pendingDismissals = Interlocked.Exchange(ref _pendingDismissals, new Queue<IAlert>());
            }
            if(!_shouldDismissAll && pendingDismissals.Count == 0 && pendingEvents.Count == 0)
            {
                // Nothing to process
                return;
            }
            int dismissed = 0;
            // MajorChange is active for the whole pass, including the awaited event processing.
            // Other passes and callers checking IsActive see the list as busy until the scope is
            // disposed.
            SimpleScope.Context ctx = Alerts.MajorChange.Begin();
            using (ctx)
            {
                // Remove dismissed alerts
                if (_shouldDismissAll)
                {
                    // Reset before the walk, so a DismissAll call during this pass is handled in
                    // the next one.
                    _shouldDismissAll = false;
                    // Walk through the list in reverse order while removing
                    for(int i = Alerts.Count - 1; i >= 0; i--)
                    {
                        IAlert alert = Alerts[i];
                        // don't remove alerts awaiting ack
                        if (alert != null && !alert.NeedsAcknowledgement)
                        {
                            dismissed++;
                            RemoveAlert(alert);
                        }
                    }

                    Trace.WriteLine($"Dismissed {dismissed} alerts");
                }
                else if (pendingDismissals.Count > 0)
                {
                    // This branch runs only without dismiss-all. When both are pending, the
                    // dismiss-all walk takes precedence over the dismissals swapped out in this
                    // pass.
                    dismissed = pendingDismissals.Count;
                    pendingDismissals.ForEach(RemoveAlert);
                    Trace.WriteLine($"Dismissed {pendingDismissals.Count} alerts");
                }

                // Process pending events
                await pendingEvents.ForEachAsync<ISerEvent, EventSource>(ProcessEvent);
            }
            // Send is used so listeners run on the UI context before the summary is traced.
            UIContext.Send(() => RaiseAlertsProcessed(false));

            Trace.WriteLine($"ProcessAlerts: Added {pendingEvents.Count} events, Removed {dismissed} events in {ctx.ElapsedMilliseconds:N0} ms, Alerts.Count = {Alerts.Count} ");
        }

        private void RaiseAlertsProcessed(bool wasAlertSnoozeChanged = false)
        {
            AlertsProcessed?.Invoke(this, new AlertsProcessedEventArgs(wasAlertSnoozeChanged));
        }

        /// <summary>
        /// Each enqueue also makes sure the timer is running, so the first event after login is
        /// processed without waiting a full interval.
        /// </summary>
        private void EnqueueEvent(ISerEvent serEvent, EventSource eventSource)
        {
            lock (_queueLock)
            {
                _eventQueue.Enqueue(Tuple.Create(serEvent, eventSource));
            }

            EnsureEventProcessor();
        }

        private void EnqueueEvents(IEnumerable<ISerEvent> serEvents, EventSource eventSource)
        {
            // A null result from the retroactive query is ignored and does not start the timer.
            if (serEvents == null)
            {
                return;
            }

            lock (_queueLock)
            {
                serEvents.Select(e => Tuple.Create(e, eventSource)).ForEach(_eventQueue.Enqueue);
            }

            EnsureEventProcessor();
        }

        /// <summary>
        /// Decides one queued event's effect. Dropped types and sources are ignored, acked or
        /// auto-acked states remove an existing alert, a known ID updates its alert, and otherwise
        /// a new alert is created if there is room. It is synchronous and always returns a
        /// completed task.
        /// </summary>
        private Task ProcessEvent(ISerEvent serEvent, EventSource eventSource)
        {
            // only create alerts if we're logged in
            if (!_allowNewData)
            {
                return Task.CompletedTask;
            }

            // These situation types aren't persisted on the Serenity Server. If they
            // come down the pipe, then we should just drop them.
            if (NO_ALERT_FOR_SITUATION_TYPE_FILTER.Contains(serEvent.Situation_Type))
            {
                return Task.CompletedTask;
            }

            // All acked and auto-acked events should be removed from the list (also should not event make it to the list).
            if (REMOVE_FROM_LIST_ACK_STATE_FILTER.Contains(serEvent.Ack_State))
            {
                IAlert preExistingAlert = null;
                // A removal for an ID not in the list has no effect.
                Alerts.TryGetValue(serEvent.ID, out preExistingAlert);

                if (preExistingAlert != null)
                {
                    RemoveAlert(preExistingAlert);
                }
                return Task.CompletedTask;
            }

            switch (eventSource)
            {
                case EventSource.QUERY_REQUEST:
                    // make sure list update events from query have occurred after last update
                    if (REMOVE_FROM_LIST_ACK_STATE_FILTER.Contains(serEvent.Ack_State))
                    {
                        return Task.CompletedTask;
                    }
                    break;

                case EventSource.WEB_SOCKET:
                    // For web socket events, we only need to show events that are ack needed.
                    if(!WEB_SOCKET_ACK_STATE_FILTER.Contains(serEvent.Ack_State))
                    {
                        return Task.CompletedTask;
                    }
                    break;
            }

            IAlert alert = Alerts.Find(serEvent.ID);
            if (alert != null)
            {
                // Alert already exists
                UpdateAlert(serEvent, alert);
            }
            else
            {
                bool isAckNeeded = false;
                if (EventAlertModel.IsAckNeeded(serEvent))
                {
                    // Capacity is checked per kind. If MaxAlerts were 100 and 100 ack-needed
                    // alerts are held, a new ack-needed event is dropped while a no-ack-needed
                    // event can still be added.
                    isAckNeeded = Alerts.AckNeededCount < MAX_ALERTS;
                }
                else
                {
                    isAckNeeded = Alerts.NoAckNeededCount < MAX_ALERTS;
                }

                if (isAckNeeded)
                {
                     // CreateAlert returns null when the situation type is unknown or not set to
                     // notify, and then nothing is added.
                     alert = CreateAlert(serEvent, eventSource);
                    if (alert != null)
                    {
                        Alerts.Add(alert);
                    }
                }
            }

            return Task.CompletedTask;
        }

        private async Task SituationModifiedMessageReceived(SituationModifiedMessage msg)
        {
            try
            {
                string sourceDeviceId = msg.SourceDeviceId;
                string modifiedSituationType = msg.ModifiedSituationType;

                // A message without a modified situation type is logged and ignored.
                if (!modifiedSituationType.HasValue())
                {
                    Log.Info($"Situation modified event is invalid. Source Device: {sourceDeviceId}." +
                             $" Modified Situation Type: {modifiedSituationType}.");
                    return;
                }

                await AddUpdateDeleteSituation(msg.ModifiedSituationType, msg.SourceDeviceId, msg.SituationType, msg.SystemId, msg.Changes);
            }
            catch (Exception e) when (e is TaskCanceledException || e is ArgumentException)
            {
                Log.WarnException(e);
            }
        }

        /// <summary>
        /// Keeps _situationTypeConfigs in step with server-side situation changes. A removal
        /// deletes the composite-key entry, and any other change re-reads the situation, applies
        /// the name and notify changes from the message, rebuilds the settings model and stores it.
        /// If the situation cannot be fetched, only a warning is logged.
        /// </summary>
        private async Task AddUpdateDeleteSituation(string modifiedSituationType, string sourceDeviceId, string situationType, string systemId, Dictionary<string, object> changesDict)
        {
            if (!modifiedSituationType.HasValue())
            {
                throw new ArgumentNullException();
            }

            SituationTypeSettingsModel model = null;
            // Uses the same composite key that CreateAlert tries first, so later events for this
            // device and type pick up the new settings.
            string situationKey = SituationHelper.GetSituationUniqueIdentifier(modifiedSituationType?.ToString(), sourceDeviceId?.ToString());

            if (string.Equals("admin/situation_removed", situationType))
            {
                _situationTypeConfigs.TryRemove(situationKey, out model);
            }
            else
            {
                ISerSituation updatedSituation = null;
                try
                {
                    updatedSituation = await Repository.Events.GetSituationByType(systemId, modifiedSituationType.ToString(), sourceDeviceId?.ToString());
                }
                catch (ArgumentException ae)
                {
                    // Since we could be changing situation types out from under ourselves in another client instance,
                    // this may fail (event with no situation definition). 
                    // It's not worth aborting the whole operation just because we couldn't find the type...so swallow the exception.
                    Log.WarnException(ae);
                }

                if (updatedSituation != null)
                {
                    object nameValue = null;
                    // A "name" entry is applied even when its value is null or not a string, which
                    // leaves Name null.
                    if (changesDict.TryGetValue("name", out nameValue))
                    {
                        updatedSituation.Name = nameValue as string;
                    }

                    object notifyValue = null;
                    // A null notify value is skipped and leaves the fetched Notify unchanged.
                    if (changesDict.TryGetValue("notify", out notifyValue) && notifyValue != null)
                    {
                        updatedSituation.Notify = (bool)notifyValue;
                    }

                    if (changesDict.Count > 0)
                    {
                        Log.Debug($"received {changesDict.Count} mod_changes for situation \"{updatedSituation.Name}\"");
                    }

                    model = await AlertConfigurationModel.CreateSituationTypeSettingsModel(updatedSituation, _fileIO);

                    // Stores the rebuilt model, replacing any existing one. Only alerts created
                    // afterwards use it, and existing alerts keep the settings they were built
                    // with.
                    _situationTypeConfigs.AddOrUpdate(situationKey, model, (key, value) => model);
                }
                else
                {
                    Log.Warn("Failed to ADD or UPDATE. No Situation returned.");
                }
            }
        }

        /// <summary>
        /// The other managers are told only when the alert was actually in the list, so removing
        /// the same alert twice is harmless.
        /// </summary>
        private void RemoveAlert(IAlert alert)
        {
            if (!Alerts.Remove(alert))
            {
                return;
            }

            _snoozeManager.AlertRemoved(alert.GetKey());
            _alertSoundManager.AlertRemoved(alert.GetKey());
            _alarmManager.AlertRemoved(alert);
        }

        private IAlert CreateAlert(ISerEvent serEvent, EventSource eventSource)
        {
            SituationTypeSettingsModel situationTypeSettingsModel = null;
            // Tries the composite key of situation type and source device first, then the bare
            // situation type.
            string situationKey = SituationHelper.GetSituationUniqueIdentifier(serEvent.Situation_Type, serEvent.Source_Device_ID);

            // Try to find the situation type using the key which includes source device id (supported in 5.7.2).
            _situationTypeConfigs.TryGetValue(situationKey, out situationTypeSettingsModel);

            // If the situation type can't be found using key which includes the source device id, fallback to look 
            // using just the situation type (supported in 5.7.1 or earlier).
            if (situationTypeSettingsModel == null)
            {
                _situationTypeConfigs.TryGetValue(serEvent.Situation_Type, out situationTypeSettingsModel);
            }

            // Events whose situation type has no configuration, or whose situation does not
            // notify, produce no alert.
            if (situationTypeSettingsModel == null || !situationTypeSettingsModel.SerSituation.Notify)
            {
                return null;
            }

            var eventAlert = new EventAlertModel(serEvent, situationTypeSettingsModel, _loginManager.GetWorkstationId());
            // The sound manager is told whether the alert came from a retroactive query rather
            // than a live socket event, before the shared update runs with isNew set.
            _alertSoundManager.AlertAdded(eventAlert, eventSource == EventSource.QUERY_REQUEST);
            AlertUpdated(eventAlert, false, false, true);

            return eventAlert;
        }

        /// <summary>
        /// Replaces the alert's event with the newer one. A suppression change is detected by
        /// comparing IsSuppressed before and after the replacement. Assumes the alert is an
        /// EventAlertModel.
        /// </summary>
        private IAlert UpdateAlert(ISerEvent serEvent, IAlert alert)
        {
            var eventAlert = alert as EventAlertModel;

            bool wasSuppressed = eventAlert.IsSuppressed;
            eventAlert.SerEvent = serEvent;

            AlertUpdated(alert, (eventAlert.IsSuppressed != wasSuppressed), false, false);

            return eventAlert;
        }

        /// <summary>
        /// Launch an associated video.
        /// </summary>
        /// <param name="alert">The alert to launch the associated video from.</param>
        /// <returns>The result of the launch and if the user must be prompted to proceed.</returns>
        public async Task<LaunchAssociatedVideoResult> LaunchAssociatedVideo(IAlert alert)
        {
            //This supported multi cell playback when an event happens, it will launch the video from the first source that provides it.

            List<ISerDataSource> associatedDataSources = await GetAssociatedDataSources(alert);
            
            //start the video some time before the event actually happened
            var playBackState = _launchAssociatedVideoHelper.GetTabCellsPlaybackState(alert.Timestamp, associatedDataSources.Count > 1);

            // Uses the same data sources that set the multi-source flag. When an alarm_index
            // narrowed the list to one source, single-source playback state is requested.
            return _launchAssociatedVideoHelper.LaunchAssociatedVideo(associatedDataSources, playBackState, alert.GetKey());
        }
        #endregion
    }
}
