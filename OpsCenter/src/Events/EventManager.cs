/*
 * Keeps one web socket manager per connected system and routes every event those sockets deliver
 * to the rest of the client. System connection messages create or dispose the managers, keyed by
 * address and port, and logoff tears them all down. Each manager calls back here: on connect,
 * missed events since the stored last logoff time are replayed, and each live event goes through
 * HandleEvent. HandleEvent first broadcasts data-source or alarm-index messages, then tries
 * handlers in a fixed order; the first seven stop the chain when they claim the event, and the
 * last three see every unclaimed event. The _allowNewData flag gates both live intake and replay.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Mime;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Newtonsoft.Json;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Alerts;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Alerts.Messages;
using Dranetia.Phoenix.UI.Alerts.Models;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Playback.Clips;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.PluginHost.Helpers;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.UI.Events
{
    /// <summary>
    /// Manages active web socket, event loading and filtering.
    /// </summary>
    public class EventManager : SeManagerBase, IEventManager, IWebSocketManagerCallbacks
    {
        /// <summary>
        /// Keys read from the Properties dictionary of monitor and monitor cell events in
        /// TryToHandleEventAsMonitorUpdate.
        /// </summary>
        private static readonly string MONITOR_ID_KEY = "monitor_id";
        private static readonly string MONITOR_NAME_KEY = "monitor_name";
        private static readonly string MONITOR_CELL_INDEX_KEY = "monitor_cell_index";
        private static readonly string NEW_DATA_SOURCE_ID_KEY = "new_data_source_id";
        private static readonly string NEW_SPEED_KEY = "new_speed";
        private static readonly string NEW_TIME_KEY = "new_time";
        private static readonly string NEW_LAYOUT_KEY = "new_layout";
        private static readonly string NEW_NAME_KEY = "new_name";
        private static readonly string NEW_NUMBER_KEY = "new_number";
        private static readonly string MOD_ORIGINAL_KEY = "mod_original";
        /// <summary>
        /// Situation types forwarded as SituationModifiedMessage; membership is checked with
        /// Contains on this list.
        /// </summary>
        private static readonly ReadOnlyCollection<string> SITUATION_ADDED_UPDATED_DELETED = new ReadOnlyCollection<string>(new List<string>
        {
            "admin/situation_added",
            "admin/situation_modified",
            "admin/situation_removed"
        });
        /// <summary>
        /// Situation types that TryToHandleEventAsDeviceAssignedUnassigned claims, whether or not
        /// the device lookup that follows succeeds.
        /// </summary>
        private static readonly IReadOnlyCollection<string> DEVICE_ASSIGN_CHANGE_SITUATIONS = new HashSet<string>
        {
            "admin/device_assigned",
            "admin/device_unassigned"
        };

        private readonly ISecurityManager _securityManager;
        private readonly ISavedViewManager _savedViewManager;
        private readonly ICollabTabManager _collabTabManager;
        private readonly IWorkspaceManager _workspaceManager;
        /// <summary>
        /// Keyed by the "address:port" string from GetWebSocketKey, so each system has at most one
        /// manager; AddOrUpdate and TryRemove replace or remove an entry in one step.
        /// </summary>
        private readonly ConcurrentDictionary<string, WebSocketManager> _webSocketManagers;
        private readonly IWorkstationDataRepository _workstationDataRepository;
        private readonly IBookmarkManager _bookmarkManager;
        private readonly IMapHelper _mapHelper;
        private readonly IMonitorManager _monitorManager;
        private readonly ILoginManager _loginManager;
        private readonly IMonitorWallManager _monitorWallManager;
        /// <summary>
        /// Starts true, is cleared at logoff and is recomputed from the connected site count on
        /// every connection change, which is also how it becomes true again after a new login.
        /// </summary>
        private bool _allowNewData = true;

        public EventManager(
            ISecurityManager           securityManager,
            ISavedViewManager          savedViewManager,
            ICollabTabManager          collabTabManager,
            IWorkspaceManager          workspaceManager,
            IWorkstationDataRepository workstationDataRepository,
            IBookmarkManager           bookmarkManager,
            IMonitorManager            monitorManager,
            ILoginManager              loginManager,
            IMessenger                 messenger,
            IMonitorWallManager        monitorWallManager)
            : base(securityManager, messenger)
        {
            _securityManager           = securityManager;
            _savedViewManager          = savedViewManager;
            _collabTabManager          = collabTabManager;
            _workspaceManager          = workspaceManager;
            _workstationDataRepository = workstationDataRepository;
            _bookmarkManager           = bookmarkManager;
            _monitorManager            = monitorManager;
            _loginManager              = loginManager;
            _monitorWallManager        = monitorWallManager;
            _mapHelper                 = new MapHelper(workspaceManager, securityManager);
            _webSocketManagers         = new ConcurrentDictionary<string, WebSocketManager>();
        }

        #region Overrides of SeManagerBase

        protected override void OnUserLoggedIn(UserLoginMessage msg)
        {
            base.OnUserLoggedIn(msg);
        }

        protected override void OnUserLoggedOff(UserLogoffMessage msg)
        {
            base.OnUserLoggedOff(msg);
            
            // Cleared before the sockets are torn down so that events still arriving are dropped
            // by WebSocketEventReceived and a running replay loop stops at its next event.
            _allowNewData = false;

            foreach (var webSocketManager in _webSocketManagers.Values)
            {
                // Disabled before disposal, matching the order used in RemoveWebSocket.
                webSocketManager.Enabled = false;
                webSocketManager.Dispose();
            }

            // Emptying the dictionary means a later AddWebSocket for the same system finds no
            // entry, so the update path never disposes a manager that was already disposed here.
            _webSocketManagers.Clear();
        }

        protected override Task SystemConnectionsChanged(IList<SystemConnectionChangedMessage> msgs)
        {
            // With no connected sites the flag turns false and incoming events are ignored; once
            // any site connects it turns true again.
            _allowNewData = Repository.ConnectionStore.GetConnectedSites().Count() > 0;

            // A message with ConnectedSystem set only adds a socket; DisconnectedSystem is looked
            // at only when ConnectedSystem is null.
            foreach (var msg in msgs)
            {
                if (msg.ConnectedSystem != null)
                {
                    AddWebSocket(msg.ConnectedSystem);
                }
                else if (msg.DisconnectedSystem != null)
                {
                    RemoveWebSocket(msg.DisconnectedSystem);
                }
            }

            return base.SystemConnectionsChanged(msgs);
        }

        #region Web Socket Helpers

        /// <summary>
        /// Resolves the ISerSystem for the model through the repository and returns without a
        /// socket when either the model or the resolved system is null. The new manager gets this
        /// instance as its only callback and is enabled at once.
        /// </summary>
        private void AddWebSocket(SystemModel systemModel)
        {
            if (systemModel == null)
                return;

            var system = _securityManager.Repository.GetSystem(systemModel);

            if (system == null)
                return;

            var webSocketManager = new WebSocketManager(system, new List<IWebSocketManagerCallbacks> { this }, false)
            {
                Enabled = true
            };

            var key = GetWebSocketKey(systemModel);

            // For a system already present, for example a reconnect that gives the same key
            // "siteA:443", the old manager is disposed and the new one takes its place.
            _webSocketManagers.AddOrUpdate(key, webSocketManager, (k, oldValue) =>
            {
                oldValue.Dispose();
                return webSocketManager;
            });
        }

        /// <summary>
        /// Does nothing when no manager is stored under the key; otherwise the removed manager is
        /// disabled and disposed.
        /// </summary>
        private void RemoveWebSocket(SystemModel systemModel)
        {
            WebSocketManager webSocketManager = null;

            var key = GetWebSocketKey(systemModel);

            if (_webSocketManagers.TryRemove(key, out webSocketManager))
            {
                webSocketManager.Enabled = false;
                webSocketManager.Dispose();
            }
        }

        /// <summary>
        /// Address and port together form the key, so two systems on one address but different
        /// ports get separate sockets.
        /// </summary>
        private string GetWebSocketKey(SystemModel systemModel)
        {
            return $"{systemModel.Address}:{systemModel.Port}";
        }

        #endregion

        #region Event Receiver

        /// <summary>
        /// Called by a WebSocketManager when its connection opens; replays the events this
        /// workstation missed for that socket's system, unless data intake is currently off.
        /// </summary>
        public async Task WebSocketConnectionEstablished(WebSocketManager sender)
        {
            if (_allowNewData)
            {
                await GetListOfUnseenClientPushEvents(sender.System);
            }
            else
            {
                Log.Error("Web Socket Connection Established but _allowNewData=false.");   
            }
        }

        /// <summary>
        /// While intake is off the event is dropped and a completed task is returned, so the socket
        /// does not wait on anything.
        /// </summary>
        public Task WebSocketEventReceived(WebSocketManager sender, ISerEvent serEvent)
        {
            if (!_allowNewData)
            {
                return Task.CompletedTask;
            }
            return HandleEvent(serEvent);
        }

        /// <summary>
        /// Also reachable through IEventManager, so callers outside the sockets can push events
        /// through the same routing. The optional alert is only used by the online/offline handler
        /// to find data sources. Handler order matters: for example a client push event is never
        /// offered to the bookmark or monitor handlers.
        /// </summary>
        public async Task HandleEvent(ISerEvent evnt, IAlert alert = null)
        {
            // The two broadcasts are exclusive: an event with a data_source_id never produces an
            // alarm index message, and both happen before any handler below claims the event.
            if (!HandleAllEventsWithDataSourceProperty(evnt))
                HandleAllEventsWithIndexProperties(evnt);

            if (await TryToHandleEventAsClientPush(evnt))
                return;

            if (TryToHandleEventAsBookmarkUpdate(evnt))
                return;

            if (TryToHandleEventAsDeviceStatusChanged(evnt))
                return;

            if (TryToHandleEventAsMonitorUpdate(evnt))
                return;

            if (TryToHandleEventAsClipAdded(evnt))
                return;

            if (TryToHandleEventAsClipFailed(evnt))
                return;

            if (await TryToHandleEventAsDeviceAssignedUnassigned(evnt))
                return;

            // Reached only when no earlier handler claimed the event. These three check disjoint
            // situation types, so at most one of them acts on a given event.
            TryToHandleEventAsDeviceOnlineOffline(evnt, alert);
            TryToHandleEventAsDecommissionedRemoved(evnt);
            TryToHandleEventAsSituationModified(evnt);
        }

        /// <summary>
        /// Returns true whenever a non-blank data_source_id is present, which suppresses the alarm
        /// index broadcast in HandleEvent. A data source modification also sends its own
        /// DataSourceModifiedMessage before the general DataSourceRelatedEventReceivedMessage.
        /// </summary>
        private bool HandleAllEventsWithDataSourceProperty(ISerEvent evnt)
        {
            // Check all events with a property of "data_source_id"
            var dataSourceId = evnt.GetDataSourceIdFromProperties();
            if (string.IsNullOrWhiteSpace(dataSourceId))
                return false;

            if (evnt.Situation_Type == "admin/data_source_modified")
            {
                HandleDataSourceModified(evnt, dataSourceId);
            }

            messengerInstance.Send(new DataSourceRelatedEventReceivedMessage(dataSourceId, evnt));

            return true;
        }

        private void HandleAllEventsWithIndexProperties(ISerEvent evnt)
        {
            // A value of -1 or less is treated as no alarm index, and no message is sent.
            var alarmIndex = evnt.GetAlarmIndexFromProperties();
            if (alarmIndex > -1)
                messengerInstance.Send(new AlarmIndexRelatedEventReceivedMessage(alarmIndex, evnt));
        }

        /// <summary>
        /// Once the situation type matches, every path returns true, so assign and unassign events
        /// never reach later handlers even when the device cannot be found.
        /// </summary>
        private async Task<bool> TryToHandleEventAsDeviceAssignedUnassigned(ISerEvent evnt)
        {
            // If device assigned or unassigned event
            if (evnt == null || !(DEVICE_ASSIGN_CHANGE_SITUATIONS.Contains(evnt.Situation_Type)))
                return false;

            // Get the device
            object deviceIdObj = null;
            // When Properties is null, the null-conditional gives null, null == false is false,
            // and execution continues with deviceIdObj null; the next check then returns true.
            if (evnt?.Properties?.TryGetValue("device_id", out deviceIdObj) == false)
            {
                return true;
            }

            var deviceId = deviceIdObj?.ToString();
            if (deviceId == null)
            {
                return true;
            }

            // A missing security manager or system falls back to an empty list, so FirstOrDefault
            // yields null; otherwise the first device returned for the id is used.
            var device = (await (_securityManager?.SerSystem?.GetDevicesAsync(deviceId) ??
                    Task.FromResult(new List<ISerDevice>())))
                .FirstOrDefault();
            if (device == null)
            {
                return true;
            }

            // Empty data source IDs are skipped and duplicates collapse in the HashSet; the
            // resulting set is sent in DataInterfaceRefreshMessage.
            var oldDataSourceIds = new HashSet<string>((await device.GetDataSourcesAsync())
                .Where(p => !String.IsNullOrEmpty(p.ID))
                .Select(p => p.ID));
            
            messengerInstance.Send(new DataInterfaceRefreshMessage(oldDataSourceIds));

            return true;
        }

        /// <summary>
        /// Only client push and client push acknowledgement events are considered; everything else
        /// returns false so the chain goes on.
        /// </summary>
        private async Task<bool> TryToHandleEventAsClientPush(ISerEvent evnt)
        {
            if (!evnt.IsClientPushEvent() && !evnt.IsClientPushAckEvent())
                return false;

            // Both saved view handlers run for every such event, so one event can be handled as a
            // launch and as an acknowledgement. Only when neither claims it does the collab tab
            // manager get it, and its answer decides whether the chain stops.
            var handledLaunchEvent = await _savedViewManager.HandleClientPushEvent(evnt);
            var handledAckEvent = _savedViewManager.HandleClientPushAckEvent(evnt);
            if (handledLaunchEvent || handledAckEvent)
                return true;

            return await _collabTabManager.HandleClientPushEvent(evnt);
        }

        private bool TryToHandleEventAsBookmarkUpdate(ISerEvent evnt)
        {
            var situation = evnt.Situation_Type;
            if (situation == "system/bookmark_added" ||
                situation == "system/bookmark_modified" ||
                situation == "system/bookmark_removed" ||
                situation == "system/bookmark_lock_enabled" ||
                situation == "system/bookmark_lock_modified" ||
                situation == "system/bookmark_lock_disabled")
            {
                // This method can be called from a Task which is not attached to the GUI thread,
                // but the manipulation of the bookmarks collection in the bookmark manager MUST be
                // done on the GUI thread.
                DispatchHelper.DispatchIfNeeded(
                    Application.Current,
                    async () =>
                    {
                        await _bookmarkManager.HandleBookmarkEventAsync(evnt);
                    }).RunAsync();

                // True is returned as soon as the work is dispatched, before the bookmark manager
                // has finished with the event.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Claims the two device status situations and forwards them as EventReceivedMessage;
        /// listeners must be registered with Messenger.Default, the messenger this method sends on.
        /// </summary>
        private bool TryToHandleEventAsDeviceStatusChanged(ISerEvent evnt)
        {
            if (evnt.Situation_Type == "system/device_status_initialized" ||
                evnt.Situation_Type == "system/device_status_unauthenticated")
            {
                Messenger.Default.Send(new EventReceivedMessage(evnt));

                return true;
            }

            return false;
        }

        private bool TryToHandleEventAsClipAdded(ISerEvent evnt)
        {
            var situation = evnt.Situation_Type;
            // The handler claims the event at once, but ClipAddedMessage is sent only after a
            // five-second delay inside the dispatched action; the data source id is read from the
            // event's properties when the delay ends.
            if (situation == "system/clip_added")
            {
                Log.Debug($"{evnt.Situation_Type} {evnt.Source_Device_ID}");
                DispatchHelper.DispatchIfNeeded(
                    Application.Current,
                    async () =>
                    {
                        await Task.Delay(TimeSpan.FromSeconds(5));

                        Messenger.Default.Send(new ClipAddedMessage(evnt.GetDataSourceIdFromProperties()));
                    }).RunAsync();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike clip added, the failure message is sent right away on the calling thread, with no
        /// delay or dispatch.
        /// </summary>
        private bool TryToHandleEventAsClipFailed(ISerEvent evnt)
        {
            var situation = evnt.Situation_Type;
            if (situation == "system/clip_failed")
            {
                Log.Debug($"{evnt.Situation_Type} {evnt.Source_Device_ID}");
                Messenger.Default.Send(new ClipFailedMessage     (evnt.GetDataSourceIdFromProperties()));

                return true;
            }

            return false;
        }

        private bool TryToHandleEventAsMonitorUpdate(ISerEvent evnt)
        {
            bool handled = false;
            object monitorId = null, monitorName = null;

            // Monitor id and name are read up front for all four monitor situations; events
            // without properties or with another situation type return false.
            if (evnt?.Properties == null)
                return false;

            evnt.Properties.TryGetValue(MONITOR_ID_KEY, out monitorId);
            evnt.Properties.TryGetValue(MONITOR_NAME_KEY, out monitorName);

            if (evnt.Situation_Type == "admin/monitor_added")
            {
                _monitorManager.HandleAddMonitorAsync(evnt.SystemId, monitorId?.ToString(), monitorName?.ToString());
                handled = true;
            }
            else if ( evnt.Situation_Type == "admin/monitor_removed")
            {
                _monitorManager.HandleRemoveMonitorAsync(evnt.SystemId, monitorId?.ToString());
                handled = true;
            }
            else if (evnt.Situation_Type == "admin/monitor_modified")
            {
                // Each optional key that is missing simply leaves its variable null.
                object newLayout = null, newName = null, newNumber = null, modOriginal = null;
                int? originalNumber = null;
                int? incomingNumber = null;

                evnt.Properties.TryGetValue(NEW_LAYOUT_KEY, out newLayout);
                evnt.Properties.TryGetValue(NEW_NAME_KEY, out newName);
                evnt.Properties.TryGetValue(NEW_NUMBER_KEY, out newNumber);
                evnt.Properties.TryGetValue(MOD_ORIGINAL_KEY, out modOriginal);

                try
                {
                    // mod_original carries JSON whose number field is a string; for example a
                    // number of "7" gives originalNumber 7. A missing key makes ToString throw,
                    // which is caught and logged at debug level, leaving originalNumber null.
                    var original = JsonConvert.DeserializeObject<ModOriginal>(modOriginal.ToString());
                    int number = 0;
                    if (int.TryParse(original.number, out number))
                        originalNumber = number;
                }
                catch (Exception e)
                { Log.DebugException(e); }

                try
                {
                    int number = 0;
                    // For example a new_number of "12" gives 12, while a missing or non-numeric
                    // value leaves incomingNumber null.
                    if (newNumber != null && int.TryParse(newNumber.ToString(), out number))
                        incomingNumber = number;
                }
                catch (Exception e)
                { Log.DebugException(e);}
                
                // Be careless of our own monitor updates coming through nats
                // we've already made the changes to our collection and sent a message and
                // don't need the reentrant behavior of having monitorManager also make those
                // changes. The monitor manager still will make the changes but only after it
                // double checks to see if it needs to
                if (evnt.Source_Client_ID != _loginManager.GetWorkstationId())
                {
                    // Both the new and the original numbers are passed, either of which may be
                    // null.
                    _monitorManager.HandleModifyMonitorAsync(evnt.SystemId, monitorId?.ToString(), monitorName?.ToString(), 
                                                            newLayout?.ToString(), newName?.ToString(), incomingNumber, originalNumber);
                }

                try
                {
                    // The monitor wall manager is told about every modification, including this
                    // workstation's own. Name comes from new_name, not monitor_name, and Number is
                    // only assigned when new_number parsed.
                    var monitor = new Common.Model.MonitorModel
                    {
                        SystemId = evnt.SystemId,
                        Id = monitorId?.ToString(),
                        Name = newName?.ToString(),
                        Layout = newLayout?.ToString()
                    };

                    if (incomingNumber.HasValue)
                        monitor.Number = incomingNumber;

                    _monitorWallManager.OnMonitorUpdated(monitor);
                }
                catch (Exception e)
                { Log.WarnException(e); }

                handled = true;
            }
            else if(evnt.Situation_Type == "admin/monitor_cell_modified")
            {
                // Every property of the cell event is logged at info level before it is handled.
                LogCellModified(evnt);
                object monitorCellIndex = null, newDataSourceId = null, newSpeed = null, newTime = null;
                evnt.Properties.TryGetValue(MONITOR_CELL_INDEX_KEY, out monitorCellIndex);
                evnt.Properties.TryGetValue(NEW_DATA_SOURCE_ID_KEY, out newDataSourceId);
                evnt.Properties.TryGetValue(NEW_SPEED_KEY, out newSpeed);
                evnt.Properties.TryGetValue(NEW_TIME_KEY, out newTime);

                // As with monitor modifications, only changes made by other workstations go to the
                // monitor manager, while the wall manager below receives all of them.
                if (evnt.Source_Client_ID != _loginManager.GetWorkstationId())
                {
                    Log.Info($"Received Cell Modifed from Another Source: {evnt.Source_Client_ID} does not match: {_loginManager.GetWorkstationId()}");
                    _monitorManager.HandleModifyCellAsync(evnt.SystemId, monitorCellIndex?.ToString(), monitorId?.ToString(), monitorName?.ToString(), 
                                                      newDataSourceId?.ToString(), newSpeed?.ToString(), newTime?.ToString());
                }

                try
                {
                    var cell = new MonitorCellModel();
                    cell.MonitorId = monitorId?.ToString();
                    cell.SystemId = evnt.SystemId;
                    cell.DataSourceId = newDataSourceId?.ToString();
                    // The event carries a 1-based cell index and the model uses 0-based, so a
                    // monitor_cell_index of 3 becomes Index 2. A value that fails conversion
                    // throws, is logged as a warning, and the wall manager is not told about that
                    // event.
                    if (monitorCellIndex != null)
                        cell.Index = Convert.ToInt32(monitorCellIndex) - 1;
                    if (newSpeed != null)
                        cell.Speed = Convert.ToDouble(newSpeed);
                    // Convert.ToDateTime parses a string value using the current culture.
                    if (newTime != null)
                        cell.Time = Convert.ToDateTime(newTime);

                    _monitorWallManager.OnMonitorCellUpdated(cell);
                }
                catch (Exception e)
                { Log.WarnException(e); }

                handled = true;
            }

            return handled;
        }

        private void TryToHandleEventAsSituationModified(ISerEvent evnt)
        {
            // Exceptions thrown while sending are logged as warnings and do not reach HandleEvent.
            if (evnt != null && SITUATION_ADDED_UPDATED_DELETED.Contains(evnt.Situation_Type))
            {
                try
                {
                    messengerInstance.Send(new SituationModifiedMessage(evnt));
                }
                catch (Exception e)
                { Log.WarnException(e); }
            }
        }
        
        /// <summary>
        /// Builds one multi-line log entry whose leading blank line puts the header on its own
        /// line, followed by one indented line per property. It is only called after
        /// TryToHandleEventAsMonitorUpdate has checked that Properties is not null.
        /// </summary>
        private void LogCellModified(ISerEvent serEvent)
        {
            if (serEvent == null)
                return;

            StringBuilder builder = new StringBuilder();
            builder.AppendLine();
            builder.AppendLine($"MonitorEvent: {serEvent.Situation_Type}, ID={serEvent.ID}, Time={serEvent.Time}");

            foreach (KeyValuePair<string, object> pair in serEvent.Properties)
            {
                builder.AppendLine($"    {pair.Key}={pair.Value}");
            }

            Log.Info(builder.ToString());
        }
        #endregion

        #region Data Source Modified

        /// <summary>
        /// Only the name and number keys of the mod changes are used. A name counts only when its
        /// value is non-null, but a number key counts even when empty, so a cleared number is sent
        /// as a null number.
        /// </summary>
        private void HandleDataSourceModified(ISerEvent evnt, string dataSourceId)
        {
            // Ensure situation type is correct and then pull out `name` and/or `number` and sent a
            // DataSourceModifiedMessage with the arguments that are not null
            if (string.Equals(evnt.Situation_Type, "admin/data_source_modified"))
            {
                string name = null;
                int? number = null;
                var numberSelected = false;
                var nameSelected = false;

                var modChanges = evnt.GetModChangesFromProperties();
                if (modChanges?.ContainsKey("name") == true)
                {
                    name = modChanges["name"]?.ToString();
                    if (name != null)
                        nameSelected = true;
                }

                // For example a number change of "" sends DataSourceModifiedMessage(id, null),
                // while "5" sends 5; a non-numeric value makes Convert.ToInt32 throw, and this
                // method does not catch it.
                if (modChanges?.ContainsKey("number") == true)
                {
                    var numberStr = modChanges["number"]?.ToString();
                    if (string.IsNullOrEmpty(numberStr))
                        number = null;
                    else
                        number = Convert.ToInt32(numberStr);

                    numberSelected = true;
                }

                // Picks the message constructor matching which fields were present; with neither
                // present no message is sent.
                if (nameSelected && numberSelected)
                    Messenger.Default.Send(new DataSourceModifiedMessage(dataSourceId, name, number));
                else if (nameSelected)
                    Messenger.Default.Send(new DataSourceModifiedMessage(dataSourceId, name));
                else if (numberSelected)
                    Messenger.Default.Send(new DataSourceModifiedMessage(dataSourceId, number));
            }
        }

        #endregion
        
        #region Online/Offline

        /// <summary>
        /// For device online or offline events, the device message is sent first, then one data
        /// source message for each data source the alert associates with the device. Debug logging
        /// of these events depends on a user setting.
        /// </summary>
        private async Task TryToHandleEventAsDeviceOnlineOffline(ISerEvent evnt, IAlert alert)
        {
            if (string.Equals(evnt.Situation_Type, "system/device_online"))
            {
                if (Settings.Default.EnableDeviceOnlineOfflineLogging)
                    Log.Debug($"Received {evnt.Situation_Type} event for {evnt.Source_Device_ID} [event time: {evnt.Time}]");

                Messenger.Default.Send(new DeviceOnlineMessage(evnt));
                
                // if no IAlert was passed in, create one so that we can get the datasource
                if (alert == null)
                    alert = new EventAlertModel(evnt, null, _loginManager.GetWorkstationId());
                
                // InterfaceDevices depend on getting a DataSourceOnlineMessage when the camera goes online
                foreach (var dataSource in await alert.GetAssociatedDataSources())
                {
                    Messenger.Default.Send(new DataSourceOnlineMessage(dataSource.ID));
                }
            }
            else if (string.Equals(evnt.Situation_Type, "system/device_offline"))
            {
                if (Settings.Default.EnableDeviceOnlineOfflineLogging)
                    Log.Debug($"Received {evnt.Situation_Type} event for {evnt.Source_Device_ID} [event time: {evnt.Time}]");

                Messenger.Default.Send(new DeviceOfflineMessage(evnt));

                // if no IAlert was passed in, create one so that we can get the datasource
                if (alert == null)
                    alert = new EventAlertModel(evnt, null, _loginManager.GetWorkstationId());

                // InterfaceDevices depend on getting a DataSourceOfflineMessage when the camera goes offline
                foreach (var dataSource in await alert.GetAssociatedDataSources())
                {
                    Messenger.Default.Send(new DataSourceOfflineMessage(dataSource.ID));
                }
            }
        }

        #endregion

        #region Device Removed/Decommissioned

        /// <summary>
        /// Sends DeviceDecomissionedRemovedMessage with the device_id property; an event without
        /// that key or with a null value sends nothing.
        /// </summary>
        private async Task TryToHandleEventAsDecommissionedRemoved(ISerEvent evnt)
        {
            if (evnt.Situation_Type == "admin/device_decommissioned" ||
                evnt.Situation_Type == "admin/device_removed")
            {
                object deviceIdObj = null;
                string deviceId = null;

                if (evnt?.Properties.TryGetValue("device_id", out deviceIdObj) == false)
                {
                    return;
                }
                deviceId = deviceIdObj?.ToString();
                if (deviceId == null) return;

                Messenger.Default.Send(new DeviceDecomissionedRemovedMessage(deviceId));
            }
        }

        #endregion

        #region Unseen ClientPush

        /// <summary>
        /// Replays events for one system that arrived since the stored LastLogoff time, up to
        /// Settings.Default.MaxAlerts of them, then moves LastLogoff to now. When the fetch throws,
        /// the failure is logged and nothing is replayed or saved, so the next connection asks for
        /// the same window again.
        /// </summary>
        private async Task GetListOfUnseenClientPushEvents(ISerSystem system)
        {
            // Get the last time I logged off... if I'm not logged in, use a default of one year ago
            var lastLogoff = DateTime.UtcNow.AddYears(-1);
            if (_workstationDataRepository.WorkstationData != null)
            {
                lastLogoff = _workstationDataRepository.WorkstationData.LastLogoff;
            }

            List<ISerEvent> serEvents = null;
            try
            {
                var result = await system.EventManager.GetRetroactiveClientPushWebSocketEvents(Settings.Default.MaxAlerts, lastLogoff);
                serEvents = result.ToList();
            }
            catch (Exception e)
            {
                Log.WarnException($"Could not get list of unseen client push events.", e);
            }

            if (serEvents == null) return;

            // Putting in reverse chronological only matters in this one instance
            var clientPushEvents =
                serEvents.Where(evnt => evnt.Situation_Type.Equals("system/client_push"))
                    .OrderByDescending(evnt => evnt.Time)
                            .ToList();

            ISerEvent launchViewsNoForceEvent = null, launchViewsForceEvent = null;
            foreach (var evnt in clientPushEvents)
            {
                // Pushes without a data property, or whose data does not parse, are skipped and
                // are never replayed.
                if (evnt.Properties.ContainsKey("data"))
                {
                    // only force the most recent launch views
                    var launchViews = SerLaunchViews.ParseData(evnt.Properties["data"]?.ToString());
                    if (launchViews == null)
                        continue;

                    if (launchViews.ForceAcceptance)
                    {
                        if (launchViewsForceEvent == null)
                            launchViewsForceEvent = evnt;
                    }
                    else
                    {
                        if (launchViewsNoForceEvent == null)
                            launchViewsNoForceEvent = evnt;
                    }
                }

                // Stops scanning once the newest push of each kind has been found.
                if (launchViewsForceEvent != null && launchViewsNoForceEvent != null)
                    break;
            }

            // All other missed events are replayed oldest first. The two kept client push events
            // are appended last, so launching views happens after the rest of the backlog has been
            // handled.
            serEvents = serEvents.Where(evnt => !evnt.Situation_Type.Equals("system/client_push"))
                                 .OrderBy(evnt => evnt.Time)
                                 .ToList();

            // The forced push is appended before the non-forced one, so the non-forced launch is
            // handled last.
            if (launchViewsForceEvent != null)
                serEvents.Add(launchViewsForceEvent);
            if (launchViewsNoForceEvent != null)
                serEvents.Add(launchViewsNoForceEvent);

            foreach (var serEvent in serEvents)
            {
                // need to check inside the loop, as we could get logged off while in this loop
                if (_allowNewData)
                    await HandleEvent(serEvent);
                else
                    return;
            }

            // LastLogoff is only advanced after the whole backlog was handled; a logoff during the
            // loop returns earlier, leaving the old time so those events are fetched again.
            // Because LastLogoff is shared, a system whose socket connects later fetches only from
            // the time the earlier replay stored.
            if (_workstationDataRepository.WorkstationData == null)
                return;

            // Now, we we can update the lastlogoff time
            _workstationDataRepository.WorkstationData.LastLogoff = DateTime.UtcNow;
            // Only IO and access errors from saving are caught and logged; any other exception
            // propagates to the caller.
            try
            {
                _workstationDataRepository.Save();
            }
            catch (System.IO.IOException e)
            {
                Log.Error("Could not save workstation data.", e);
            }
            catch (UnauthorizedAccessException e)
            {
                Log.Error("Could not save workstation data.", e);
            }
        }

        #endregion

        #region Util - For Debug

        /// <summary>
        /// Each call starts a new repeating timer that logs the number of stored socket managers
        /// once a second.
        /// </summary>
        private void PeriodicallyLogNumberOfWebSockets()
        {
            System.Timers.Timer timer = new System.Timers.Timer(1000);
            timer.AutoReset = true;
            timer.Elapsed += (s, e) =>
            {
                Log.Debug($"Websockets: {_webSocketManagers.Count}");
            };
            timer.Start();
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Exposes only HandleEvent, so other components can feed events, with an optional alert,
    /// through the same routing used for web socket events.
    /// </summary>
    public interface IEventManager
    {
        Task HandleEvent(ISerEvent evnt, IAlert alert = null);
    }
}
