/*
 * Backs an event viewer plugin's view by keeping the filter choices in one PluginState object,
 * exposing them as bindable properties and turning each change into a reload request to the plugin
 * host manager. A five-second timer keeps AllSystems in step with the host's connected systems on
 * the UI thread and picks a selected system. Events fill an observable collection whose default
 * view is filtered locally by camera name. The other criteria go through ApplyCurrentFilter, which
 * is held off while Filter_SetAllFilters sets many properties at once. The state can be saved as
 * XML and restored, and a restore waits until the user and category lists are filled.
 */
using Dranetia.Phoenix.EventViewer.Controls;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.EventViewer.Components;
using Dranetia.Phoenix.EventViewer.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Serialization;

namespace Dranetia.Phoenix.EventViewer
{
    /// <summary>
    /// Most filter properties read and write EventPluginState directly, so that object is the one
    /// that GetPluginState serializes and IsFilterSet inspects; this class adds change notification
    /// and the reload trigger on top of it.
    /// </summary>
    public class MainViewModel : Common.ViewModel.CommonViewModelBase
    {
        /// <summary>
        /// This is a shared instance variable that will be set when the class is created
        /// and then used throughout the class as required
        /// </summary>
        public readonly Managers.IPluginHostManager HostManager;
        /// <summary>
        /// The catch blocks in this class log here instead of rethrowing.
        /// </summary>
        private PluginLogger.PluginLog _logger;
        /// <summary>
        /// Backing field for SelectedSystem; UpdateSystems replaces it when its Id no longer
        /// appears in AllSystems.
        /// </summary>
        private PluginHostInterfaces.SystemInfo _selectedSystem;

        /// <summary>
        /// In order to regularly refresh the list of connected systems for the combo box control
        /// we need to have a timer that fires off the refresh
        /// </summary>
        private System.Threading.Timer _timer;
        /// <summary>
        /// Edited in place by UpdateSystems, with entries added and removed by Id rather than the
        /// collection being replaced, so bindings to it stay attached; ApplyCurrentFilter reads its
        /// Count to decide whether to start loading.
        /// </summary>
        public ObservableCollection<PluginHostInterfaces.SystemInfo> AllSystems { get; private set; }

        /// <summary>
        /// Holds the range as picked; the setter copies its UTC-converted ends into
        /// EventPluginState only when the range reports itself valid.
        /// </summary>
        private Common.Extensions.DateTimeRangeNullable _dateTimeRangeFilter;
        /// <summary>
        /// Default view of Events, shared by every binding to that collection; its filter is
        /// EventFilter.
        /// </summary>
        private ICollectionView _eventView;


        #region Properties

        // If true going to load records from the start
        public bool GetFromStart = true;

        // Filters
        private bool _clearingSituation;
        /// <summary>
        /// Cached severity range for the view, as strings; the constructor and Filter_SetAllFilters
        /// rebuild it from EventPluginState.
        /// </summary>
        private RangeValues _severityRange;

        /// <summary>
        /// Display name of the chosen user, set by the User setter whenever it is given a non-null
        /// user; a null user leaves the previous name in place.
        /// </summary>
        private string _userName = "";
        /// <summary>
        /// NormalizeFilterTime takes only the time of day from these two constants, giving the
        /// start of a day and its last whole second; NormalizeFilterDate takes only their calendar
        /// day, so times from different days can be placed on one fixed day.
        /// </summary>
        private static DateTime _FILTER_NORMALIZED_START_DATE = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local);
        private static DateTime _FILTER_NORMALIZED_END_DATE = new DateTime(2000, 1, 1, 23, 59, 59, DateTimeKind.Local);
        private static TimeSpan _FILTER_DELAY = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// Seeded from network settings in the constructor; changing it triggers no reload.
        /// </summary>
        private bool _useMatchCamera = false;
        /// <summary>
        /// While true, ShowEmptyResults is false, so an empty list during a load is not reported as
        /// having no results.
        /// </summary>
        private bool _showLoading = false;
        /// <summary>
        /// Whether the event type selector applies; SitCatSelectionChanged sets it true only when
        /// the chosen category has at least one situation.
        /// </summary>
        private bool _useSituation = false;
        /// <summary>
        /// While true, the SortType and SortDirection setters store and notify without calling
        /// ApplyCurrentFilter.
        /// </summary>
        public bool InsideLoadSortLists = false;

        /// <summary>
        /// Open state of the two calendar popups; Filter_CloseCalendars resets both.
        /// </summary>
        private bool _startDateTimeCalendarIsOpen;
        private bool _endDateTimeCalendarIsOpen;

        /// <summary>
        /// ClearEventsList sets this false together with emptying Events.
        /// </summary>
        private bool _showDetails;

        private bool _showSnoozeOptions = false;

        /// <summary>
        /// Backing field for DetailsItem; UpdateDetailList and GetEventSource read it, and
        /// GetEventSource needs it to be non-null.
        /// </summary>
        private SerEventDevice _detailsItem;

        private bool _showFilter = true;
        /// <summary>
        /// True when IsFilterSet finds any criterion away from its no-filter value; recomputed by
        /// each ApplyCurrentFilter call that is not suppressed.
        /// </summary>
        private bool _useFilter;

