/*
 * Keeps a lock-guarded list of alarm-driven data sources for a cell sequencer. Entries are added
 * or removed in response to alert statuses and Serenity events that arrive through the MVVM Light
 * Messenger, filtered by the tab mode's data-source and event selection settings. Additions look
 * the source up in the security manager's repository, re-check the list under the lock, and then
 * notify the CellSequencer. Removals go through the base class first and then the sequencer. A
 * source whose cell the user closes gets a UTC removal time in a MemoryCache, and older events
 * cannot bring it back. Changing the tab mode's selection properties, or starting the sequence,
 * prunes the list and then re-reads statuses from the alerts manager.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Diagnostics;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Alerts.Messages;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Caching;
using System.Text;
using System.Threading.Tasks;
using DataSourceModel = Dranetia.Phoenix.Common.Model.DataSourceModel;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    public class AlarmSequenceTabModeViewModel : SequenceTabModeViewModel, IAlarmCellSequencerHost
    {
        /// <summary>
        /// Ack states that let a data-source event add its source to the sequence. Events with
        /// "no_ack_needed" are also recorded on the source model by AddEventToDataSource.
        /// </summary>
        private static readonly ReadOnlyCollection<string> ADD_TO_LIST_ACK_STATE_FILTER = new ReadOnlyCollection<string>(new List<string>() { "ack_needed", "no_ack_needed" });

        /// <summary>
        /// MemoryCache.Default is the process-wide shared cache, so these entries are keyed by data
        /// source ID alongside anything else that uses the default cache, including other instances
        /// of this view model. Values are the UTC times at which a user closed that source's cell.
        /// </summary>
        private MemoryCache _dataSourceRemovalTimes = MemoryCache.Default;
        /// <summary>
        /// Backing list of sourced to sequence. Every read and write locks on the list itself.
        /// Outside code only sees copies through DataSourcesToSequence.
        /// </summary>
        private readonly List<DataSourceModel> _dataSourcesToSequence = new List<DataSourceModel>();

        public RelayCommand EditSelectedEventsCommand { get; private set; }

        private PropertyObserver<AlarmSequenceTabModeModel> _tabModePropertyObserver;
        private readonly IAlertsManager _alertsManager;
        private readonly ICustomUiComponent _customUiComponent;

        /// <summary>
        /// Returned through the NonAutoPauseActions override for this tab mode.
        /// </summary>
        static readonly ReadOnlyCollection<UserPlaybackAction> ALARMSEQUENCE_NON_AUTO_PAUSE_ACTIONS =
            new ReadOnlyCollection<UserPlaybackAction>(new List<UserPlaybackAction>
            {
                UserPlaybackAction.EscapeButtonPressed,
                UserPlaybackAction.DisconnectingCell
            });

        /// <summary>
        /// Registers three Messenger handlers that keep running until Cleanup unregisters them. The
        /// handlers may run before or after OnTabModeChanged has set up the property observer.
        /// </summary>
        public AlarmSequenceTabModeViewModel(ISecurityManager securityManager, ISchedulerFactory schedulerFactory, AlarmSequenceTabModeModel tabMode, TabViewModel parentTabViewModel, ICustomUiComponent customUiComponent, ICellSequencer cellSequencer, IAlertsManager alertsManager)
            :
            base(securityManager, schedulerFactory, tabMode, parentTabViewModel, cellSequencer)
        {
            _customUiComponent = customUiComponent;
            _alertsManager = alertsManager;

            EditSelectedEventsCommand = new RelayCommand(ExecuteEditSelectedEventsCommand);
            Messenger.Default.Register<AlarmStatusMessage>(this, AlarmStatusMessageReceived);
            Messenger.Default.Register<DataSourceRelatedEventReceivedMessage>(this, DataSourceRelatedEventReceived);
            Messenger.Default.Register<AlarmIndexRelatedEventReceivedMessage>(this, AlarmIndexRelatedEventReceived);

            AllowDuplicateDataSourcesInSourceList = false;

            // The diagnostics view model calls back into GetDiagnosticsString. The settings flag
            // is passed as its enable switch.
            DiagnosticsViewModel = new DiagnosticsViewModel(GetDiagnosticsString, Settings.Default.EnableAlarmSequenceDiagnostics);
        }
        public DiagnosticsViewModel DiagnosticsViewModel { get; }

        public override void Cleanup()
        {
            // Unregistering comes first, so no new alarm or event message reaches this instance
            // while it is being torn down. Handlers already in flight still check IsCleanedUp
            // themselves.
            Messenger.Default.Unregister(this);
            IsPlayingChanged();
            base.Cleanup();
        }

        protected override void OnTabModeChanged(TabModeModel oldTabMode, TabModeModel newTabMode)
        {
            // The base handling runs before the observer swap, so TabMode already refers to the
            // new model when the handlers below are registered.
            base.OnTabModeChanged(oldTabMode, newTabMode);

            // AlarmSequenceTabMode is computed from TabMode, so bindings must be told it changed
            // whenever the tab mode changes.
            NotifyPropertyChanged("AlarmSequenceTabMode");

            // re-register property changed handlers
            if (_tabModePropertyObserver != null)
            {
                // Unhooks the previous model's handlers so a replaced model can no longer trigger
                // cleanup on this view model.
                _tabModePropertyObserver
                    .UnregisterHandler(x => x.DataSourcesToIncludeMode)
                    .UnregisterHandler(x => x.EventsToIncludeMode)
                    .UnregisterHandler(x => x.SelectedEvents);
                _tabModePropertyObserver = null;
            }

            AlarmSequenceTabModeModel model = newTabMode as AlarmSequenceTabModeModel;
            if (model != null)
            {
                // Any change to the data-source mode, the event mode or the selected events prunes
                // the list right away. It then reloads statuses in the background, without waiting
                // for them. If the new tab mode is not an AlarmSequenceTabModeModel, no observer
                // is kept.
                _tabModePropertyObserver = new PropertyObserver<AlarmSequenceTabModeModel>(model)
                    .RegisterHandler(x => x.DataSourcesToIncludeMode, x => { CleanupDataSources(); RequestAlertAlarmStatuses().RunAsync(); })
                    .RegisterHandler(x => x.EventsToIncludeMode, x => { CleanupDataSources(); RequestAlertAlarmStatuses().RunAsync(); })
                    .RegisterHandler(x => x.SelectedEvents, x => { CleanupDataSources(); RequestAlertAlarmStatuses().RunAsync(); });
            }
        }

        public AlarmSequenceTabModeModel AlarmSequenceTabMode
        {
            get { return TabMode as AlarmSequenceTabModeModel; }
        }

        /// <summary>
        /// Receives alert statuses through the Messenger. Only unsolicited status changes are
        /// handled here; replies to requests are skipped. Because this is async void, no caller can
        /// observe its exceptions, so they are caught and logged instead.
        /// </summary>
        private async void AlarmStatusMessageReceived(AlarmStatusMessage msg)
        {
            if (IsCleanedUp)
            {
                return;
            }

            // Ignore all response messages - we don't care about those, we care about unsolicited changes to alarm status
            if (msg.RequestMessage != null)
            {
                return;
            }

            try
            {
                await HandleAlarmStatusMessage(msg.AlertStatus, false);
            }
            catch (Exception ex)
            {
                Log.WarnException(string.Format("Exception processing alarm status message for datasource {0}", msg.DataSourceID), ex);
            }
        }

        /// <summary>
        /// Returns the alerts that justify keeping a source in the sequence. In ALERT_BASED mode
        /// every alert counts. Otherwise only alerts whose SituationType matches a selected event's
        /// EventType count. Example: selected events {"A"} and alerts typed A, B, A give two
        /// alerts. A null status gives an empty list.
        /// </summary>
        private List<IAlert> GetEventsMaintainingDataSource(DataSourceAlertStatusModel alertStatus)
        {
            List<IAlert> alertsToMaintain = new List<IAlert>();

            if (alertStatus == null)
            {
                return alertsToMaintain;
            }

            if (AlarmSequenceTabMode.EventsToIncludeMode == EventsToIncludeMode.ALERT_BASED)
            {
                alertsToMaintain.AddRange(alertStatus.Alerts);
                return alertsToMaintain;
            }

            IEnumerable<string> selectedSituations = AlarmSequenceTabMode.SelectedEvents.Select(m => m.EventType);
            alertsToMaintain.AddRange(alertStatus.Alerts.Where(a => selectedSituations.Contains(a.SituationType)));

            return alertsToMaintain.ToList();
        }

        /// <summary>
        /// Central add/remove rule for one source's alert status. An empty set of maintaining
        /// alerts removes every matching entry. A non-empty set adds the source only when the
        /// status is new or came from RequestAlertAlarmStatuses (isFromOurRequest true). A source
        /// already in the list only gets an "already exists" notification for each matching entry.
        /// </summary>
        internal async Task HandleAlarmStatusMessage(DataSourceAlertStatusModel alertStatus, bool isFromOurRequest)
        {
            // In SELECTED data-source mode, statuses for sources outside the configured list are
            // ignored completely. They cannot add or remove anything.
            if (AlarmSequenceTabMode.DataSourcesToIncludeMode == DataSourcesToIncludeMode.SELECTED &&
               !AlarmSequenceTabMode.DataSources.Any(ds => ds.ID == alertStatus.DataSourceID))
            {
                return;
            }

            // A snapshot taken before the awaits below, so it may be stale by the time the add
            // runs.
            var dataSourceModels = DataSourcesToSequence.Where(d => string.Equals(d.DataSourceID, alertStatus.DataSourceID)).ToList();

            List<IAlert> maintainedAlerts = GetEventsMaintainingDataSource(alertStatus);

            // if none of the events in this datasource still need ack, remove the datasource if it's in the list
            if (maintainedAlerts.Count == 0)
            {
                // if the datasource exists, remove it
                foreach (DataSourceModel dataSource in dataSourceModels)
                {
                    Log.Debug(string.Format("Removing datasource \"{0}\" from sequence because all alerts have been acknowledged.", dataSource.Name));
                    RemoveDataSourceFromSequence(dataSource);
                }
            }
            else if (alertStatus.IsNew | isFromOurRequest)
            {
                // if there's at least one event in this datasource that still needs ack, add it if it's not already in the datasource list
                if (dataSourceModels.Count == 0)
                {
                    // The newest alert time is compared with the removal time. Example: cell
                    // closed at 10:00 UTC, alerts at 09:50 and 10:05: the maximum is 10:05, which
                    // is later than 10:00, so the source may return.
                    if (CanAddDataSourceToSequence(alertStatus.DataSourceID, maintainedAlerts.Max(a => a.Timestamp)))
                    {
                        // After this await the list may have changed, so the Add below re-checks
                        // for an entry with the same ID under the lock before adding.
                        var serDataSource = await SecurityManager.Repository.GetDataSourceAsync(alertStatus.DataSourceID, false);

                        // If the repository finds no source for the ID, the status is dropped
                        // without logging.
                        if (serDataSource != null)
                        {
                            DataSourceModel dataSourceModel = new AlarmSequenceDataSourceModel(serDataSource);

                            lock (_dataSourcesToSequence)
                            {
                                if (_dataSourcesToSequence.Any(d => string.Equals(d.DataSourceID, alertStatus.DataSourceID)))
                                {
                                    // Another handler added this ID during the await. Returning
                                    // here keeps the sequencer from being told about the same
                                    // source twice.
                                    return;
                                }

                                _dataSourcesToSequence.Add(dataSourceModel);
                            }

                            // Called outside the lock so sequencer work does not hold up other
                            // readers of the list.
                            CellSequencer.OnDataSourceAddedToSequence(dataSourceModel);
                        }
                    }
                }
                else
                {
                    foreach (DataSourceModel dataSource in dataSourceModels)
                    {
                        CellSequencer.OnDataSourceAlreadyExistsInSequence(dataSource);
                    }
                }
            }
        }

        /// <summary>
        /// Blocks re-adding a source whose cell the user closed at or after the event time. A null
        /// timestamp always passes. Both sides are compared as UTC; removal times come from
        /// DateTime.UtcNow.
        /// </summary>
        private bool CanAddDataSourceToSequence(string dataSourceID, DateTime? eventTimestamp)
        {
            if (eventTimestamp.HasValue)
            {
                eventTimestamp.Value.ThrowIfNotUtc();

                // Get returns null for a missing or expired key, so the cast gives a null
                // DateTime? and the check passes. Equal times block: an event at 10:00:00 with a
                // removal at 10:00:00 is rejected.
                var removalTime = (DateTime?)_dataSourceRemovalTimes.Get(dataSourceID, null);
                if (removalTime.HasValue && eventTimestamp.Value <= removalTime.Value)
                {
                    Log.Debug(
                        $"\"{dataSourceID}\" was not added to sequence because the event time " +
                        $"{eventTimestamp.Value} is older than the datasource removal time {removalTime.Value}.");

                    return false;
                }
            }

            return true;
        }

        public override void RemoveDataSourceFromSequence(DataSourceModel dataSource)
        {
            // Public removals always ask the sequencer to close the hosting cell.
            RemoveDataSourceFromSequence(dataSource, true);
        }

        /// <summary>
        /// The base class removal always runs, even when this list does not hold the entry. The
        /// sequencer is notified only when an entry was actually removed here.
        /// </summary>
        private void RemoveDataSourceFromSequence(DataSourceModel dataSource, bool closeHostCell = true)
        {
            base.RemoveDataSourceFromSequence(dataSource);

            var datasourceRemoved = false;
            var datasourceIndex = 0;

            lock (_dataSourcesToSequence)
            {
                // IndexOf and Remove run under one lock, so the reported index is the position of
                // the entry just removed. It would be -1 when absent, but then no notification is
                // sent.
                datasourceIndex = _dataSourcesToSequence.IndexOf(dataSource);
                datasourceRemoved = _dataSourcesToSequence.Remove(dataSource);
            }

            if (datasourceRemoved)
            {
                CellSequencer.OnDataSourceRemovedFromSequence(dataSource, closeHostCell, false, datasourceIndex);
            }
        }

        /// <summary>
        /// Event messages are ignored after cleanup and while the parent tab is still being built.
        /// </summary>
        private bool ShouldProcessRequest
            => !IsCleanedUp && !ParentTabViewModel.IsConstructing;

        /// <summary>
        /// Forwards data-source events to the shared handler. Exceptions are logged at debug level
        /// because nothing can await an async void method.
        /// </summary>
        private async void DataSourceRelatedEventReceived(DataSourceRelatedEventReceivedMessage msg)
        {
            if (ShouldProcessRequest)
            {
                try
                {
                    await HandleDataSourceRelatedEventReceivedMessage(msg.DataSourceId, msg.SerEvent);
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }
        }

        /// <summary>
        /// Handles events that name an alarm index instead of a source ID. It resolves the index to
        /// a source, then reuses the data-source event path with that source's ID. A missing event
        /// or a negative index is logged and dropped.
        /// </summary>
        private async void AlarmIndexRelatedEventReceived(AlarmIndexRelatedEventReceivedMessage msg)
        {
            if (!ShouldProcessRequest)
            {
                Log.Debug($"Not processing request for event {msg?.SerEvent?.ID ?? "unknown"}");

                return;
            }

            try
            {
                var serEvent = msg.SerEvent;
                var index = msg.AlarmIndex;

                if (serEvent == null  || index <= -1)
                {
                    Log.Info($"Event ID: {serEvent?.ID ?? "unknown"} did not have sufficient information to process this request.");
                    return;
                }

                var dataSource = await GetDataSourceIdFromProperties(serEvent, index);

                if (dataSource != null)
                {
                    await HandleDataSourceRelatedEventReceivedMessage(dataSource.ID, serEvent);
                    return;
                }

                Log.Info($"Could not locate a data source with the index {index} for {serEvent.ID}");
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Returns the source whose Index equals alarmIndex. The candidates are the single source
        /// taken from the event's properties, if there is one; otherwise they are all associated
        /// sources of Video type. Even a source taken from the properties must match the index, or
        /// null is returned. Example: index 2 with video sources at indices 0, 1 and 2 returns the
        /// third.
        /// </summary>
        private async Task<ISerDataSource> GetDataSourceIdFromProperties(ISerEvent serEvent, int alarmIndex)
        {
            if (serEvent == null)
            {
                throw new ArgumentNullException("serEvent");
            }

            if (alarmIndex <= -1)
            {
                throw new ArgumentException("alarmIndex");
            }

            var dataSources = new List<ISerDataSource>();
            var dataSource = await serEvent.GetDataSourceFromProperties();

            if (dataSource != null)
            {
                dataSources.Add(dataSource);
            }
            else
            {
                dataSources = (await serEvent.GetAllAssociatedDataSources())?.Where(ds => ds.DataSourceType == Serenity.Interfaces.DataSourceType.Video)?.ToList();
            }

            return dataSources?.FirstOrDefault(ds => ds?.Index == alarmIndex);
        }

        /// <summary>
        /// Adds or updates a source from a single event. This runs only in SELECTED event mode with
        /// a non-empty selection. The event's situation type must be selected, the source must pass
        /// the data-source filter, and the ack state must be one in ADD_TO_LIST_ACK_STATE_FILTER.
        /// Unlike HandleAlarmStatusMessage, this path never removes entries.
        /// </summary>
        public async Task HandleDataSourceRelatedEventReceivedMessage(string dataSourceID, ISerEvent serEvent)
        {
            // if neither of these is true, nothing should be added because of this event.
            if (AlarmSequenceTabMode.EventsToIncludeMode != EventsToIncludeMode.SELECTED ||
                string.IsNullOrEmpty(dataSourceID) ||
                serEvent == null ||
                AlarmSequenceTabMode.SelectedEvents == null ||
                AlarmSequenceTabMode.SelectedEvents.Count == 0 ||
                IsCleanedUp ||
                ParentTabViewModel.IsConstructing)
            {
                return;
            }

            // if the event is not in the list of selected events, nothing should be added 
            if (!IsEventInSelectedEventsList(serEvent))
            {
                return;
            }

            if (!IsDataSourceInSelectedDataSourcesList(dataSourceID))
            {
                return;
            }

            // A snapshot taken before the await. The lock below re-checks it.
            var dataSourceModels = DataSourcesToSequence.Where(d => string.Equals(d.DataSourceID, dataSourceID)).ToList();

            // only if the passed event has a state we are looking for and the event is for a data source/event that we want to add to the list
            if (ADD_TO_LIST_ACK_STATE_FILTER.Contains(serEvent.Ack_State))
            {
                if (dataSourceModels.Count == 0)
                {
                    // The event's own Time string supplies the timestamp for the removal-time
                    // check. If it cannot be parsed, the check passes.
                    if (CanAddDataSourceToSequence(dataSourceID, GetSerEventTimestamp(serEvent)))
                    {
                        // lookup a datasource for this data source ID
                        var serDataSource = await SecurityManager.Repository.GetDataSourceAsync(dataSourceID, false);

                        if (serDataSource != null)
                        {
                            var newDataSourceModel = new AlarmSequenceDataSourceModel(serDataSource);

                            // Another handler may have added this source during the await above;
                            // then the event is recorded on that entry instead.
                            DataSourceModel existingDataSourceModel;
                            lock (_dataSourcesToSequence)
                            {
                                // Looks up and adds under one lock, so at most one entry per ID
                                // gets in through this path.
                                existingDataSourceModel = _dataSourcesToSequence.FirstOrDefault(d => string.Equals(d.DataSourceID, dataSourceID));
                                if (existingDataSourceModel == null)
                                {
                                    _dataSourcesToSequence.Add(newDataSourceModel);
                                }
                            }

                            if (existingDataSourceModel != null)
                            {
                                // The `as` cast gives null for a non-alarm model.
                                // AddEventToDataSource then does nothing.
                                AddEventToDataSource(existingDataSourceModel as AlarmSequenceDataSourceModel, serEvent);
                                return;
                            }

                            // The sequencer hears about the source before the event is recorded on
                            // it.
                            CellSequencer.OnDataSourceAddedToSequence(newDataSourceModel);

                            AddEventToDataSource(newDataSourceModel, serEvent);
                        }
						else
						{
                            Log.Debug($"Tried to add datasource \"{dataSourceID}\" to sequence but could not locate an associated SerDataSource.");
						}
                    }
                }
                else
                {
                    // For sources already present, each matching entry is signalled and gets the
                    // event's no-ack situation type.
                    foreach (DataSourceModel dataSourceModel in dataSourceModels)
                    {
                        CellSequencer.OnDataSourceAlreadyExistsInSequence(dataSourceModel);
                        AddEventToDataSource(dataSourceModel as AlarmSequenceDataSourceModel, serEvent);
                    }
                }
            }
        }

        /// <summary>
        /// In ALL mode every ID passes. In SELECTED mode a null configured list rejects every ID.
        /// Matching uses ordinal, case-sensitive ID comparison.
        /// </summary>
        private bool IsDataSourceInSelectedDataSourcesList(string dataSourceId)
        {
            if (AlarmSequenceTabMode.DataSourcesToIncludeMode == DataSourcesToIncludeMode.ALL)
            {
                return true;
            }

            if (AlarmSequenceTabMode.DataSources == null)
            {
                return false;
            }

            return AlarmSequenceTabMode.DataSources.Any(d => string.Equals(d.ID, dataSourceId));
        }

        /// <summary>
        /// Matches the event's Situation_Type against the selected EventType values with ordinal,
        /// case-sensitive comparison. Outside SELECTED mode it is always false.
        /// </summary>
        private bool IsEventInSelectedEventsList(ISerEvent serEvent)
        {
            if (AlarmSequenceTabMode.EventsToIncludeMode != EventsToIncludeMode.SELECTED)
            {
                return false;
            }

            return AlarmSequenceTabMode.SelectedEvents.Any(e => string.Equals(e.EventType, serEvent.Situation_Type));
        }

        /// <summary>
        /// Parses the event's Time with the current culture. ToUniversalTime treats a value with no
        /// zone information as local time. An unparseable string gives null, which
        /// CanAddDataSourceToSequence lets through.
        /// </summary>
        private DateTime? GetSerEventTimestamp(ISerEvent serEvent)
        {
            DateTime date;
            DateTime? timeStamp = null;
            if (DateTime.TryParse(serEvent.Time, out date))
            {
                timeStamp = date.ToUniversalTime();
            }
            else
            {
                Log.Debug(string.Format("Failed to parse SerEvent.Time: {0}", serEvent.Time));
            }

            return timeStamp;
        }

        private void ExecuteEditSelectedEventsCommand()
        {
            // Opens the event picker pre-filled with the current selection. Nothing changes unless
            // the dialog result is true.
            SelectEventWindowViewModel model = _customUiComponent.ShowSelectEventWindow(AlarmSequenceTabMode.SelectedEvents);

            if (model.DialogResult)
            {
                ObservableCollection<SituationModel> selectedSituations;

                if (model.SelectedSituationsList != null)
                {
                    selectedSituations = new ObservableCollection<SituationModel>(model.SelectedSituationsList);
                }
                else
                {
                    Log.Warn($"SelectedSituationList is null");
                    selectedSituations = new ObservableCollection<SituationModel>();
                }

                // Assigning a new collection changes the SelectedEvents property itself, which is
                // the property the observer from OnTabModeChanged watches. An empty selection
                // makes the events filter in CleanupDataSources reject every source.
                AlarmSequenceTabMode.SelectedEvents = selectedSituations;
            }
        }

        public override bool CanDragDropSourceList
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a copy made under the lock. Callers can enumerate it while handlers change the
        /// list, but later changes do not show up in it.
        /// </summary>
        public override IReadOnlyList<DataSourceModel> DataSourcesToSequence
        {
            get
            {
                lock (_dataSourcesToSequence)
                {
                    return new List<DataSourceModel>(_dataSourcesToSequence);
                }
            }
        }

        protected override bool HandleAutoEditMode()
        {
            // In ALL mode the list is driven only by alarms, so auto edit mode is skipped and the
            // base class is never asked.
            if (AlarmSequenceTabMode.DataSourcesToIncludeMode == DataSourcesToIncludeMode.ALL)
            {
                return false;
            }

            return base.HandleAutoEditMode();
        }

        protected override bool CanExecuteStartSequenceCommand()
        {
            // Starting needs a parent tab and is refused while playing or in edit mode.
            return !IsPlaying && !IsEditMode && ParentTabViewModel != null;
        }

        /// <summary>
        /// When a user closes a cell, every active sequencer source with that cell's source ID is
        /// removed and stamped with a removal time. Later alarms then need a newer timestamp to
        /// bring it back. ToList fixes the set before any removal runs.
        /// </summary>
        override protected void OnCellClosedByUser(VideoCellViewModelBase videoCell)
        {
            foreach (DataSourceModel dataSource in CellSequencer.ActiveDataSources.Where(d => string.Equals(d.DataSourceID, videoCell.DataSource.ID)).ToList())
            {
                RemoveDataSourceFromSequence(dataSource);

                AddDataSourceRemovalTime(dataSource.DataSourceID);
            }
        }

        public void AddDataSourceRemovalTime(string dataSourceID)
        {
            // With sliding expiration, each read of the entry in CanAddDataSourceToSequence
            // extends its life by another hour. Setting the key again replaces the earlier time.
            var cacheItemPolicy = new CacheItemPolicy { SlidingExpiration = TimeSpan.FromHours(1) };
            _dataSourceRemovalTimes.Set(dataSourceID, DateTime.UtcNow, cacheItemPolicy);
        }

        protected AlarmSequenceTabModeModel PersistedAlarmSequenceTabMode { get { return PersistedSequenceTabMode as AlarmSequenceTabModeModel; } }

        protected override void StartSequence()
        {
            // Pruning runs before the base start, so sources and cells that no longer match the
            // settings are gone before playback begins.
            CleanupDataSources();

            base.StartSequence();

            // Repopulates from the alerts manager in the background. StartSequence does not wait
            // for it.
            RequestAlertAlarmStatuses().RunAsync();
        }

        /// <summary>
        /// Keeps a source only if its ID is in the tab mode's configured data source list.
        /// </summary>
        private bool CleanupDataSourcesSelectedDataSourcesFilterPredicate(string dataSourceID)
        {
            return AlarmSequenceTabMode.DataSources.Any(d => string.Equals(d.ID, dataSourceID));
        }

        /// <summary>
        /// Keeps a source if one of its recorded no-ack-needed situation types is selected, or if
        /// the alerts manager currently holds a selected alert type for it. Example: selected
        /// {"A"}, recorded {"B"}, current alerts {A} keeps the source.
        /// </summary>
        private bool CleanupDataSourcesSelectedEventsFilterPredicate(DataSourceModel dataSource, IList<string> selectedSituationTypes)
        {
            var alarmSequenceDataSource = dataSource as AlarmSequenceDataSourceModel;

            // first, check previously received non-acked events
            if (alarmSequenceDataSource != null && alarmSequenceDataSource.NoAckNeededSituationTypesReceived.Any(situationType => selectedSituationTypes.Contains(situationType)))
            {
                return true;
            }

            // second, check alert manager
            var alertStatus = _alertsManager.GetAlertStatusByDataSourceID(dataSource.DataSourceID);
            if (alertStatus != null && alertStatus.Alerts.Any(alert => selectedSituationTypes.Contains(alert.SituationType)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the data-source filter, then the event filter, each on a fresh snapshot, so the
        /// second pass does not see sources the first already removed. Finally it closes every cell
        /// whose source ID is no longer in the list.
        /// </summary>
        private void CleanupDataSources()
        {
            if (AlarmSequenceTabMode.DataSourcesToIncludeMode == DataSourcesToIncludeMode.SELECTED)
            {
                foreach (var dataSource in DataSourcesToSequence.ToList())
                {
                    // remove all datasources not in selected datasource list
                    if (!CleanupDataSourcesSelectedDataSourcesFilterPredicate(dataSource.DataSourceID))
                    {
                        RemoveDataSourceFromSequence(dataSource);
                    }
                }
            }

            if (AlarmSequenceTabMode.EventsToIncludeMode == EventsToIncludeMode.SELECTED)
            {
                // The selected types are read once, so the whole pass uses the same selection.
                var situationTypes = AlarmSequenceTabMode.SelectedEvents.Select(s => s.EventType).ToList();
                foreach (var dataSource in DataSourcesToSequence.ToList())
                {
                    // remove all datasources that don't have events in the selected event list
                    if (!CleanupDataSourcesSelectedEventsFilterPredicate(dataSource, situationTypes))
                    {
                        RemoveDataSourceFromSequence(dataSource);
                    }
                }
            }

            // close cells that are playing back datasources that no longer exist in the datasources to sequence list
            for (int i = 0; i <= CellCount - 1; i++)
            {
                // Cells with no source ID fail HasValue and are left open.
                var dataSourceID = GetDataSourceIdByCellIndex(i);

                if (dataSourceID.HasValue() && !DataSourcesToSequence.Any(d => string.Equals(d.DataSourceID, dataSourceID)))
                {
                    CloseCell(i);
                }
            }
        }

        /// <summary>
        /// Feeds alert statuses through HandleAlarmStatusMessage with isFromOurRequest true, so
        /// existing unacknowledged alerts can add sources even when they are not new. Statuses are
        /// handled one at a time, in order.
        /// </summary>
        private async Task RequestAlertAlarmStatuses()
        {
            // create complete list of items to request
            var requestList = AlarmSequenceTabMode.DataSources.Select(d => d.SerDataSource).ToDictionary(d => d.ID);

            // first handle any datasource that is already stored in the alert manager
            switch (AlarmSequenceTabMode.DataSourcesToIncludeMode)
            {
                case DataSourcesToIncludeMode.ALL:
                    // In ALL mode every status the alerts manager holds is handled. Those IDs are
                    // then dropped from the remaining configured set, so none is handled twice.
                    var alertStatuses = _alertsManager.GetAllAlertStatuses();
                    foreach (DataSourceAlertStatusModel alertStatus in alertStatuses)
                    {
                        await HandleDataSourceAlertStatus(alertStatus);
                        requestList.Remove(alertStatus.DataSourceID);
                    }
                    break;
                case DataSourcesToIncludeMode.SELECTED:
                    // In SELECTED mode only the configured sources are handled, through the loop
                    // below.
                    break;
            }

            // next, make any requests for alert statuses that aren't in the alert manager
            foreach (var dataSource in requestList.Values)
            {
                // Here each remaining configured source is looked up by ID. A missing status
                // returns null and is skipped.
                var alertStatus = _alertsManager.GetAlertStatusByDataSourceID(dataSource.ID);
                if (alertStatus == null)
                {
                    continue;
                }

                await HandleDataSourceAlertStatus(alertStatus);
            }
        }

        private async Task HandleDataSourceAlertStatus(DataSourceAlertStatusModel alertStatus)
        {
            // Marks the status as coming from this view model's own request, so the "new status"
            // requirement does not apply.
            await HandleAlarmStatusMessage(alertStatus, true);
        }

        protected override IList<UserPlaybackAction> NonAutoPauseActions => ALARMSEQUENCE_NON_AUTO_PAUSE_ACTIONS;

        /// <summary>
        /// Map of property names to model properties for auto-persistence, built once by the static
        /// constructor.
        /// </summary>
        protected static readonly Dictionary<string, System.Reflection.PropertyInfo> ALARM_SEQUENCE_AUTO_PERSIST_PROPERTIES;

        protected override Dictionary<string, System.Reflection.PropertyInfo> AutoPersistProperties => ALARM_SEQUENCE_AUTO_PERSIST_PROPERTIES;

        static AlarmSequenceTabModeViewModel()
        {
            Type modelType = typeof(AlarmSequenceTabModeModel);
            // Starts from a copy of the base sequence map, so the additions below do not change
            // the base dictionary.
            ALARM_SEQUENCE_AUTO_PERSIST_PROPERTIES = new Dictionary<string, System.Reflection.PropertyInfo>(SEQUENCE_AUTO_PERSIST_PROPERTIES);
            AddAutoPersistProperty(ALARM_SEQUENCE_AUTO_PERSIST_PROPERTIES, modelType, "AutoCloseTime");
            AddAutoPersistProperty(ALARM_SEQUENCE_AUTO_PERSIST_PROPERTIES, modelType, "AutoCloseTimeUnit");
            AddAutoPersistProperty(ALARM_SEQUENCE_AUTO_PERSIST_PROPERTIES, modelType, "DataSourcesToIncludeMode");
            AddAutoPersistProperty(ALARM_SEQUENCE_AUTO_PERSIST_PROPERTIES, modelType, "EventsToIncludeMode");
            AddAutoPersistProperty(ALARM_SEQUENCE_AUTO_PERSIST_PROPERTIES, modelType, "SelectedEvents");
        }

        /// <summary>
        /// Records a "no_ack_needed" event's situation type on the source.
        /// CleanupDataSourcesSelectedEventsFilterPredicate checks these recorded types first, so
        /// the source can survive pruning even without a matching alert in the alerts manager.
        /// Other ack states and null models are ignored.
        /// </summary>
        private void AddEventToDataSource(AlarmSequenceDataSourceModel dataSource, ISerEvent serEvent)
        {
            if (dataSource == null)
            {
                return;
            }

            if (serEvent.Ack_State == "no_ack_needed")
            {
                dataSource.NoAckNeededSituationTypesReceived.Add(serEvent.Situation_Type);
            }
        }

        /// <summary>
        /// Builds the diagnostics text: state flags left-aligned in 20-character columns, then a
        /// separator and one line per source. The same text is also logged at Info level before it
        /// is returned.
        /// </summary>
        private string GetDiagnosticsString()
        {
            var dataSources = DataSourcesToSequence;

            var output = new StringBuilder();
            string format = "{0, -20} {1}\n";
            output.AppendFormat(format, "IsPlaying", IsPlaying);
            output.AppendFormat(format, "IsCleanedUp", IsCleanedUp);
            output.AppendFormat(format, "# Datasources", dataSources.Count);
            output.AppendLine(new string('-', 40));

            foreach (var ds in DataSourcesToSequence)
            {
                output.AppendLine(ds.DiagnosticsString);
            }

            var data = output.ToString();
            Log.Info($"\n\n{data}");
            return data;
        }
    }
}
