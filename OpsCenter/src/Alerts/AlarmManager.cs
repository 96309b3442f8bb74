/*
 * Keeps, per data source ID, the alerts that reference it and the subset still awaiting
 * acknowledgement, and publishes that status to listeners. AlertUpdated and AlertRemoved resolve
 * an alert's data sources asynchronously and queue a pending update for each one, due one second
 * later. A one-shot timer drains due entries and rebuilds each data source's status by scanning
 * every alert the alerts manager holds. A detected change sends an AlarmStatusMessage on the
 * default Messenger and sets IsAlarmActive on registered elements through the dispatcher helper.
 * AlarmStatusRequestMessage requests are answered from the stored statuses, and setting IsEnabled
 * to false stops the timer and drops all queued and stored state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.UI.Alerts.Messages;
using Dranetia.Phoenix.UI.Alerts.Models;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// This class monitors new/acked/ended/removed alerts and maintains a count of active alerts
    /// (alarms) for each data source. It also sends status updates to affected DataSourceElements.
    /// </summary>
    public class AlarmManager
    {
        /// <summary>
        /// Caps how many alarm objects go into each status message, honouring the setting only up
        /// to 50. For example, a setting of 80 gives 50 and a setting of 10 gives 10.
        /// </summary>
        private static readonly int ALARM_STATUS_MSG_MAX_ALARMS = 
            Math.Min(Properties.Settings.Default.MaxAlarmsInCell, 50);

        /// <summary>
        /// Timer period: how often due pending updates are checked while any remain queued.
        /// </summary>
        private static readonly TimeSpan PENDING_UPDATES_PROCESS_INTERVAL = TimeSpan.FromMilliseconds(1000);
        /// <summary>
        /// Delay added to UtcNow when an update is queued; ProcessPendingUpdates ignores an entry
        /// until that time has passed, so recomputation happens at least one second after the alert
        /// change.
        /// </summary>
        private static readonly TimeSpan DATASOURCE_PROCESS_DELAY_INTERVAL = TimeSpan.FromMilliseconds(1000);

        private readonly IAlertsManager _alertsManager;
        /// <summary>
        /// Latest computed status per data source ID, holding only IDs with at least one related
        /// alert. It is read and written from timer, message and callback threads, hence the
        /// concurrent dictionary.
        /// </summary>
        private readonly ConcurrentDictionary<string, DataSourceAlertStatusModel> _alertStatusByDataSourceID =
            new ConcurrentDictionary<string, DataSourceAlertStatusModel>();
        /// <summary>
        /// Queued recomputations, each mapped to the UTC time from which it may be processed.
        /// </summary>
        private readonly ConcurrentDictionary<AlarmPendingUpdate, DateTime> _pendingUpdates =
            new ConcurrentDictionary<AlarmPendingUpdate, DateTime>();
        private readonly Timer _processPendingUpdatesTimer = new Timer(PENDING_UPDATES_PROCESS_INTERVAL.TotalMilliseconds);
        private bool _isEnabled;
        private readonly DataSourceModelUpdateHelper _autoUpdates;

        public AlarmManager(IAlertsManager alertsManager, Dranetia.Phoenix.Common.Threading.IDispatcher dispatcher)
        {
            _alertsManager = alertsManager;
            _autoUpdates = new DataSourceModelUpdateHelper(dispatcher);

            Messenger.Default.Register<AlarmStatusRequestMessage>(this, AlarmStatusRequestMessageReceived);
            // Exposes CheckAlarmStatus through the static helper, so data-source code can ask for
            // alarm state answered from this instance's stored statuses.
            SerDataSourceHelper.CheckAlarmStatusCallback = CheckAlarmStatus;

            _processPendingUpdatesTimer.Elapsed += ProcessPendingUpdatesTimer_Elapsed;
            // With AutoReset off the timer fires once per Start; the elapsed handler restarts it
            // only while pending entries remain.
            _processPendingUpdatesTimer.AutoReset = false;
        }

        /// <summary>
        /// Return true if the data source is in alarm state
        /// </summary>
        /// <param name="serDataSource"></param>
        /// <returns></returns>
        private bool CheckAlarmStatus(ISerDataSource serDataSource)
        {
            // IDs without a value, and IDs with no stored status, count as not in alarm. Stored
            // statuses are read as they are, without recomputing from the alerts manager.
            if (serDataSource.ID.HasValue())
            {
                DataSourceAlertStatusModel alertStatus = null;
                if (_alertStatusByDataSourceID.TryGetValue(serDataSource.ID, out alertStatus))
                {
                    // Since we are in a different context, just use current model instead of sending message to AlarmFooter to update
                    // as doing so at this time would cause unnecessary overhead.
                    // DataSourceElementModelBase updates its IsAlarm accordingly, so it should be the most accurate
                    return alertStatus.Alarms.Count > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Handle updated alerts.
        /// </summary>
        public void AlertUpdated(IAlert alert, bool isNew)
        {
            // Fire-and-forget, so the caller is not blocked while data sources are resolved; isNew
            // travels through the pending update into the status that is sent.
            UpdateDataSourceAlertCount(alert, isNew).RunAsync();
        }

        /// <summary>
        /// Handle removed alerts.
        /// </summary>
        public void AlertRemoved(IAlert alert)
        {
            // Removal uses the same recomputation with isNew false; counts are rebuilt from
            // whatever alerts the alerts manager holds when the pending update is processed.
            UpdateDataSourceAlertCount(alert, false).RunAsync();
        }

        /// <summary>
        /// Returns the data sources an alert counts against. For an EventAlertModel whose event
        /// properties carry alarm_index, the list is narrowed to the one source whose Index equals
        /// it. Example: alarm_index "2" with four associated sources keeps only the source with
        /// Index 2. "5" keeps all four, as does "2" when no source has Index 2.
        /// </summary>
        private async Task<List<ISerDataSource>> GetAssociatedDataSources(IAlert alert)
        {
           List<ISerDataSource> dataSources = await alert.GetAssociatedDataSources();

            EventAlertModel eventModel = null;
            int alarm_index = -1;

            // Handle multiple channels consolidated iots alarm, we need to return only the associateddatasource related to the alarm index
            // For all other alarms, we show the alarm in every dataSource
            try
            {
                eventModel = alert as EventAlertModel;
                if (eventModel != null && eventModel.AssociatedDataSources != null)
                {
                    object alarm_chanIndex = "";
                    if (eventModel?.SerEvent?.Properties?.TryGetValue("alarm_index", out alarm_chanIndex) == true)
                    {
                        string alarm_index_str = alarm_chanIndex?.ToString();
                        if (string.IsNullOrEmpty(alarm_index_str) == false)
                        {
                            alarm_index = Convert.ToInt32(alarm_index_str);
                            if (eventModel.AssociatedDataSources.Count <= alarm_index)
                            {
                                alarm_index = -1;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.DebugException(exc);
                // A conversion failure, such as a non-numeric alarm_index, falls back to all data
                // sources.
                alarm_index = -1;
            }

            try
            {
                if (eventModel != null && alarm_index >= 0)
                {
                    ISerDataSource foundChannel = null;

                    foreach (ISerDataSource ds in dataSources)
                    {
                        if (ds.Index != null && ds.Index == alarm_index)
                        {
                            foundChannel = ds;
                            break;
                        }
                    }

                    if (foundChannel != null)
                    {
                        dataSources = new List<ISerDataSource>();
                        dataSources.Add(foundChannel);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.DebugException(exc);
                // If narrowing throws, an empty list is returned and the alert updates no data
                // source.
                dataSources = new List<ISerDataSource>();
            }

            return dataSources;
        }

        /// <summary>
        /// Queues one pending update per data source with a non-empty ID. When the manager is
        /// disabled, the loop stops after the first data source.
        /// </summary>
        private async Task UpdateDataSourceAlertCount(IAlert alert, bool isNew)
        {
            try
            {
                List<ISerDataSource> dataSources = await GetAssociatedDataSources(alert);

                foreach (ISerDataSource ds in dataSources)
                {
                    string dsID = ds.ID;
                    if (dsID.HasValue())
                    {
                        // Keep a pending update list for the DataSourceID to prevent us from continually iterating all Alarms.
                        AlarmPendingUpdate pendingUpdate = new AlarmPendingUpdate 
                        { 
                            DataSourceID = dsID, 
                            IsNew = isNew 
                        };

                        // The entry becomes due one second from now.
                        if (_pendingUpdates.TryAdd(pendingUpdate, DateTime.UtcNow.Add(DATASOURCE_PROCESS_DELAY_INTERVAL)))
                        {
                            Log.DebugFormat("Pending update ADDED: {0}", dsID);
                        }
                    }

                    if (IsEnabled == false)
                    {
                        break;
                    }
                }
            }
            finally
            {
                // Runs in finally so the timer is still started if resolving data sources throws,
                // and entries already queued get processed.
                StartProcessPendingUpdatesTimer();
            }
        }

        private void StartProcessPendingUpdatesTimer()
        {
            // Skips starting when disabled, when the timer is already running, or when nothing is
            // queued.
            if (IsEnabled && _processPendingUpdatesTimer.Enabled == false && _pendingUpdates.Count > 0)
            {
                _processPendingUpdatesTimer.Start();
            }
        }

        private void ProcessPendingUpdatesTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                ProcessPendingUpdates();
            }
            finally
            {
                // Restarting in finally keeps entries that are not yet due, or were added during
                // processing, from waiting indefinitely, even if processing throws.
                StartProcessPendingUpdatesTimer();
            }
        }

        private void ProcessPendingUpdates()
        {
            // ToList snapshots the entries due now, so additions or removals during the loop do
            // not disturb the enumeration.
            foreach (var kvp in _pendingUpdates.Where(kvp => DateTime.UtcNow >= kvp.Value).ToList())
            {
                AlarmPendingUpdate pendingUpdate = kvp.Key;
                string dataSourceID = pendingUpdate.DataSourceID;

                DateTime finalUpdateTimestamp;
                // TryRemove fails if Clear ran after the snapshot, and such entries are skipped.
                if (_pendingUpdates.TryRemove(pendingUpdate, out finalUpdateTimestamp))
                {
                    UpdateDataSourceAlertCount(dataSourceID, pendingUpdate.IsNew);
                    Log.DebugFormat("Pending update PROCESSED: {0}", dataSourceID);
                }
                else
                {
                    Log.DebugFormat("Pending update NOT PROCESSED: {0} failed to remove pending update", dataSourceID);
                }

                // Disabling mid-run stops further work; the IsEnabled setter has already emptied
                // the queue through Clear.
                if (IsEnabled == false)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Update the alert count and alarm status of the datasource
        /// </summary>
        /// <param name="dataSourceID"></param>
        /// <param name="isNew"></param>
        private void UpdateDataSourceAlertCount(string dataSourceID, bool isNew)
        {
            if (string.IsNullOrWhiteSpace(dataSourceID))
            {
                Log.Warn("null dataSourceID");
                return;
            }

            DataSourceAlertStatusModel oldStatus = null;
            _alertStatusByDataSourceID.TryGetValue(dataSourceID, out oldStatus);

            DataSourceAlertStatusModel newStatus = new DataSourceAlertStatusModel(dataSourceID);
            newStatus.IsNew = isNew;

            // Rebuilds the status from scratch. Alerts gets each alert referencing the ID, and
            // Alarms gets those whose AckState is exactly "ack_needed". Example: for "ds1"
            // referenced by alert A (ack_needed) and alert B (acked), Alerts holds 2 and Alarms
            // holds 1.
            for (int i = 0; i < _alertsManager.Alerts.Count; ++i)
            {
                IAlert alert = _alertsManager.Alerts[i];
                if (ContainsDataSource(alert, dataSourceID))
                {
                    newStatus.Alerts.Add(alert);

                    // add ack needed alert
                    if (string.Equals(alert.AckState, "ack_needed"))
                    {
                        newStatus.Alarms.Add(alert);
                    }
                }
            }

            bool changeDetected = false;

            // A data source with any related alert is stored and announced even if nothing differs
            // from before. One with no alerts is removed and announced only if it had a stored
            // status, so an unknown ID sends nothing.
            if (newStatus != null && newStatus.Alerts.Count > 0)
            {
                _alertStatusByDataSourceID.AddOrUpdate(dataSourceID, newStatus, (key, oldValue) => newStatus);
                changeDetected = true;
            }
            else if (oldStatus != null)
            {
                // remove channel
                DataSourceAlertStatusModel removedValue;
                _alertStatusByDataSourceID.TryRemove(dataSourceID, out removedValue);
                changeDetected = true;
            }

            if (changeDetected)
            {
                // Sent after the dictionary changes, so the message reads the new status, or an
                // empty default after removal.
                SendAlarmStatusMessage(dataSourceID);
            }
        }

        /// <summary>
        /// Clear the status
        /// </summary>
        private void Clear()
        {
            // Stops the timer, then drops queued updates and all stored statuses, so a later
            // enable starts from empty.
            _processPendingUpdatesTimer.Stop();
            _pendingUpdates.Clear();
            _alertStatusByDataSourceID.Clear();
        }

        private void AlarmStatusRequestMessageReceived(AlarmStatusRequestMessage msg)
        {
            if (msg.DataSource == null)
            {
                // null DataSource means to send the current alarm status to everyone
                foreach (var kvp in _alertStatusByDataSourceID)
                {
                    string dataSourceID = kvp.Key;
                    // Each stored status is sent with the request attached, so receivers can tell
                    // the reply from an unsolicited change.
                    SendAlarmStatusMessage(dataSourceID, msg);

                    // It may take some time to send all of the AlarmStatusRequestMessage's.
                    // Exit if the AlarmManager has been disabled.
                    if (IsEnabled == false)
                    {
                        break;
                    }
                }
            }
            else if (msg.DataSource != null && string.IsNullOrEmpty(msg.DataSource.ID) == false)
            {
                // Only a data source with a non-empty ID gets a reply; one without a stored status
                // gets zero counts.
                SendAlarmStatusMessage(msg.DataSource.ID, msg);
            }
        }

        private void SendAlarmStatusMessage(string dataSourceID, AlarmStatusRequestMessage requestMessage = null)
        {
            // Nothing is sent or updated while disabled.
            if (IsEnabled)
            {
                DataSourceAlertStatusModel alertStatus = null;
                List<IAlert> alarms = null;

                if (_alertStatusByDataSourceID.TryGetValue(dataSourceID, out alertStatus))
                {
                    // Only the first ALARM_STATUS_MSG_MAX_ALARMS alarms go into the list, while
                    // the counts stay complete. With 80 alarms and a cap of 50, the message
                    // carries AlarmCount 80 and a 50-item list.
                    alarms = alertStatus.Alarms.Take(ALARM_STATUS_MSG_MAX_ALARMS).ToList();
                }
                else
                {
                    // No stored status means a fresh empty model: zero counts, IsNew true, and a
                    // null alarm list.
                    alertStatus = new DataSourceAlertStatusModel(dataSourceID);
                }

                // Send message through the MessageBus to the target DataSource
                Messenger.Default.Send(new AlarmStatusMessage(
                    dataSourceID, 
                    alertStatus.Alarms.Count, 
                    alarms, 
                    alertStatus.Alerts.Count, 
                    alertStatus.IsNew,
                    alertStatus,
                    requestMessage));

                // Also sets IsAlarmActive for elements registered through RegisterForUpdates under
                // this ID, using the dispatcher given to the constructor.
                _autoUpdates.DoUpdates(dataSourceID, s => s.DataSourceModel.IsAlarmActive = alertStatus.Alarms.Count > 0);
            }
        }

        /// <summary>
        /// An alert counts for a data source only when one of its AssociatedDataSources has exactly
        /// that ID, and a null or empty list matches nothing. No alarm_index narrowing is applied
        /// here, unlike GetAssociatedDataSources.
        /// </summary>
        private bool ContainsDataSource(IAlert alert, string dataSourceID)
        {
            var dataSources = alert.AssociatedDataSources;
            if (dataSources != null && dataSources.Count > 0)
            {
                return dataSources.Where(d => d.ID.HasValue()).Select(d => d.ID).Contains(dataSourceID);
            }

            return false;
        }

        /// <summary>
        /// Whether the AlarmManager is working
        /// </summary>
        public bool IsEnabled
        { 
            get
            {
                return _isEnabled;
            }
            set
            {
                // Only a change of value has an effect. Switching to false clears the timer, queue
                // and statuses; switching to true starts nothing until the next alert update
                // queues work.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    if (_isEnabled == false)
                    {
                        Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Get the alarm status by the specified dataSourceID
        /// </summary>
        /// <param name="dataSourceID"></param>
        /// <returns></returns>
        public DataSourceAlertStatusModel GetAlertStatusByDataSourceID(string dataSourceID)
        {
            // Never returns null: an unknown ID yields a new empty status that is not stored.
            DataSourceAlertStatusModel alertStatus = null;
            if (_alertStatusByDataSourceID.TryGetValue(dataSourceID, out alertStatus))
            {
                return alertStatus;
            }

            return new DataSourceAlertStatusModel(dataSourceID);
        }

        internal IList<DataSourceAlertStatusModel> GetAllAlertStatuses()
        {
            // Returns a copy, so later changes to the dictionary do not affect the list.
            return _alertStatusByDataSourceID.Values.ToList();
        }

        /// <summary>
        /// Register the IDataSourceFrameworkElement for alarm status update handling.
        /// 
        /// The updates will be executed using the IDispatcher provided in the constructor.
        /// </summary>
        /// <param name="source">IDataSourceFrameworkElement instance to update when its alarm status changes.</param>
        public void RegisterForUpdates(IDataSourceFrameworkElement source)
        {
            _autoUpdates.RegisterForUpdates(source, null);
        }

        /// <summary>
        /// Unregister the IDataSourceFrameworkElement from alarm status update handling.
        /// </summary>
        /// <param name="source">IDataSourceFrameworkElement instance to stop updating.</param>
        /// <param name="dataSourceID">
        /// DataSource ID to unregister.  
        /// 
        /// If null, IDataSourceFrameworkElement.DataSourceModel.ID is used to unregister from updates.
        /// </param>
        public void UnregisterForUpdates(IDataSourceFrameworkElement source, string dataSourceID = null)
        {
            _autoUpdates.UnregisterForUpdates(source, dataSourceID);
        }
    }
}