        /// <summary>
        /// Set for the whole of Filter_SetAllFilters; while true, ApplyCurrentFilter and
        /// UpdateCommunicationFilter do nothing, so the bulk update sends one reload at its end
        /// instead of one per property.
        /// </summary>
        private bool _insideSetAllFilters;
        /// <summary>
        /// Last XML handed to ApplyPluginState, kept so the restore can be retried from
        /// SitCatSelectionChanged.
        /// </summary>
        private string _serializedDataToApplyLater;
        /// <summary>
        /// True when ApplyPluginState found Users or SitCats empty and returned without applying;
        /// cleared before a restore actually runs.
        /// </summary>
        private bool _needToApplyStateLater;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MainViewModel" /> class.
        /// </summary>
        /// <param name="hostManager">The host manager instance.</param>
        /// <param name="logger">The logger.</param>
        public MainViewModel(Managers.IPluginHostManager hostManager, PluginLogger.PluginLog logger)
        {
            // Initialize our logger
            _logger = logger;

            // Initialize our system plugin host manager
            HostManager = hostManager;
            // Gives the host manager a back-reference to this view model while the constructor is
            // still running, before Events and EventPluginState exist.
            HostManager.TheMainViewModel = this;

            // Initialize the systems and selected system etc
            AllSystems = new ObservableCollection<PluginHostInterfaces.SystemInfo>();

            // Setup up our network settings
            Utilities.NetworkSettings networkSettings = new Utilities.NetworkSettings();
            // Network settings are read once here, only for the initial UseMatchCamera value.
            UseMatchCamera = networkSettings.UseMatchCameraName;

            // Create Commands
            ClearAllFiltersCommand = new GalaSoft.MvvmLight.Command.RelayCommand(Filter_ClearAllFilters);
            // The two date commands receive DateTimeEventArgs, and each replaces one end of
            // DateTimeRangeFilter.
            UpdateStartDateTimeCommand = new GalaSoft.MvvmLight.Command.RelayCommand<EventViewer.Components.DateTimeEventArgs>(Filter_UpdateStartDateTime);
            UpdateEndDateTimeCommand = new GalaSoft.MvvmLight.Command.RelayCommand<EventViewer.Components.DateTimeEventArgs>(Filter_UpdateEndDateTime);
            CloseCalendarsCommand = new GalaSoft.MvvmLight.Command.RelayCommand(Filter_CloseCalendars);

            // Kick off loading our systems
            // Every 5 seconds query for an updated systems list
            _timer = new System.Threading.Timer(delegate
            {
                // Called on a thread-pool thread, at once and then every five seconds; the
                // returned task is not awaited, and UpdateSystems itself moves its work onto the
                // UI dispatcher. The timer is started before EventPluginState and the collections
                // below are created.
                UpdateSystems();
            }, null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(5));


            // Initialize the default states
            EventPluginState = new PluginState(
                null,   // start date/time filter
                null,   // end date/time filter
                true,   // acknowledged
                true,   // logged
                true,   // needs attention
                true,   // in progress
                1,      // Begin Severity Range
                10,     // End Severity Range
                false,  // user events only
                null,   // user
                null,   // SitCat
                null,   // situation
                null,   // sort type
                null,   // sort direction
                true,   // ignore incoming events
                ""      // match camera text
                );

            // Reinitialize the cached range values
            _severityRange = new RangeValues(EventPluginState.BeginSeverityRange.ToString(), EventPluginState.EndSeverityRange.ToString());

            // Create our collection of events
            // Populate our filtered list off of it and set up a filter system
            // We will use this to be able to apply complex filter operations over all the data coming in
            Events = new ObservableCollection<SerEventDevice>();
            // Each add, remove or clear on Events re-raises ShowEmptyResults.
            Events.CollectionChanged += Events_CollectionChanged;
            // GetDefaultView returns the shared view for this collection, so the filter set on it
            // applies to every control bound directly to Events.
            _eventView = CollectionViewSource.GetDefaultView(Events);
            _eventView.Filter = EventFilter;
            // Refresh makes the new filter take effect; the collection is still empty at this
            // point.
            _eventView.Refresh();

            // Users
            Users = new ObservableCollection<ESerUser>();
            // The names "All Users", "All Categories" and "All Events" used for these pickers are
            // also the names that the User, SitCategory and Situation setters and IsFilterSet
            // treat as no filter.
            UsersSelectAUserText = "Select a user";
            UsersNothingSelectedText = "All Users";

            // SitCat
            SitCats = new ObservableCollection<SerSitCat>();
            SitCatsSelectACategoryText = "Select a category";
            SitCatsNothingSelectedText = "All Categories";

            // Situation
            Situations = new ObservableCollection<SerSituation>();
            SituationsSelectASituationText = "Select an event type";
            SituationsNothingSelectedText = "All Events";

            // SortType
            SortTypes = new ObservableCollection<SerSortType>();

            // SortDirection
            SortDirections = new ObservableCollection<SerSortDirection>();


            // EventDetails
            EventDetails = new ObservableCollection<SerEventDetail> { };


            // Initialize additional fields
            UseSituation = false; // by default this is hidden
            // The field already starts false, so this assignment raises no notification.
            ShowLoading = false;
        }

        #endregion

        #region Systems

        public PluginHostInterfaces.SystemInfo SelectedSystem
        {
            get { return _selectedSystem; }
            set
            {
                Set(ref _selectedSystem, value);
            }
        }
        /// <summary>
        /// Exposes the filtered default view; MatchCameraText calls its Refresh.
        /// </summary>
        public ICollectionView EventsView => _eventView;

