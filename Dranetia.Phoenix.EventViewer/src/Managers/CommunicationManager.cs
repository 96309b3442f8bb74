/*
 * Connects the event viewer's WPF lists to a Serenity system. It authenticates through
 * SerenityAccessWrapper, fills bound collections with users and situation categories, loads stored
 * events a page at a time with a query built from a PluginState, and merges live events pushed
 * over a web socket by EventClientWrapper. Results fetched on other threads are applied to bound
 * collections through the application dispatcher. The static situation list, the user list and the
 * collection handed to GetEvents are shared state read by the page callback and the live-event
 * handler, so events converted before TryGetSitCats and TryGetUsers finish get default flags. The
 * PluginState last used for a query is kept so that live events are filtered the same way.
 */
using Dranetia.Phoenix.EventViewer.PluginAPI;
using Dranetia.Phoenix.EventViewer.Utilities;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.Shared.PublicWrappers;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using PluginLogger;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.EventViewer.Managers
{
    /// <summary>
    /// Payload raised with UserAdded when a live admin/user_added event arrives; the name comes
    /// from that event's name property.
    /// </summary>
    public class UserAddedEventArgs : EventArgs
    {
        private string _name;

        public UserAddedEventArgs(string name)
        {
            _name = name;
        }
    }

    public class CommunicationManager
    {
        public const string LOCAL_ID = "LOCAL_ADMIN";

        #region Private Members

        /// <summary>
        /// Holds the session that SerSystem, IsAuthenticated and the web socket client all go
        /// through.
        /// </summary>
        private SerenityAccessWrapper _serenityAccessWrapper;
        private EventClientWrapper _eventClientWrapper;
        private PluginLog _logger;
        /// <summary>
        /// Users filled by TryGetUsers and passed to every SerEventDevice built here.
        /// </summary>
        private List<ISerUser> _users;
        /// <summary>
        /// PluginState from the most recent GetEventQueryParams call; MatchesFilter reads this same
        /// object and UpdateCurrentFilter writes to it, so changes made here affect live-event
        /// filtering until the next query.
        /// </summary>
        private PluginState _lastPluginState;

        #endregion


        #region Paging Query Params
        /// <summary>
        /// Offset of the next page when a query is continued rather than restarted;
        /// EventsPageCallback advances it by the number of events in each page received.
        /// </summary>
        public int StartIndex = 0;
        /// <summary>
        /// Upper time bound captured when a query restarts from the top; while no end-date filter
        /// is set it is reused for continued pages, so they keep the same bound as the first page.
        /// </summary>
        public DateTime? EndDateForNormalQuery = null;
        #endregion

        #region Temp Lists
        /// <summary>
        /// Static, so all instances share it and the static FindSitation can read it; it holds the
        /// situations from the latest TryGetSitCats call and stays null until that method first
        /// runs with a system available.
        /// </summary>
        private static List<ISerSituation> _sitList = null;
        #endregion

        #region Public Events
        public event EventHandler<UserAddedEventArgs> UserAdded;
        #endregion

        #region Debug Setting
        /// <summary>
        /// Cap on the number of listed events enforced when live events are inserted at the top;
        /// the bottom entry is dropped once the count goes over it.
        /// </summary>
        private int MAX_EVENTS_ALLOWED = 3000;

        #endregion
        /// <summary>
        /// The three client handlers are subscribed here, once per instance, so they fire as soon
        /// as CreateWebSocket opens the socket.
        /// </summary>
        public CommunicationManager(PluginLog logger)
        {
            _logger = logger;
            _users = new List<ISerUser>();
            _serenityAccessWrapper = new SerenityAccessWrapper();
            _eventClientWrapper = new EventClientWrapper(_serenityAccessWrapper);
            _eventClientWrapper.OnConnectionEstablished += EventClient_OnConnectionEstablished;
            _eventClientWrapper.OnEventRecevied += EventClient_OnEventRecevied;
            _eventClientWrapper.OnConnectionClosed += EventClient_OnConnectionClosed;
        }

        #region Public Properties
        public string BaseUri { get; set; }

        public string AuthToken { get; set; }

        #endregion

        #region Public Methods
        /// <summary>
        /// Authentication Task
        /// </summary>
        public async Task<bool> Authenticate()
        {
            // Must succeed before CreateWebSocket, which opens the socket only when the wrapper
            // reports it is authenticated.
            return await _serenityAccessWrapper.Authenticate(this.BaseUri, this.AuthToken);
        }

        public void UpdateCurrentFilter(bool ignoreIncomingEvents)
        {
            // Has no effect until a query has stored a PluginState.
            if (_lastPluginState != null)
            {
                _lastPluginState.IgnoreIncomingEvents = ignoreIncomingEvents;
            }
        }

        private ISerSystem SerSystem
        {
            // Null while the wrapper or its security manager has no system, and in that case the
            // loaders below return without doing anything.
            get { return _serenityAccessWrapper?.SecurityManager?.SerSystem; }
        }

        /// <summary>
        /// Try to Get The users from the serenity system
        /// </summary>
        public async Task TryGetUsers(ObservableCollection<ESerUser> ObservableUsers)
        {
            if (SerSystem != null)
            {
                // The fetch runs off the UI thread; the collection is only changed inside the
                // dispatcher callback below.
                var users = await SerSystem.GetUsersAsync();
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (users != null)
                    {
                        // The All Users entry goes in first and means no user filter;
                        // GetSpecificUser and MatchesFilter skip user filtering when this name is
                        // selected.
                        var u = new ESerUser { Name = "All Users", SelectionText = "Select a user" };
                        ObservableUsers.Add(u);
                        // Sorted by name ignoring case, so the entries after All Users run
                        // alphabetically, and _users is filled in that same order.
                        users.Sort(delegate (ISerUser u1, ISerUser u2) { return string.Compare(u1.Name, u2.Name, true); });
                        foreach (var ser in users)
                        {
                            _users.Add(ser);
                            u = new ESerUser(ser);
                            ObservableUsers.Add(u);
                        }
                    }
                    else
                    {
                        _logger.TraceCritical("Error: CommunicationManager.cs: TryGetUsers: SerSystem.GetUsersAsync(): Returned null.");
                    }
                }));
            }
        }

        /// <summary>
        /// Try to Get the situation categories and all the situation types for each category
        /// </summary>
        public async Task TryGetSitCats(ObservableCollection<SerSitCat> ObservableSitCats)
        {
            if (SerSystem != null)
            {
                // Replaced before the await, so FindSitation finds nothing until the dispatcher
                // callback below refills it.
                _sitList = new List<ISerSituation>();
                var sitTypes = await SerSystem.GetSituationsAsync(null);
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (sitTypes != null)
                    {
                        // Cleared first so that each call rebuilds the list; the All Categories
                        // entry means no category filter to GetGeneralSituationType and
                        // MatchesFilter.
                        ObservableSitCats.Clear();
                        var sc = new SerSitCat { Name = "All Categories", Situations = new List<SerSituation>(), SelectionText = "Select a category" };
                        ObservableSitCats.Add(sc);
                        foreach (var ser in sitTypes)
                        {
                            // Each situation goes under its category in the bound list and is also
                            // kept in _sitList for lookups by type.
                            UpdateSitCats(ObservableSitCats, ser);
                            _sitList.Add(ser);
                        }
                    }
                    else
                    {
                        _logger.TraceCritical("Error: CommunicationManager.cs: TryGetSitCats: SerSystem.GetSituationsAsync(): Returned null.");
                    }
                }));
            }
        }

        /// <summary>
        /// Find specific ISerSituation for this plugin's use
        /// </summary>
        public static ISerSituation FindSitation(string situation)
        {
            // Returns the first situation whose type equals the argument exactly (ordinal,
            // case-sensitive), or null when the list is not loaded or nothing matches.
            if (_sitList != null)
            {
                foreach (var sit in _sitList)
                {
                    if (string.Compare(sit.SituationType, situation) == 0)
                    {
                        return sit;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Update the filterable situation category based on the situation type
        /// </summary>
        private void UpdateSitCats(ObservableCollection<SerSitCat> ObservableSitCats, ISerSituation sitType)
        {
            SerSitCat sitCat = null;
            // SerSitCat derives the category name from the situation type, and situations that
            // yield the same name share one category.
            string categoryName = SerSitCat.GetSitCatName(sitType.SituationType);
            foreach (var cat in ObservableSitCats)
            {
                if (string.Compare(cat.Name, categoryName) == 0)
                {
                    sitCat = cat;
                    break;
                }
            }
            // A new category starts with an All Events entry, which means no type filter, and is
            // appended at the end, so categories appear in the order of their first situation.
            if (sitCat == null)
            {
                sitCat = new SerSitCat { Name = categoryName };
                sitCat.Situations = new List<SerSituation>();
                var aes = new SerSituation() { Name = "All Events", SelectionText = "Select an event type" };
                sitCat.Situations.Add(aes);
                ObservableSitCats.Add(sitCat);
            }
            var situation = new SerSituation(sitType);
            sitCat.Situations.Add(situation);
        }
        #endregion

        #region Get Events
        /// <summary>
        /// Collection from the latest GetEvents call; the page callback and the live-event handler
        /// both add to it, and live events are ignored while it is null.
        /// </summary>
        ObservableCollection<SerEventDevice> _observableEvents;

        /// <summary>
        /// GetEvents from the serenity system
        /// </summary>
        public async Task GetEvents(ObservableCollection<SerEventDevice> ObservableEvents, PluginState pluginState, bool getFromStart)
        {
            if (SerSystem != null)
            {
                // Stored before the query so that EventsPageCallback, which receives the pages,
                // knows where to add events.
                _observableEvents = ObservableEvents;
                try
                {
                    var parms = GetEventQueryParams(pluginState, getFromStart);

                    // Events arrive through EventsPageCallback rather than the return value; any
                    // exception is only logged and the task completes normally.
                    var events = await SerSystem.EventManager.GetEventsAsync(parms, EventsPageCallback, 500);
                }
                catch (Exception e)
                {
                    _logger.TraceCritical("Unable to GetEvents: " + e.Message);
                }
            }
        }

        public Dictionary<string, string> GetEventQueryParams(PluginState pluginState, bool getFromStart)
        {
            // Stored for MatchesFilter, so live events are judged against the state of the last
            // query.
            _lastPluginState = pluginState;
            Dictionary<string, string> eventQueryParams = new Dictionary<string, string>();
            // A fresh query sets the time bound to now and requests offset 0, and a continued
            // query keeps the earlier bound and uses StartIndex; StartIndex itself is not reset
            // here.
            if (getFromStart)
            {
                EndDateForNormalQuery = DateTime.UtcNow;
                eventQueryParams.Add("start", "0");
            }
            else
            { 
                eventQueryParams.Add("start", StartIndex.ToString());
            }
            // Each request asks for 50 events, and EventsPageCallback then advances StartIndex by
            // the number actually received.
            eventQueryParams.Add("count", "50");
            eventQueryParams.Add("embed", "{\"/dranetia/rel/source_device\":{}}");

            // For Severity the sent direction is the reverse of the one chosen, in line with the
            // inverted scale noted in GetSeverityRange: Ascending sends severity-desc but
            // time-asc. Any sort type other than Needs Attention or Severity sorts by time.
            if (string.Compare("Ascending", pluginState.SortDirection.Name) == 0)
            {

                if (string.Compare("Needs Attention", pluginState.SortType.Name) == 0)
                {
                    eventQueryParams.Add(SerConstants.SORT, "ack_state-asc");
                }
                else if (string.Compare("Severity", pluginState.SortType.Name) == 0)
                {
                    eventQueryParams.Add(SerConstants.SORT, "severity-desc");
                }
                else
                {
                    eventQueryParams.Add(SerConstants.SORT, "time-asc");
                }
            }
            else
            {
                if (string.Compare("Needs Attention", pluginState.SortType.Name) == 0)
                {
                    eventQueryParams.Add(SerConstants.SORT, "ack_state-desc");
                }
                else if (string.Compare("Severity", pluginState.SortType.Name) == 0)
                {
                    eventQueryParams.Add(SerConstants.SORT, "severity-asc");
                }
                else
                {
                    eventQueryParams.Add(SerConstants.SORT, "time-desc");
                }
            }
            if (pluginState.StartDateTimeFilter.HasValue)
            {
                eventQueryParams.Add("search_start_time", pluginState.StartDateTimeFilter.Value.ToSerenityUTCString());
            }
            // End date time is the only one we always include a value for either what was selected or UtcNow
            if (pluginState.EndDateTimeFilter.HasValue)
            {
                eventQueryParams.Add("search_end_time", pluginState.EndDateTimeFilter.Value.ToSerenityUTCString());
            }
            else if (EndDateForNormalQuery != null)
            {
                eventQueryParams.Add("search_end_time", EndDateForNormalQuery.Value.ToSerenityUTCString());
            }

            // q is built from parenthesised clauses joined by and, in the order ack state,
            // severity, user, category; Acknowledged plus UserEventsOnly gives (ack_state eq
            // 'acked')and(source_user_name exists). GetAckStateParams always sets it, so it is
            // never null when the steps below test its length.
            string q = null;
            GetAckStateParams(pluginState, out q);

            GetSeverityRange(pluginState, ref q);

            // UserEventsOnly takes precedence, and a specific user is added only when it is off.
            if (!GetShowUser(pluginState, ref q))
            {
                GetSpecificUser(pluginState, ref q);
            }
            // A specific situation type is sent as its own situation_type parameter rather than in
            // q; the category clause is added only when no specific type is selected.
            if (!GetSpecificSituationType(pluginState, ref eventQueryParams))
            {
                GetGeneralSituationType(pluginState, ref q);
            }
            // With no filters q is empty and is left out of the request.
            if (q.Length > 0)
            {
                eventQueryParams.Add("q", q);
            }

            _logger.TraceInformation("GetEventQueryParams() Parameters:");
            foreach (KeyValuePair<string, string> val in eventQueryParams)
            {
                _logger.TraceInformation("        " + val.Key + ": " + val.Value);
            }

            return eventQueryParams;
        }

        private bool GetSpecificSituationType(PluginState pluginState, ref Dictionary<string, string> eventQueryParams)
        {
            bool specificSitTypeFound = false;
            // False for a null state, a missing or blank type, or the All Events entry, which
            // leaves filtering to the category clause.
            if (pluginState != null &&
                pluginState.Situation != null &&
                pluginState.Situation.SituationObj != null &&
                !string.IsNullOrWhiteSpace(pluginState.Situation.SituationObj.SituationType) &&
                 string.Compare(pluginState.Situation.SituationObj.SituationType, "All Events") != 0)
            {
                specificSitTypeFound = true;
                eventQueryParams.Add("situation_type", pluginState.Situation.SituationObj.SituationType);
            }
            return specificSitTypeFound;
        }

        private void GetGeneralSituationType(PluginState pluginState, ref string queryParams)
        {
            if (pluginState != null &&
                pluginState.SitCat != null &&
                !string.IsNullOrWhiteSpace(pluginState.SitCat.Name) &&
                 string.Compare(pluginState.SitCat.Name, "All Categories") != 0)
            {
                if (queryParams.Length > 0)
                {
                    // Adds the category name under the likei operator, joined with and when q
                    // already holds a clause.
                    queryParams = string.Format("{0}and(situation_type likei \'{1}\')", queryParams, pluginState.SitCat.Name);
                }
                else
                {
                    queryParams = string.Format("(situation_type likei \'{0}\')", pluginState.SitCat.Name);
                }
            }
        }

        private bool GetShowUser(PluginState pluginState, ref string queryParams)
        {
            // Adds a clause requiring a source user name; the return value tells the caller to
            // skip the specific-user clause.
            if (pluginState.UserEventsOnly)
            {
                if (queryParams.Length > 0)
                {
                    queryParams = string.Format("{0}and(source_user_name exists)", queryParams);
                }
                else
                {
                    queryParams = string.Format("(source_user_name exists)");
                }
            }
            return pluginState.UserEventsOnly;
        }

        private void GetSpecificUser(PluginState pluginState, ref string queryParams)
        {
            if (pluginState != null &&
                pluginState.User != null &&
                !string.IsNullOrWhiteSpace(pluginState.User.Name) &&
                 string.Compare(pluginState.User.Name, "All Users") != 0)
            {
                if (queryParams.Length > 0)
                {
                    // Compares the selected user's UPN, not the display Name, against both
                    // source_user_name and ack_user.
                    queryParams = string.Format("{0}and(source_user_name,ack_user eq \'{1}\')", queryParams, pluginState.User.UPN);
                }
                else
                {
                    queryParams = string.Format("(source_user_name,ack_user eq \'{0}\')", pluginState.User.UPN);
                }
            }
        }

        private void GetSeverityRange(PluginState pluginState, ref string queryParams)
        {
            // Only the full range 1 to 10 counts as unfiltered; any other range adds a clause.
            if (pluginState.BeginSeverityRange != 1 || pluginState.EndSeverityRange != 10)
            {
                try
                {
                    //The severity is inverted so reverse the direction for the query
                    int tempSev = 11 - pluginState.BeginSeverityRange;
                    // Example: Begin 3 and End 7 give 8 and 4, so the clause is (severity lte
                    // '8')and(severity gte '4'), which selects stored severities 4 to 8.
                    int tempSev2 = 11 - pluginState.EndSeverityRange;

                    if (queryParams.Length > 0)
                    {
                        queryParams = string.Format("{0}and(severity lte \'{1}\')and(severity gte \'{2}\')", queryParams, tempSev.ToString(),
                            tempSev2.ToString());
                    }
                    else
                    {
                        queryParams = string.Format("(severity lte \'{0}\')and(severity gte \'{1}\')", tempSev.ToString(), tempSev2.ToString());
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        private void GetAckStateParams(PluginState pluginState, out string queryParams)
        {
            bool ackStatesFound = false;
            // The prefix is always written and then cleared at the end if no state was added.
            queryParams = "(ack_state eq ";
            // Because a severity range that is not 1 to 10 also opens this block, it can run with
            // no ack box checked; then nothing is appended, ackStatesFound stays false and the
            // result is the empty string.
            if (pluginState.Acknowledged
                || pluginState.Logged
                || pluginState.NeedsAttention
                || pluginState.InProgress
                || pluginState.BeginSeverityRange != 1
                || pluginState.EndSeverityRange != 10)
            {
                // Each checked box adds its values, with commas after the first: Acknowledged plus
                // NeedsAttention gives (ack_state eq 'acked','ack_needed').
                if (pluginState.Acknowledged)
                {
                    queryParams = string.Format("{0}\'{1}\'", queryParams, "acked");
                    ackStatesFound = true;
                }
                if (pluginState.Logged)
                {
                    if (ackStatesFound)
                    {
                        // Logged adds two values, auto_acked first and then no_ack_needed.
                        queryParams = string.Format("{0},\'{2}\',\'{1}\'", queryParams, "no_ack_needed", "auto_acked"); //AutoAcked: No attention needed is same as AutoAcked in Serenity
                    }
                    else
                    {
                        queryParams = string.Format("{0}\'{2}\',\'{1}\'", queryParams, "no_ack_needed", "auto_acked"); //AutoAcked: No attention needed is same as AutoAcked in Serenity
                    }
                    ackStatesFound = true;
                }
                if (pluginState.NeedsAttention)
                {
                    if (ackStatesFound)
                    {
                        queryParams = string.Format("{0},\'{1}\'", queryParams, "ack_needed");
                    }
                    else
                    {
                        queryParams = string.Format("{0}\'{1}\'", queryParams, "ack_needed");
                    }
                    ackStatesFound = true;
                }
                if (pluginState.InProgress)
                {
                    if (ackStatesFound)
                    {
                        queryParams = string.Format("{0},\'{1}\'", queryParams, "silenced");
                    }
                    else
                    {
                        queryParams = string.Format("{0}\'{1}\'", queryParams, "silenced");
                    }
                    ackStatesFound = true;
                }
                // Closes the list even when nothing was added; the check below then clears such a
                // result.
                queryParams = string.Format("{0})", queryParams);
            }
            if (!ackStatesFound)
            {
                queryParams = "";
            }
        }

        /// <summary>
        /// Receives each page of stored events. The events are converted and appended later on the
        /// dispatcher, while StartIndex is advanced at once on the calling thread by the page size,
        /// or by 0 when Data is null. Example: starting at 0, a page of 50 leaves StartIndex at 50
        /// for the next continued query.
        /// </summary>
        public bool EventsPageCallback(PageData<ISerEvent> pageResult)
        {
            _logger.TraceInformation(string.Format("Event page {2} retrieved: {0}/{1}", pageResult.ItemsRetrieved, pageResult.TotalItems, pageResult.ItemsRetrieved));
            int startIdx = 0;
            bool first = true;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (var serEvent in pageResult.Data)
                {
                    if (SerSystem != null)
                    {
                        // The notify and auto-ack flags come from the situation loaded by
                        // TryGetSitCats, and both stay false when no situation matches.
                        var serSit = FindSitation(serEvent.Situation_Type);
                        bool sitNeedsAttention = false;
                        bool sitAutoAck = false;
                        if (serSit != null)
                        {
                            sitNeedsAttention = serSit.Notify;
                            // True when the situation's AutoAck is zero or less, false when it is
                            // positive.
                            sitAutoAck = (serSit.AutoAck > 0) ? false : true;
                        }

                        var myEvent = new SerEventDevice(serEvent, SerSystem, sitNeedsAttention, sitAutoAck, _users);

                        if (first)
                        {
                            startIdx = _observableEvents.Count();
                            first = false;
                        }

                        // Paged events are appended at the bottom in page order, while live events
                        // go to the top.
                        _observableEvents.Add(myEvent);

                        // The data source id is looked up in the background without waiting, so
                        // the event is listed before that lookup finishes.
                        Task.Run(async () =>
                        {
                            await myEvent.GetDataSourceId();
                        });
                    }
                }
            }));

            int count = 0;
            if (pageResult.Data != null)
            {
                count = pageResult.Data.Count();
            }
            StartIndex += count;

            // Returning false ends the read after this page, so each GetEvents call loads one
            // page; more pages need another call with getFromStart false.
            return false; // stop reading events
        }
        #endregion

        #region Web Socket Presence Monitor
        /// <summary>
        /// Upon Close of the web socket, receive this notice and communicate to the PluginController.
        /// </summary>
        private void EventClient_OnConnectionClosed(object sender, EventArgs e)
        {
            _logger.TraceInformation("OnWebSocketConnectionClosed");
        }

        /// <summary>
        /// Upon receipt of event from websocket, communicate to the PluginController.
        /// </summary>
        private void EventClient_OnEventRecevied(object sender, Shared.PublicWrappers.SerEventArgs e)
        {
            // All handling runs on the dispatcher. It is skipped while no system is available and
            // while no GetEvents call has supplied a target collection.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (SerSystem != null)
                {
                    var serSit = FindSitation(e.SerEvent.Situation_Type);
                    bool sitNeedsAttention = false;
                    bool sitAutoAck = false;
                    if (serSit != null)
                    {
                        sitNeedsAttention = serSit.Notify;
                        sitAutoAck = (serSit.AutoAck > 0) ? false : true;
                    }
                    var myEvent = new SerEventDevice(e.SerEvent, SerSystem, sitNeedsAttention, sitAutoAck, _users);
                    if (_observableEvents != null)
                    {
                        // An admin/user_added event raises UserAdded with its name property and is
                        // then handled like any other event below.
                        if (myEvent.Situation_Type.Equals("admin/user_added"))
                        {
                            _logger.TraceInformation("OnEventRecevied: " + e.SerEvent.Situation_Type);

                            var name = e.SerEvent.Properties["name"].ToString();
                            var uea = new UserAddedEventArgs(name);
                            UserAdded.Invoke(this, uea);
                        }

                        // An event whose ID is already listed replaces that entry whatever the
                        // current filter; only new IDs are checked with MatchesFilter.
                        if (!FindAndReplaceEvent(myEvent))
                        {
                            if (MatchesFilter(myEvent))
                            {
                                // New live events go to the top; when an insert brings the list to
                                // 3001 entries, the bottom one is removed to get back to 3000.
                                _observableEvents.Insert(0, myEvent);

                                if (_observableEvents.Count > MAX_EVENTS_ALLOWED)
                                {
                                    _observableEvents.RemoveAt(_observableEvents.Count - 1);
                                }

                                Task.Run(async () =>
                                {
                                    await myEvent.GetDataSourceId();
                                });
                            }
                        } // if found the myEvent was inserted into the _observableEvents list
                    }
                }
            }));
        }

        private bool FindAndReplaceEvent(SerEventDevice myEvent)
        {
            // Linear scan; only the first entry with the same ID is replaced.
            for (int i = 0; i < _observableEvents.Count; i++)
            {
                if (CompareEvents(myEvent, _observableEvents[i]))
                {
                    CopyEvent(myEvent, i);
                    return true;
                }
            }
            return false;
        }

        private bool CompareEvents(SerEventDevice event1, SerEventDevice event2)
        {
            //To prevent duplicate events we will only show one event per ID
            //testing has shown latest acknowledge action on an event will not
            //have the same event key as acknowledged events show up in database.
            if (event1.ID == event2.ID)
            {
                return true;
            }

            return false;
        }

        private void CopyEvent(SerEventDevice srcEvent, int index)
        {
            // Assigning by index keeps the entry's position; its data source id is then fetched
            // again in the background.
            _observableEvents[index] = srcEvent;

            Task.Run(async () =>
            {
                await _observableEvents[index].GetDataSourceId();
            });
        }

        /// <summary>
        /// Upon Acceptance of the websocket, communicate to the PluginController.
        /// </summary>
        private void EventClient_OnConnectionEstablished(object sender, EventArgs e)
        {
            _logger.TraceInformation("OnWebSocketConnectionEstablished");
        }

        /// <summary>
        /// Because it is async void, callers cannot await it or see its failures, so exceptions are
        /// caught and logged here. The socket opens only if Authenticate has already succeeded, and
        /// the log records only whether a token is present.
        /// </summary>
        public async void CreateWebSocket()
        {
            try
            {
                _logger.TraceInformation("Attempting to authenticate with the serenity wrapper... BaseURI: " + BaseUri);
                _logger.TraceCritical("-----------------------");
                _logger.TraceCritical("AuthToken present: " + !string.IsNullOrEmpty(AuthToken));
                _logger.TraceCritical("-----------------------");
                if (_serenityAccessWrapper.IsAuthenticated)
                {
                    _logger.TraceInformation("Attempting to CreateWebSocket...");
                    _eventClientWrapper.CreateWebSocketForEvents();
                }
                else
                {
                    _logger.TraceCritical("Unable to Authenticate. ");
                }
            }
            catch (Exception e)
            {
                _logger.TraceCritical("Unable to create web socket:  " + e.Message);
            }
        }
        #endregion
        /// <summary>
        /// Applies the filters of the last query to a live event, reading _lastPluginState, which a
        /// query must already have set, and returns false at the first filter that rejects it.
        /// </summary>
        public bool MatchesFilter(SerEventDevice myEvent)
        {
            // Any start or end date filter, like the ignore flag, rejects every live event.
            if (_lastPluginState.IgnoreIncomingEvents)
            {
                return false;
            }

            if (_lastPluginState.StartDateTimeFilter.HasValue)
            {
                // if filtering by a time filter, ignore the websocket completely
                return false;
            }

            if (_lastPluginState.EndDateTimeFilter.HasValue)
            {
                // if filtering by a time filter, ignore the websocket completely
                return false;
            }

            if (_lastPluginState != null &&
                _lastPluginState.Situation != null &&
                _lastPluginState.Situation.SituationObj != null &&
                !string.IsNullOrWhiteSpace(_lastPluginState.Situation.SituationObj.SituationType) &&
                 string.Compare(_lastPluginState.Situation.SituationObj.SituationType, "All Events") != 0)
            {
                // The specific type is checked as a case-sensitive substring, which is looser than
                // the exact situation_type parameter sent with the query.
                if (!myEvent.Situation_Type.Contains(_lastPluginState.Situation.SituationObj.SituationType))
                {
                    return false;
                }
            }

            if (_lastPluginState != null &&
                _lastPluginState.SitCat != null &&
                !string.IsNullOrWhiteSpace(_lastPluginState.SitCat.Name) &&
                 string.Compare(_lastPluginState.SitCat.Name, "All Categories") != 0)
            {
                // The category check ignores case by lowering both strings.
                if (!myEvent.Situation_Type.ToLower().Contains(_lastPluginState.SitCat.Name.ToLower()))
                {
                    return false;
                }
            }

            if (_lastPluginState.UserEventsOnly)
            {
                if (string.IsNullOrEmpty(myEvent.Source_User_Name))
                {
                    return false;
                }
            }
            else if (_lastPluginState != null &&
                _lastPluginState.User != null &&
                !string.IsNullOrWhiteSpace(_lastPluginState.User.Name) &&
                 string.Compare(_lastPluginState.User.Name, "All Users") != 0)
            {
                if (string.IsNullOrEmpty(myEvent.Source_User_Name))
                {
                    return false;
                }
                // Unlike the query, which also checks ack_user, this compares only
                // Source_User_Name, as a substring, with the user's UPN.
                if (!myEvent.Source_User_Name.Contains(_lastPluginState.User.UPN))
                {
                    return false;
                }
            }

            if (_lastPluginState.BeginSeverityRange != 1 || _lastPluginState.EndSeverityRange != 10)
            {
                try
                {
                    //The severity is inverted so reverse the direction for comparison
                    int tempSev = 11 - _lastPluginState.BeginSeverityRange;
                    int tempSev2 = 11 - _lastPluginState.EndSeverityRange;

                    // Example: Begin 3 and End 7 give bounds 8 and 4, so severities 4 to 8 pass,
                    // matching the GetSeverityRange clause.
                    if ((myEvent.Severity > tempSev) ||
                        (myEvent.Severity < tempSev2))
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                }
            }


            // The severity range plays no part in this check. With no ack box checked every state
            // passes; otherwise the event passes if its Ack_State matches any checked box.
            bool passesAckState = true; //assume it will pass all filters
            //Only filter if one of the ack boxes are checked
            if (_lastPluginState.Acknowledged
                || _lastPluginState.Logged
                || _lastPluginState.NeedsAttention
                || _lastPluginState.InProgress)
            {
                passesAckState = false;
                if (_lastPluginState.Acknowledged && string.Compare(myEvent.Ack_State, "acked") == 0)
                {
                    passesAckState = true;
                }
                if (_lastPluginState.Logged)
                {
                    if (string.Compare(myEvent.Ack_State, "no_ack_needed") == 0 ||
                        string.Compare(myEvent.Ack_State, "auto_acked") == 0)
                    {
                        passesAckState = true;
                    }
                }
                if (_lastPluginState.NeedsAttention && string.Compare(myEvent.Ack_State, "ack_needed") == 0)
                {
                    passesAckState = true;
                }
                if (_lastPluginState.InProgress && string.Compare(myEvent.Ack_State, "silenced") == 0)
                {
                    passesAckState = true;
                }
            }

            return passesAckState;
        }
    }
}