        /// <summary>
        /// Reconciles AllSystems with the host's list by Id: new systems are appended, vanished
        /// ones removed, and existing entries kept as the same objects. The connected-systems call
        /// runs on the thread pool so it does not block the dispatcher, and the collection edits
        /// happen back on the UI thread after the await.
        /// </summary>
        private async System.Threading.Tasks.Task UpdateSystems()
        {
            await Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
            {
                // TryEnter skips this pass instead of waiting when another thread holds the lock
                // on this object. Exit below runs after an await, which resumes on the dispatcher
                // thread that entered, so both calls happen on the same thread as Monitor
                // requires.
                if (Monitor.TryEnter(this))
                {
                    // Count before this update; it is used below to tell whether any systems were
                    // present before this pass.
                    var count = this.AllSystems.Count;

                    // Get our list of connected systems
                    var allSystems = await System.Threading.Tasks.Task.Run(() => HostManager.GetConnectedSystems());

                    // Add any systems that we aren't already aware of
                    foreach (var system in allSystems)
                    {
                        // Matching is by Id only, so a system whose other details changed but
                        // whose Id stayed is kept as the old object.
                        if (!AllSystems.Any((sys) => sys.Id == system.Id))
                            AllSystems.Add(system);
                    }

                    // Remove any extraneous systems that we are tracking
                    foreach (var sysToRemove in AllSystems.Where((allSysWhere) => !allSystems.Any((allSysAny) => allSysWhere.Id == allSysAny.Id)).ToList())
                        AllSystems.Remove(sysToRemove);

                    // Handle removing all systems
                    var id = SelectedSystem?.Id;
                    // A new selection is needed when nothing is selected or the selected Id has
                    // vanished. Example: B is selected and the host now returns A and C; B is
                    // removed above and A becomes selected. If the host returns none while two
                    // were tracked, the events list is cleared; if none were tracked before
                    // either, nothing happens.
                    if (string.IsNullOrWhiteSpace(id) ||
                        !AllSystems.Any((sys) => sys.Id == id))
                    {
                        if (AllSystems.Count > 0)
                        {
                            // Always try and select the 0th item since we are already on the UI thread here
                            // and this will allow the binding to pick the first time in all cases
                            SelectedSystem = AllSystems.FirstOrDefault();
                        }
                        else if (count > 0)
                        {
                            // There were none, so make sure our visual state is cleared
                            // and we disable the UI
                            // There's no point in trying to clear everything if there 
                            // was nothing present to begin with
                            ClearEventsList();
                        }
                    }

                    Monitor.Exit(this);
                }
            }));
        }

        #endregion

        #region Event Filter View
        /// <summary>
        /// Local filter on the event view, separate from the reload path. With no match text every
        /// item passes; otherwise an item passes when its device name contains the text, ignoring
        /// case. Example: the text "lobby" keeps "Lobby Cam 2" and drops "Garage". Every item must
        /// be a SerEventDevice with a non-null Dev_Name.
        /// </summary>
        private bool EventFilter(object item)
        {
            if (EventPluginState == null || string.IsNullOrWhiteSpace(EventPluginState.MatchCameraText))
                return true;

            return ((item as SerEventDevice).Dev_Name.ToLower().Contains(EventPluginState.MatchCameraText.ToLower()));
        }

        /// <summary>
        /// Only the empty-results indicator depends on the collection's count, so it is the one
        /// property re-raised here.
        /// </summary>
        private void Events_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(ShowEmptyResults));
        }

        #endregion

        #region Domain

        /// <summary>
        /// Common handler for the severity range changed
        /// </summary>
        /// <param name="begin">SerSeverity begin range parameter as string for the value</param>
        /// <param name="end">SerSeverity end range parameter as string for the value</param>
        public void SeverityRangeChanged(string begin, string end)
        {
            // A begin or end that int.Parse rejects lands in the catch and is only logged, and the
            // state keeps its old range. The new range is neither clamped nor ordered here, and
            // SeverityRange is not updated.
            try
            {
                // Extract our begin and end values
                var beginValue = int.Parse(begin);
                var endValue = int.Parse(end);

                // Only allow the new values to be set if they are different from the current values
                if (beginValue != EventPluginState.BeginSeverityRange ||
                    endValue != EventPluginState.EndSeverityRange)
                {
                    // Both ends are written before ApplyCurrentFilter so the reload sees the whole
                    // new range; if only one end changed, the other is rewritten with its
                    // unchanged value.
                    EventPluginState.BeginSeverityRange = beginValue;
                    EventPluginState.EndSeverityRange = endValue;
                    ApplyCurrentFilter();
                }
            }
            catch (Exception)
            {
                _logger.TraceError("Invalid severity range. Unable to convert parameters.");
            }
        }

        /// <summary>
        /// Common handler for the category selection changed
        /// </summary>
        /// <param name="selectedSitCat">The selected sitcat handed to us by the view</param>
        public void SitCatSelectionChanged(SerSitCat selectedSitCat)
        {
            // Situations is refilled from the chosen category's own list, in order.
            // _clearingSituation is true only around the Clear, so if the Situation setter runs
            // during it, the state is updated without a reload.
            try
            {
                // Clear the situation list so we can load the proper items
                _clearingSituation = true;
                Situations.Clear();
                _clearingSituation = false;

                if (selectedSitCat != null)
                {
                    // The event type picker is enabled only for categories that have situations; a
                    // null category turns it off.
                    if (selectedSitCat.Situations.Count > 0)
                        UseSituation = true;
                    else
                        UseSituation = false;

                    foreach (var situation in selectedSitCat.Situations)
                    {
                        Situations.Add(situation);
                    }

                    // A restore that was put off because the lists were empty is retried once a
                    // category and its situations are loaded; ApplyPluginState queues that work on
                    // the dispatcher instead of running it inside this call.
                    if (_needToApplyStateLater == true)
                       this.ApplyPluginState(_serializedDataToApplyLater);
                }
                else
                {
                    UseSituation = false;
                }
            }
            catch (Exception)
            {
                _logger.TraceError("Invalid category selection. Unable to resolve situation type.");
            }
        }

        /// <summary>
        /// Common handler for the sort type changed
        /// </summary>
        /// <param name="selectedSortType">The selected sort type handed to us by the view</param>
        public void SortTypeSelectionChanged(SerSortType selectedSortType)
        {
            try
            {
                // A null selection is ignored, so clearing the picker keeps the last sort type.
                // Unlike the SortType property, this path raises no change notification and does
                // not check InsideLoadSortLists.
                if (selectedSortType != null)
                {
                    EventPluginState.SortType = selectedSortType;
                    ApplyCurrentFilter();
                }
            }
            catch (Exception)
            {
                _logger.TraceError("Invalid sort type selection. Unable to resolve.");
            }
        }

        /// <summary>
        /// Common handler for the sort directio changed
        /// </summary>
        /// <param name="selectedSortDirection">The selected sort direction handed to us by the view</param>
        public void SortDirectionSelectionChanged(SerSortDirection selectedSortDirection)
        {
            try
            {
                // Same rule as SortTypeSelectionChanged, applied to the sort direction.
                if (selectedSortDirection != null)
                {
                    EventPluginState.SortDirection = selectedSortDirection;
                    ApplyCurrentFilter();
                }
            }
            catch (Exception)
            {
                _logger.TraceError("Invalid sort type selection. Unable to resolve.");
            }
        }

        #endregion

        #region Mega Properties

        /// <summary>
        /// Lists behind the pickers. Filter_ClearAllFilters treats the first item of each as its
        /// default, and Filter_SetAllFilters matches entries by Name.
        /// </summary>
        public ObservableCollection<SerSitCat> SitCats { get; set; }
        public string SitCatsSelectACategoryText { get; set; }
        public string SitCatsNothingSelectedText { get; set; }
        public ObservableCollection<SerSituation> Situations { get; set; }
        public string SituationsSelectASituationText { get; set; }
        public string SituationsNothingSelectedText { get; set; }
        public ObservableCollection<ESerUser> Users { get; set; }
        public string UsersSelectAUserText { get; set; }
        public string UsersNothingSelectedText { get; set; }
        /// <summary>
        /// Holds every loaded event; only EventsView applies the camera-name filter.
        /// </summary>
        public ObservableCollection<Utilities.SerEventDevice> Events { get; set; }
        /// <summary>
        /// Label and value rows for the details panel, rebuilt by UpdateDetailList.
        /// </summary>
        public ObservableCollection<SerEventDetail> EventDetails { get; set; }
        public ObservableCollection<SerSortType> SortTypes { get; set; }
        public ObservableCollection<SerSortDirection> SortDirections { get; set; }

        #endregion
        #region Internal Methods
        #region Converters
        /// <summary>
        /// Parses a severity value and forces it into the range 1 to 10, falling back to 1 on text
        /// that does not parse. Examples: "7" gives 7, "15" gives 10, "0" gives 1, and "x" gives 1.
        /// </summary>
        private int StringToInt(string text)
        {
            int value = 1;
            try
            {
                value = Int32.Parse(text);
            }
            catch (Exception)
            {
                value = 1;
            }
            if (value < 1)
            {
                value = 1;
            }
            if (value > 10)
            {
                value = 10;
            }
            return value;
        }

        #endregion
        #endregion

        #region  Properties

        public RangeValues SeverityRange
        {
            get { return _severityRange; }
            set
            {
                if (_severityRange != value)
                {
                    _severityRange = value;
                    base.NotifyPropertyChanged("SeverityRange");
                }
            }
        }
        /// <summary>
        /// Acknowledged, Logged, NeedsAttention, InProgress and UserEventsOnly share one pattern:
        /// on a real change they write EventPluginState, notify, then call ApplyCurrentFilter,
        /// which does nothing while Filter_SetAllFilters runs. Assigning the same value does
        /// nothing.
        /// </summary>
        public bool Acknowledged
        {
            get { return EventPluginState.Acknowledged; }
            set
            {
                if (EventPluginState.Acknowledged != value)
                {
                    EventPluginState.Acknowledged = value;
                    this.NotifyPropertyChanged("Acknowledged");
                    ApplyCurrentFilter();
                }
            }
        }
        /// <summary>
        /// Unlike the other flags, this one goes to UpdateCommunicationFilter rather than
        /// ApplyCurrentFilter, so a change passes the new value to the host manager's
        /// UpdateCurrentFilter and does not reload.
        /// </summary>
        public bool IgnoreIncomingEvents
        {
            get { return EventPluginState.IgnoreIncomingEvents; }
            set
            {
                if (EventPluginState.IgnoreIncomingEvents != value)
                {
                    EventPluginState.IgnoreIncomingEvents = value;
                    NotifyPropertyChanged("IgnoreIncomingEvents");
                    UpdateCommunicationFilter(value);
                }
            }
        }
        public bool Logged
        {
            get { return EventPluginState.Logged; }
            set
            {
                if (EventPluginState.Logged != value)
                {
                    EventPluginState.Logged = value;
                    NotifyPropertyChanged("Logged");
                    ApplyCurrentFilter();
                }
            }
        }
        public bool NeedsAttention
        {
            get { return EventPluginState.NeedsAttention; }
            set
            {
                if (EventPluginState.NeedsAttention != value)
                {
                    EventPluginState.NeedsAttention = value;
                    NotifyPropertyChanged("NeedsAttention");
                    ApplyCurrentFilter();
                }
            }
        }
        public bool InProgress
        {
            get { return EventPluginState.InProgress; }
            set
            {
                if (EventPluginState.InProgress != value)
                {
                    EventPluginState.InProgress = value;
                    NotifyPropertyChanged("InProgress");
                    ApplyCurrentFilter();
                }
            }
        }
        public bool UserEventsOnly
        {
            get { return EventPluginState.UserEventsOnly; }
            set
            {
                if (EventPluginState.UserEventsOnly != value)
                {
                    EventPluginState.UserEventsOnly = value;
                    NotifyPropertyChanged("UserEventsOnly");
                    ApplyCurrentFilter();
                }
            }
        }
        public bool UseMatchCamera
        {
            get { return _useMatchCamera; }
            set
            {
                if (_useMatchCamera != value)
                {
                    _useMatchCamera = value;
                    NotifyPropertyChanged("UseMatchCamera");
                    RaisePropertyChanged(nameof(UseMatchCamera));
                }
            }
        }
        /// <summary>
        /// Raises ShowEmptyResults as well, because that value depends on this flag.
        /// </summary>
        public bool ShowLoading
        {
            get { return _showLoading; }
            set
            {
                if (_showLoading != value)
                {
                    _showLoading = value;
                    NotifyPropertyChanged("ShowLoading");
                    RaisePropertyChanged(nameof(ShowEmptyResults));
                }
            }
        }
        /// <summary>
        /// True only when no load is running, Events exists and Events is empty. Examples: loading
        /// with zero events gives false, idle with zero events gives true, and idle with one event
        /// gives false. It counts the unfiltered collection, so a camera filter that hides every
        /// event does not make it true.
        /// </summary>
        public bool ShowEmptyResults
        {
            get
            {
                if (_showLoading)
                    return false;
                else
                {
                    if (this.Events == null)
                        return false;

                    if (this.Events.Count == 0)
                        return true;
                    else
                        return false;
                }
            }
        }
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (_userName != value)
                {
                    _userName = value;
                    NotifyPropertyChanged("UserName");
                }
            }
        }
        /// <summary>
        /// Decides whether to reload by comparing names, not objects, with a null user read as "All
        /// Users". From no user, the value is stored and notified, and a reload follows unless the
        /// new user is null or named "All Users". From an existing user, a different name stores,
        /// notifies and reloads, while the same name only swaps the stored object silently.
        /// Example: going from "All Users" to null stores null with no reload.
        /// </summary>
        public ESerUser User
        {
            get { return EventPluginState.User; }
            set
            {
                if (value != null)
                    UserName = value.Name;

                if (EventPluginState.User == null)
                {
                    EventPluginState.User = value;
                    NotifyPropertyChanged("User");
                    if (EventPluginState.User != null && EventPluginState.User.Name.CompareTo("All Users") != 0)
                    {
                        ApplyCurrentFilter();
                    }
                }
                else
                {
                    if (EventPluginState.User.Name.CompareTo((value == null) ? "All Users" : value.Name) != 0)
                    {
                        EventPluginState.User = value;
                        NotifyPropertyChanged("User");
                        ApplyCurrentFilter();
                    }
                    else
                    {
                        EventPluginState.User = value;
                    }
                }
            }
        }
        /// <summary>
        /// Compared by reference. The first pick of "All Categories" when no category was set skips
        /// the reload; any other change reloads. SitCatSelectionChanged runs before the
        /// notification, so Situations is already refilled for the new category when bindings
        /// react.
        /// </summary>
        public SerSitCat SitCategory
        {
            get { return EventPluginState.SitCat; }
            set
            {
                if (EventPluginState.SitCat != value)
                {
                    bool doFilter = true;
                    if (this.EventPluginState.SitCat == null && (string.Compare(value.Name, "All Categories") == 0))
                        doFilter = false;

                    EventPluginState.SitCat = value;
                    this.SitCatSelectionChanged(value);
                    NotifyPropertyChanged("SitCategory");
                    if (doFilter)
                        ApplyCurrentFilter();
                }
            }
        }
        public bool UseSituation
        {
            get { return _useSituation; }
            set
            {
                if (_useSituation != value)
                {
                    _useSituation = value;
                    NotifyPropertyChanged("UseSituation");
                }
            }
        }
        /// <summary>
        /// Follows the same name-based rule as User, with "All Events" standing for none, plus one
        /// extra case: a change of name while _clearingSituation is true is stored and notified
        /// without a reload.
        /// </summary>
        public SerSituation Situation
        {
            get { return EventPluginState.Situation; }
            set
            {
                if (EventPluginState.Situation == null)
                {
                    EventPluginState.Situation = value;
                    NotifyPropertyChanged("Situation");
                    if (EventPluginState.Situation != null && EventPluginState.Situation.Name.CompareTo("All Events") != 0)
                    {
                        ApplyCurrentFilter();
                    }
                }
                else
                {
                    if (EventPluginState.Situation.Name.CompareTo((value == null) ? "All Events" : value.Name) != 0)
                    {
                        EventPluginState.Situation = value;
                        NotifyPropertyChanged("Situation");
                        if (_clearingSituation == false)
                            ApplyCurrentFilter();
                    }
                    else
                    {
                        EventPluginState.Situation = value;
                    }
                }
            }
        }
        /// <summary>
        /// Only refreshes the local view, so this filters the loaded events without a reload; the
        /// refresh comes after the state is written because EventFilter reads it from there.
        /// String.Compare treats two nulls as equal and a null as different from any text.
        /// UseFilter is not recomputed until some other change calls ApplyCurrentFilter.
        /// </summary>
        public string MatchCameraText
        {
            get { return EventPluginState.MatchCameraText; }
            set
            {
                if (String.Compare(EventPluginState.MatchCameraText, value) != 0)
                {
                    EventPluginState.MatchCameraText = value;
                    EventsView.Refresh();
                    NotifyPropertyChanged("MatchCameraText");
                }
            }
        }
        /// <summary>
        /// Compared by reference; while InsideLoadSortLists is true, the new value is stored and
        /// notified without a reload. SortDirection follows the same rule.
        /// </summary>
        public SerSortType SortType
        {
            get { return EventPluginState.SortType; }
            set
            {
                if (EventPluginState.SortType != value)
                {
                    EventPluginState.SortType = value;
                    NotifyPropertyChanged("SortType");
                    if (InsideLoadSortLists == false)
                        ApplyCurrentFilter();
                }
            }
        }
        public SerSortDirection SortDirection
        {
            get { return EventPluginState.SortDirection; }
            set
            {
                if (EventPluginState.SortDirection != value)
                {
                    EventPluginState.SortDirection = value;
                    NotifyPropertyChanged("SortDirection");
                    if (InsideLoadSortLists == false)
                        ApplyCurrentFilter();
                }
            }
        }
        /// <summary>
        /// Auto-property with no notification; every filter property above reads and writes through
        /// it, so it must be non-null once the constructor has finished.
        /// </summary>
        public PluginState EventPluginState { get; set; }
        /// <summary>
        /// Acts only when Set reports a new value. A valid range is copied into the state as UTC
        /// and triggers a reload. An invalid or null range is logged and leaves the state's dates
        /// as they were, although the field itself already holds the new range.
        /// </summary>
        public Common.Extensions.DateTimeRangeNullable DateTimeRangeFilter
        {
            get { return _dateTimeRangeFilter; }
            set
            {
                if (Set(ref _dateTimeRangeFilter, value))
                {
                    if (_dateTimeRangeFilter?.IsValid == true)
                    {
                        // With ?. a null end stays null, so an open end of the range stays open.
                        EventPluginState.StartDateTimeFilter = _dateTimeRangeFilter.Start?.ToUniversalTime();
                        EventPluginState.EndDateTimeFilter = _dateTimeRangeFilter.End?.ToUniversalTime();

                        // Apply the current filters 
                        ApplyCurrentFilter();
                    }
                    else
                        _logger.TraceError("DateTimeRangeFilter not applied because it is not valid.");
                }
            }
        }
        public bool StartDateTimeCalendarIsOpen
        {
            get { return _startDateTimeCalendarIsOpen; }
            set
            {
                if (_startDateTimeCalendarIsOpen != value)
                {
                    _startDateTimeCalendarIsOpen = value;
                    NotifyPropertyChanged("StartDateTimeCalendarIsOpen");
                }
            }
        }
        public bool EndDateTimeCalendarIsOpen
        {
            get { return _endDateTimeCalendarIsOpen; }
            set
            {
                if (_endDateTimeCalendarIsOpen != value)
                {
                    _endDateTimeCalendarIsOpen = value;
                    NotifyPropertyChanged("EndDateTimeCalendarIsOpen");
                }
            }
        }
        public bool ShowDetails
        {
            get { return _showDetails; }
            set
            {
                if (_showDetails != value)
                {
                    _showDetails = value;
                    NotifyPropertyChanged("ShowDetails");
                }
            }
        }

        public bool ShowSnoozeOptions
        {
            get { return _showSnoozeOptions; }
            set
            {
                if (_showSnoozeOptions != value)
                {
                    _showSnoozeOptions = value;
                    NotifyPropertyChanged("ShowSnoozeOptions");
                }
            }
        }

        /// <summary>
        /// Assigning a different event rebuilds EventDetails before the change is announced, so the
        /// details panel reads a complete list.
        /// </summary>
        public SerEventDevice DetailsItem
        {
            get { return _detailsItem; }
            set
            {
                if (_detailsItem != value)
                {
                    _detailsItem = value;
                    UpdateDetailList();
                    NotifyPropertyChanged("DetailsItem");
                }
            }
        }

        /// <summary>
        /// Rows are added in a fixed order: IP address if present, device type always, user name if
        /// present, then each entry of Properties. Property keys become labels through
        /// GetCamelCaseName and PrepLabel; values go through GetCamelCaseName only, so underscores
        /// in a value also become spaces. A null item leaves the list empty.
        /// </summary>
        private void UpdateDetailList()
        {
            this.EventDetails.Clear();

            if (this._detailsItem == null)
                return;

            if (!string.IsNullOrEmpty(this._detailsItem.Dev_Ip))
            {
                var eventDetail = new SerEventDetail("IP Address:", this._detailsItem.Dev_Ip);
                this.EventDetails.Add(eventDetail);
            }

            var evDet = new SerEventDetail("Device Type:", this._detailsItem.Dev_DeviceType.ToString());
            this.EventDetails.Add(evDet);

            if (!string.IsNullOrEmpty(this._detailsItem.SourceUserNameForDisplay))
            {
                var eventDetail = new SerEventDetail("User Name:", this._detailsItem.SourceUserNameForDisplay);
                this.EventDetails.Add(eventDetail);
            }

            if (this._detailsItem.Properties != null)
            {
                foreach (var kvp in this._detailsItem.Properties)
                {
                    // Example: the key "data_source_id" becomes "Data Source Id " and then "Data
                    // Source ID:" through PrepLabel's special case; the key "zone" becomes
                    // "Zone:".
                    var key = PrepLabel(GetCamelCaseName(kvp.Key));
                    // A null property value is shown as empty.
                    var value = GetCamelCaseName(kvp.Value?.ToString() ?? string.Empty);
                    evDet = new SerEventDetail(key, value);
                    this.EventDetails.Add(evDet);
                }
            }
        }

        /// <summary>
        /// Trims the label, rewrites "DATA SOURCE ID" in any letter case as "Data Source ID", and
        /// appends a colon unless one is already last. Examples: " Zone " gives "Zone:", and
        /// "Port:" stays "Port:".
        /// </summary>
        public static string PrepLabel(string label)
        {
            var retval = label.Trim();

            if (string.Compare(retval.ToUpper(), "DATA SOURCE ID") == 0)
                retval = "Data Source ID";

            if (!retval.EndsWith(":"))
                retval = retval + ":";

            return retval;
        }

        /// <summary>
        /// Splits on underscores, drops empty pieces, upper-cases the first letter of each piece
        /// longer than one character, and adds a space after every piece, including the last.
        /// Examples: "front_door" gives "Front Door ", "a_b" gives "a b ", and both "__" and ""
        /// give "". Letters after the first keep their case.
        /// </summary>
        public static string GetCamelCaseName(string name)
        {
            var splitName = name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            var retval = "";

            foreach (var namePart in splitName)
            {
                if (namePart.Length > 1)
                    retval += namePart[0].ToString().ToUpper() + namePart.Substring(1) + " ";
                else
                    retval += namePart + " ";
            }

            return retval;
        }

        /// <summary>
        /// Formats the selected event's source as the device name followed by its IP in
        /// parentheses.
        /// </summary>
        private string GetEventSource()
        {
            return $"{this._detailsItem.Dev_Name} ({this._detailsItem.Dev_Ip})";
        }

        public bool ShowFilter
        {
            get { return _showFilter; }
            set
            {
                if (_showFilter != value)
                {
                    _showFilter = value;
                    NotifyPropertyChanged("ShowFilter");
                }
            }
        }
        /// <summary>
        /// Set only by ApplyCurrentFilter, from IsFilterSet.
        /// </summary>
        public bool UseFilter
        {
            get { return _useFilter; }
            set
            {
                if (_useFilter != value)
                {
                    _useFilter = value;
                    NotifyPropertyChanged("UseFilter");
                }
            }
        }
        /// <summary>
        /// Clears the current events list
        /// </summary>
        public void ClearEventsList()
        {
            // Details are hidden first, then Clear raises CollectionChanged, which updates
            // ShowEmptyResults.
            ShowDetails = false;
            Events.Clear();
            _eventView.Refresh();
        }

        #endregion

        #region Filter Methods

        /// <summary>
        /// Gets the clear all filters command.
        /// </summary>
        /// <value>
        /// The clear all filters command.
        /// </value>
        public GalaSoft.MvvmLight.Command.RelayCommand ClearAllFiltersCommand { get; private set; }

        /// <summary>
        /// Filter ClearAllFilters implementation
        /// </summary>
        private void Filter_ClearAllFilters()
        {
            // Each list's first entry is its default or placeholder entry. An empty list gives
            // null, which Filter_SetAllFilters reads as that default entry.
            var user = Users.Count > 0 ? Users[0] : null;
            var sitCat = SitCats.Count > 0 ? SitCats[0] : null;
            var situation = Situations.Count > 0 ? Situations[0] : null;
            var sortType = SortTypes.Count > 0 ? SortTypes[0] : null;
            // Sort direction takes the first entry only when the list has two or more. With
            // exactly one entry it stays null, and step 11 of Filter_SetAllFilters then still
            // matches SortDirections[0] by name.
            var sortDirection = SortDirections.Count > 1 ? SortDirections[0] : null;

            // Step 0: Reset all filter back to startup defaults
            Filter_SetAllFilters(
                null,   // start date/time filter
                null,   // end date/time filter
                false,
                false,
                false,
                false,
                1,      // Begin Severity Range
                10,     // End Severity Range
                false,  // user events only
                user,   // user index
                sitCat,  // SitCat index
                situation, // situation index
                sortType,  // sort type index
                sortDirection,  // sort direction index
                ""  // match camera text 
                );
            // The four status flags were passed as false above, so after a clear IsFilterSet sees
            // them as no filter, whereas the constructor starts them true. This assignment runs
            // after _insideSetAllFilters is reset, so it can reload through the Situation setter.
            // The item was read before step 8 could refill Situations, so it may come from the
            // earlier category's list.
            Situation = situation;
        }

        /// <summary>
        /// Filter SetAllFilters implementation
        /// </summary>
        private void Filter_SetAllFilters(DateTime? startDateTimeFilter,
                                          DateTime? endDateTimeFilter,
                                          bool acknowledged,
                                          bool logged,
                                          bool needsAttention,
                                          bool inProgress,
                                          int beginSeverityRange,
                                          int endSeverityRange,
                                          bool userEventsOnly,
                                          ESerUser user,
                                          SerSitCat sitCat,
                                          SerSituation situation,
                                          SerSortType sortType,
                                          SerSortDirection sortDirection,
                                          string matchCameraText)
        {
            // Set our flag to prevent us from triggering off things later on
            _insideSetAllFilters = true;

            // Step 1: Start and End DateTime
            DateTimeRangeFilter = new Common.Extensions.DateTimeRangeNullable(startDateTimeFilter, endDateTimeFilter);

            // Step 2: All events
            Acknowledged = acknowledged;
            // Like every property set in this method, these setters store and notify but do not
            // reload, because _insideSetAllFilters is true; the single ApplyCurrentFilter at the
            // end replaces one reload per property.
            Logged = logged;

            // Step 3: system state - collaboration
            NeedsAttention = needsAttention;
            InProgress = inProgress;

            // Step 4: Severity Range
            EventPluginState.BeginSeverityRange = beginSeverityRange;
            // Severity goes straight into the state, bypassing SeverityRangeChanged, and
            // SeverityRange is then rebuilt from it so the bound range shows the same numbers.
            EventPluginState.EndSeverityRange = endSeverityRange;

            // Reinitialize our range so that any consumers will get it to the correct values
            var severityRange =
                new RangeValues(
                    EventPluginState.BeginSeverityRange.ToString(),
                    EventPluginState.EndSeverityRange.ToString()
                );

            SeverityRange = severityRange;

            // Step 5: Current User Events Only
            UserEventsOnly = userEventsOnly;

            // Step 6: Match Camera Text
            this.MatchCameraText = matchCameraText;

            // Ok, now we have to do this differently because there is an explicit dependency between all of these controls

            // Step 7: Users
            foreach (var userItem in Users)
            {
                // Items are matched by Name rather than by reference, because a restored state
                // holds deserialized copies rather than the list's own objects; a null user looks
                // for "All Users". With no match, User keeps its old value.
                if (userItem.Name.CompareTo((user == null) ? "All Users" : user.Name) == 0)
                {
                    User = userItem;
                    break;
                }
            }

            // Step 8: SitCats
            foreach (var sitCatItem in SitCats)
            {
                // Categories must be set before situations, because the SitCategory setter refills
                // Situations for the chosen category and step 9 searches that refilled list.
                if (sitCatItem.Name.CompareTo((sitCat == null) ? "All Categories" : sitCat.Name) == 0)
                {
                    this.SitCategory = sitCatItem;
                    break;
                }
            }

            // Step 9: Situations
            // We do this second because it is a sub list for the sit cat
            // A category picked with no event type saves none: that is "All Events", as in Situation.
            foreach (var situationItem in Situations)
            {
                // If the name is missing from the current category's list, Situation keeps its
                // previous value.
                if (situationItem.Name.CompareTo((situation == null) ? "All Events" : situation.Name) == 0)
                {
                    Situation = situationItem;
                    break;
                }
            }

            // Step 10: SortType
            foreach (var sortTypeItem in SortTypes)
            {
                // A null sort type falls back to the first entry's name; with an empty list the
                // loop body never runs, so SortTypes[0] is never read.
                if (sortTypeItem.Name.CompareTo((sortType == null) ? SortTypes[0].Name : sortType.Name) == 0)
                {
                    SortType = sortTypeItem;
                    break;
                }
            }
            // Step 11: SortDirection
            foreach (var sortDirectionItem in SortDirections)
            {
                if (sortDirectionItem.Name.CompareTo((sortDirection == null) ? SortDirections[0].Name : sortDirection.Name) == 0)
                {
                    SortDirection = sortDirectionItem;
                    break;
                }
            }

            // Reset our flag to prevent us from triggering other things later on
            _insideSetAllFilters = false;

            // Now, let's actually apply the filter
            ApplyCurrentFilter();
        }

        /// <summary>
        /// Gets the update start date time command.
        /// </summary>
        /// <value>
        /// The update start date time command.
        /// </value>
        public GalaSoft.MvvmLight.Command.RelayCommand<EventViewer.Components.DateTimeEventArgs> UpdateStartDateTimeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Filter UpdateStartDateTime implementation
        /// </summary>
        private void Filter_UpdateStartDateTime(EventViewer.Components.DateTimeEventArgs e)
        {
            // Keeps the current end and replaces the start; with no range yet, the end is null.
            DateTimeRangeFilter = new Common.Extensions.DateTimeRangeNullable(e.DateTime, DateTimeRangeFilter?.End);
        }

        /// <summary>
        /// Gets the update end date time command.
        /// </summary>
        /// <value>
        /// The update end date time command.
        /// </value>
        public GalaSoft.MvvmLight.Command.RelayCommand<EventViewer.Components.DateTimeEventArgs> UpdateEndDateTimeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Filter UpdateEndDateTime implementation
        /// </summary>
        private void Filter_UpdateEndDateTime(EventViewer.Components.DateTimeEventArgs e)
        {
            // Mirror of Filter_UpdateStartDateTime: keeps the current start and replaces the end.
            DateTimeRangeFilter = new Common.Extensions.DateTimeRangeNullable(DateTimeRangeFilter?.Start, e.DateTime);
        }

        /// <summary>
        /// Gets the close calendars command.
        /// </summary>
        /// <value>
        /// The close calendars command.
        /// </value>
        public GalaSoft.MvvmLight.Command.RelayCommand CloseCalendarsCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Filter CloseCalendars implementation
        /// </summary>
        private void Filter_CloseCalendars()
        {
            // This will flip both both below set of flags so that if ANY of the two calendars are open
            // they will be closed again
            StartDateTimeCalendarIsOpen = false;
            EndDateTimeCalendarIsOpen = false;
        }

        #region Normalization

        /// <summary>
        /// Keeps the calendar day of the input as seen in local time and replaces its time of day
        /// with 00:00:00 for a start or 23:59:59 for an end, then returns the result as UTC.
        /// Example: a local 14:37:05 becomes 00:00:00 of that same day as a start, or 23:59:59 as
        /// an end. Null passes through, and ToLocalTime treats an input of unspecified kind as UTC.
        /// </summary>
        private DateTime? NormalizeFilterTime(DateTime? date, bool isStartDate)
        {
            if (!date.HasValue)
                return date;

            var localDate = date.Value.ToLocalTime();

            var normalizedLocalDate = isStartDate
                                                ? new DateTime(
                                                    localDate.Year, localDate.Month, localDate.Day,
                                                    _FILTER_NORMALIZED_START_DATE.Hour,
                                                    _FILTER_NORMALIZED_START_DATE.Minute,
                                                    _FILTER_NORMALIZED_START_DATE.Second,
                                                    DateTimeKind.Local
                                                )
                                                : new DateTime(
                                                    localDate.Year, localDate.Month, localDate.Day,
                                                    _FILTER_NORMALIZED_END_DATE.Hour,
                                                    _FILTER_NORMALIZED_END_DATE.Minute,
                                                    _FILTER_NORMALIZED_END_DATE.Second,
                                                    DateTimeKind.Local
                                                );

            return normalizedLocalDate.ToUniversalTime();
        }

        /// <summary>
        /// The reverse of NormalizeFilterTime: keeps the local time of day and moves it onto the
        /// fixed day held by the constants, then returns UTC, so times can be compared by time of
        /// day alone. Example: a local 14:37:05 on any day becomes 14:37:05 on that fixed day. Null
        /// passes through.
        /// </summary>
        private DateTime? NormalizeFilterDate(DateTime? time, bool isStartTime)
        {
            if (!time.HasValue)
                return time;

            var localTime = time.Value.ToLocalTime();

            var normalizedLocalTime = isStartTime
                                                ? new DateTime(
                                                    _FILTER_NORMALIZED_START_DATE.Year,
                                                    _FILTER_NORMALIZED_START_DATE.Month,
                                                    _FILTER_NORMALIZED_START_DATE.Day,
                                                    localTime.Hour, localTime.Minute, localTime.Second,
                                                    DateTimeKind.Local
                                                )
                                                : new DateTime(
                                                    _FILTER_NORMALIZED_END_DATE.Year,
                                                    _FILTER_NORMALIZED_END_DATE.Month,
                                                    _FILTER_NORMALIZED_END_DATE.Day,
                                                    localTime.Hour, localTime.Minute, localTime.Second,
                                                    DateTimeKind.Local
                                                );

            return normalizedLocalTime.ToUniversalTime();
        }

        #endregion

        #endregion

        #region Plugin State Management
        /// <summary>
        /// Returns the serialized version of the current state.
        /// </summary>
        public string GetPluginState()
        {
            _logger.TraceInformation("GetPluginState() called");

            string serializedData = string.Empty;

            try
            {
                // The serializer is built for the runtime type of the state. On any failure the
                // error is logged and the method returns an empty string instead of throwing.
                var ser = new XmlSerializer(this.EventPluginState.GetType());
                using (var sw = new StringWriter())
                {
                    ser.Serialize(sw, this.EventPluginState);
                    serializedData = sw.ToString();
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError("Unable to serialize plugin state:\n" + ex.Message);
            }

            return serializedData;
        }

        /// <summary>
        /// Throws on malformed XML or a different root element; ApplyPluginState's catch handles
        /// that.
        /// </summary>
        private PluginState DeserializePluginState(string serializedData)
        {
            var ser = new XmlSerializer(typeof(Utilities.PluginState));
            using (TextReader reader = new StringReader(serializedData))
            {
                return (PluginState)ser.Deserialize(reader);
            }
        }

        /// <summary>
        /// Queues the restore on the UI dispatcher and returns at once. The text is always kept,
        /// but when Users or SitCats is empty the restore is marked pending and stops there, and
        /// SitCatSelectionChanged retries it later. Clearing the pending flag before
        /// Filter_SetAllFilters stops the category step inside it from starting another restore.
        /// Bad XML is logged with its text and changes no filter.
        /// </summary>
        public void ApplyPluginState(string serializedData)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    _serializedDataToApplyLater = serializedData;
                    if (this.Users == null || this.Users.Count == 0 || this.SitCats == null || this.SitCats.Count == 0)
                    {
                        _needToApplyStateLater = true;
                        return;
                    }
                    else
                    {
                        _needToApplyStateLater = false;
                    }
                    var reclaimedPluginState = DeserializePluginState(serializedData);

                    Filter_SetAllFilters
                    (
                        reclaimedPluginState.StartDateTimeFilter, reclaimedPluginState.EndDateTimeFilter,
                        reclaimedPluginState.Acknowledged, reclaimedPluginState.Logged,
                        reclaimedPluginState.NeedsAttention, reclaimedPluginState.InProgress,
                        reclaimedPluginState.BeginSeverityRange, reclaimedPluginState.EndSeverityRange,
                        reclaimedPluginState.UserEventsOnly,
                        reclaimedPluginState.User, reclaimedPluginState.SitCat, reclaimedPluginState.Situation,
                        reclaimedPluginState.SortType, reclaimedPluginState.SortDirection, reclaimedPluginState.MatchCameraText
                    );
                    // Set after the bulk update, once _insideSetAllFilters is false again, so a
                    // changed value reaches the host through UpdateCommunicationFilter.
                    this.IgnoreIncomingEvents = reclaimedPluginState.IgnoreIncomingEvents;
                }
                catch (Exception)
                {
                    _logger.TraceError("Unable to deserialize plugin's state:" + serializedData);
                }
            }));
        }

        /// <summary>
        /// Skipped during Filter_SetAllFilters; otherwise passes the flag on to the host manager.
        /// </summary>
        public void UpdateCommunicationFilter(bool ignoreIncomingEvents)
        {
            if (_insideSetAllFilters == false)
                HostManager.UpdateCurrentFilter(ignoreIncomingEvents);
        }

        /// <summary>
        /// The common reload path for filter changes. Outside a bulk update it records getFromStart
        /// in GetFromStart, recomputes UseFilter, and asks the host manager to start loading, but
        /// only while at least one system is listed. MatchCameraText changes do not come through
        /// here.
        /// </summary>
        public void ApplyCurrentFilter(bool getFromStart = true)
        {
            if (_insideSetAllFilters == false)
            {
                this.GetFromStart = getFromStart;
                this.UseFilter = IsFilterSet(EventPluginState);
                if (this.AllSystems.Count > 0)
                {
                    HostManager.StartBackgroundLoading();
                }
            }
        }

        /// <summary>
        /// Reports whether any criterion differs from its no-filter value: a date bound; any of the
        /// four status flags being true; a severity range other than 1 to 10; a user, category or
        /// event type other than null, empty or its "All" name; user events only; or non-empty
        /// match text. Example: the state after Filter_ClearAllFilters gives false, while the
        /// constructor's defaults give true because their status flags are true.
        /// </summary>
        public bool IsFilterSet(PluginState pluginState)
        {
            bool hasFilter = false;
            if (pluginState.StartDateTimeFilter != null)
            {
                hasFilter = true;
            }
            if (pluginState.EndDateTimeFilter != null)
            {
                hasFilter = true;
            }

            if (pluginState.Acknowledged == true || pluginState.Logged == true || pluginState.NeedsAttention == true || pluginState.InProgress == true)
            {
                hasFilter = true;
            }

            if (pluginState.BeginSeverityRange != 1 || pluginState.EndSeverityRange != 10)
            {
                hasFilter = true;
            }
            if (pluginState.User != null && !string.IsNullOrEmpty(pluginState.User.Name) && string.Compare(pluginState.User.Name, "All Users") != 0)
            {
                hasFilter = true;
            }
            if (pluginState.SitCat != null && !string.IsNullOrEmpty(pluginState.SitCat.Name) && string.Compare(pluginState.SitCat.Name, "All Categories") != 0)
            {
                hasFilter = true;
            }
            if (pluginState.Situation != null && !string.IsNullOrEmpty(pluginState.Situation.Name) && string.Compare(pluginState.Situation.Name, "All Events") != 0)
            {
                hasFilter = true;
            }
            if (pluginState.UserEventsOnly == true)
            {
                hasFilter = true;
            }
            if (pluginState.MatchCameraText.Length > 0)
            {
                hasFilter = true;
            }

            return hasFilter;
        }

        /// <summary>
        /// Hands the close request to the host manager.
        /// </summary>
        public void ClosePlugin()
        {
            HostManager.RequestClose();
        }

        #endregion
    }
}
