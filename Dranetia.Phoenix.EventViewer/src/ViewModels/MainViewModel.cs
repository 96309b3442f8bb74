/*
 * Drives the event viewer's main screen and keeps one live filter record, EventPluginState, behind
 * every bindable filter property. Almost every filter change ends in ApplyCurrentFilter, which
 * resets paging and reloads through LoadSystem, while the camera-name match is applied locally by
 * refreshing the collection view. LoadSystem runs one at a time: it authenticates against the
 * selected system through ISerenity, then fills the sort lists, users, situation categories and
 * events in MainModel. Filter_SetAllFilters raises _insideSetAllFilters so its many assignments
 * cause one reload at the end instead of one per property. Filter state is saved and restored as
 * XML, and state that arrives before users and categories exist is held until LoadSystem can apply
 * it.
 */
using Dranetia.Phoenix.Common.Messaging.ViewModel;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.EventViewer.Controls;
using Dranetia.Phoenix.EventViewer.Models;
using Dranetia.Phoenix.EventViewer.Models.Types;
using Dranetia.Phoenix.EventViewer.Services.LocalStorage;
using Dranetia.Phoenix.EventViewer.Services.LocalStorage.Types;
using Dranetia.Phoenix.EventViewer.Services.Message;
using Dranetia.Phoenix.EventViewer.Services.PluginHost;
using Dranetia.Phoenix.EventViewer.Services.Serenity.Types;
using Dranetia.Phoenix.EventViewer.Services.SystemMgr;
using Dranetia.Phoenix.EventViewer.Utilities;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.EventViewer.Services.Serenity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Xml.Serialization;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.EventViewer.Components;
using Dranetia.Phoenix.EventViewer.Services.PluginHost.Types;
using PluginLogger;

namespace Dranetia.Phoenix.EventViewer.ViewModels
{
    class MainViewModel : CommonViewModelBase
    {
        /* ****************************************************************** */

        private          string             _userName = string.Empty;
        /// <summary>
        /// Holds the collections (users, situations, events, sort lists, event details) that
        /// LoadSystem fills and the filter handlers read from.
        /// </summary>
        public           MainModel          Model     { get; private set; }
        /// <summary>
        /// Assigned the system manager's own collection reference, so systems it adds show here
        /// too; ApplyCurrentFilter loads only when this holds at least one entry.
        /// </summary>
        public           ObservableCollection<ISystemInfo> AllSystems { get; private set; }


        private readonly IPluginHost        _pluginHost;
        private readonly PluginLog          _logger;
        private readonly ISystemMgr         _systemMgr;
        private readonly ISerenity          _serenity;
        /// <summary>
        /// The range as picked in the UI, in local time; only a range reporting IsValid is copied
        /// into EventPluginState, converted to UTC.
        /// </summary>
        private          DateTimeRangeNullable _dateTimeRangeFilter;
        
        private          ICollectionView    _eventView;
        private          RangeValues        _severityRange;
        public           RelayCommand<DateTimeEventArgs> UpdateStartDateTimeCommand { get; private set; }
        public           RelayCommand<DateTimeEventArgs> UpdateEndDateTimeCommand { get; private set; }
        public           RelayCommand       ClearAllFiltersCommand { get; private set; }
        public           RelayCommand       CloseCalendarsCommand { get; private set; }
        
        private          bool               _useMatchCamera;
        private          bool               _showLoading;
        private          bool               _startDateTimeCalendarIsOpen;
        private          bool               _endDateTimeCalendarIsOpen;
        private          bool               _showDetails;
        private          bool               _showSnoozeOptions;
        private          MainEvent          _detailsItem;
        private          bool               _showFilter;
        private          bool               _useFilter;
        
        /// <summary>
        /// True while Filter_SetAllFilters assigns many properties; ApplyCurrentFilter and
        /// UpdateCommunicationFilter return at once while it is set, so the batch reloads once at
        /// its end.
        /// </summary>
        private          bool               _insideSetAllFilters;
        /// <summary>
        /// State text kept by ApplyPluginState so LoadSystem can apply it once users and situation
        /// categories have been fetched.
        /// </summary>
        private          string             _serializedDataToApplyLater;
        /// <summary>
        /// Set by ApplyPluginState when it had to defer; LoadSystem checks it after refreshing
        /// events and applies the stored text.
        /// </summary>
        private          bool               _needToApplyStateLater;
        /// <summary>
        /// The single live filter record: the extended-filter properties read and write its fields,
        /// and RefreshEvents passes it whole to GetEvents.
        /// </summary>
        public PluginState EventPluginState { get; set; }
        /// <summary>
        /// While true, the SortType and SortDirection setters store and notify but skip
        /// ApplyCurrentFilter.
        /// </summary>
        public bool InsideLoadSortLists { get; set; }
        /// <summary>
        /// Initial and maximum count of one, so at most one LoadSystem body runs at a time.
        /// </summary>
        private SemaphoreSlim _systemSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Kept in a field so the observer and the three handlers registered on Model stay
        /// referenced for the view model's lifetime.
        /// </summary>
        private PropertyObserver<MainModel> _propertyObserver;

        /* ****************************************************************** */

        public MainViewModel(IPluginHost pluginHost, PluginLog logger, ISystemMgr systemMgr, ISerenity serenity)
        {
            _pluginHost = pluginHost;
            _logger = logger;
            _systemMgr = systemMgr;
            _serenity = serenity;
            Model = new MainModel();
            AllSystems = _systemMgr.AllSystems;
            _systemMgr.Start();
            // Makes the system reported by FirstAddLastRemove the selected one; SelectedSystem's
            // setter then clears all filters, which reloads from the new system.
            _systemMgr.FirstAddLastRemove += (_, systemInfo) =>
            {
                SelectedSystem = systemInfo;
            };
            var settings = new NetworkSettings();
            // Read once here; nothing below writes UseMatchCamera again.
            UseMatchCamera = settings.UseMatchCameraName;
            ClearAllFiltersCommand = new RelayCommand(Filter_ClearAllFilters);
            UpdateStartDateTimeCommand = new RelayCommand<DateTimeEventArgs>(Filter_UpdateStartDateTime);
            UpdateEndDateTimeCommand = new RelayCommand<DateTimeEventArgs>(Filter_UpdateEndDateTime);
            CloseCalendarsCommand = new RelayCommand(Filter_CloseCalendars);

            // Routes the model's selection changes for user, situation category and situation name
            // into EventPluginState through the handlers below.
            _propertyObserver = new PropertyObserver<MainModel>(Model);
            _propertyObserver.RegisterHandler(vm => vm.SelectedUser, OnUserChanged);
            _propertyObserver.RegisterHandler(vm => vm.SelectedSituationCategory, OnSituationCategoryChanged);
            _propertyObserver.RegisterHandler(vm => vm.SelectedSituationName, OnSituationNameChanged);

            // Arguments map in GetPluginState's order: no dates, Acknowledged, Logged,
            // NeedsAttention and InProgress all true, severity 1 to 10, no user-only flag, no
            // user, category, name or sort, IgnoreIncomingEvents true and empty match text. With
            // the four flags true, IsFilterSet reports a filter until Filter_ClearAllFilters sets
            // them false.
            EventPluginState = new PluginState(null, null, true, true, true, true, 1, 10, false, null, null, null, null, null, true, string.Empty);
            // Mirrors the state's severity bounds as the strings "1" and "10" for the range
            // control.
            SeverityRange = new RangeValues(EventPluginState.BeginSeverityRange.ToString(), EventPluginState.EndSeverityRange.ToString());

            // The default view over Model.Events runs EventFilter on each item whenever it is
            // refreshed, which is how MatchCameraText narrows the list without fetching again.
            EventsView = CollectionViewSource.GetDefaultView(Model.Events);
            EventsView.Filter = EventFilter;
            EventsView.Refresh();
            ShowFilter = true;
        }


        /* ****************************************************************** */
        /* PROPERTIES */
        /* ****************************************************************** */

        public ICollectionView EventsView
        {
            get { return _eventView; }
            set { Set(ref _eventView, value); }
        }

        public ISystemInfo SelectedSystem
        {
            // Storage lives in the system manager; this property only adds change notification and
            // the reset below.
            get { return _systemMgr.SelectedSystem; }
            set
            {
                if (_systemMgr.SelectedSystem != value)
                {
                    // A different system makes the current paging and filters meaningless, so
                    // paging restarts and every filter is cleared; the clear ends in
                    // ApplyCurrentFilter, which loads the new system.
                    _systemMgr.SelectedSystem = value;
                    NotifyPropertyChanged(nameof(SelectedSystem));
                    GetFromStart = true;
                    Filter_ClearAllFilters();
                }
            }
        }

        public bool GetFromStart
        {
            // Derived from the paging index: true only when the next fetch starts at index 0.
            // Assigning false changes nothing; assigning true moves the index back to 0.
            get { return _serenity.EventStartIndex == 0; }
            set { if (value) { _serenity.EventStartIndex = 0; } }
        }

        public bool ShowFilter
        {
            get { return _showFilter; }
            set { Set(ref _showFilter, value); }
        }

// filters
        public bool UseFilter
        {
            get { return _useFilter; }
            set { Set(ref _useFilter, value); }
        }

        public RangeValues SeverityRange
        {
            get { return _severityRange; }
            set { Set(ref _severityRange, value); }
        }

        public bool UseMatchCamera
        {
            get { return _useMatchCamera; }
            set { Set(ref _useMatchCamera, value); }
        }

// others

        public string UserName
        {
            get { return _userName; }
            set { Set(ref _userName, value); }
        }
        
        public bool StartDateTimeCalendarIsOpen
        {
            get { return _startDateTimeCalendarIsOpen; }
            set { Set(ref _startDateTimeCalendarIsOpen, value); }
        }

        public bool EndDateTimeCalendarIsOpen
        {
            get { return _endDateTimeCalendarIsOpen; }
            set { Set(ref _endDateTimeCalendarIsOpen, value); }
        }
        
        public bool ShowDetails
        {
            get { return _showDetails; }
            set { Set(ref _showDetails, value); }
        }

        public bool ShowSnoozeOptions
        {
            get { return _showSnoozeOptions; }
            set { Set(ref _showSnoozeOptions, value); }
        }

        public MainEvent DetailsItem
        {
            get { return _detailsItem; }
            // Rebuilds the detail rows after every assignment, including one that stores the same
            // item again.
            set { Set(ref _detailsItem, value); UpdateDetailList(); }    
        }

        public bool ShowLoading
        {
            get { return _showLoading; }
            set { Set(ref _showLoading, value); }
        }

// Extended filter

        public bool Acknowledged
        {
            get { return EventPluginState.Acknowledged; }
            set
            {
                // Each extended-filter setter follows one pattern: skip when unchanged, write the
                // state field, notify, then reload from the first page (a no-op inside
                // Filter_SetAllFilters).
                if (EventPluginState.Acknowledged != value)
                {
                    EventPluginState.Acknowledged = value;
                    NotifyPropertyChanged(nameof(Acknowledged));
                    ApplyCurrentFilter();
                }
            }
        }

        public bool IgnoreIncomingEvents
        {
            get { return EventPluginState.IgnoreIncomingEvents; }
            set
            {
                if (EventPluginState.IgnoreIncomingEvents != value)
                {
                    EventPluginState.IgnoreIncomingEvents = value;
                    NotifyPropertyChanged(nameof(IgnoreIncomingEvents));
                    // Unlike its sibling flags, this one does not call ApplyCurrentFilter, so
                    // changing it triggers no reload.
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
                    NotifyPropertyChanged(nameof(Logged));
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
                    NotifyPropertyChanged(nameof(NeedsAttention));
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
                    NotifyPropertyChanged(nameof(InProgress));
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
                    NotifyPropertyChanged(nameof(UserEventsOnly));
                    ApplyCurrentFilter();
                }
            }
        }

        public string MatchCameraText
        {
            get { return EventPluginState.MatchCameraText; }
            set
            {
                // Culture-sensitive, case-sensitive comparison; null and an empty string compare
                // as different, so switching between them counts as a change.
                if (string.Compare(EventPluginState.MatchCameraText, value) != 0)
                {
                    EventPluginState.MatchCameraText = value;
                    // The match is applied client-side by EventFilter, so a view refresh is enough
                    // and no events are fetched again.
                    EventsView.Refresh();
                    NotifyPropertyChanged(nameof(MatchCameraText));
                }
            }
        }

        public MainSortType SortType
        {
            get { return EventPluginState.SortType; }
            set
            {
                if (EventPluginState.SortType != value)
                {
                    EventPluginState.SortType = value;
                    NotifyPropertyChanged(nameof(SortType));
                    // LoadSortLists raises InsideLoadSortLists so that filling the sort lists
                    // cannot start a reload from inside LoadSystem.
                    if (!InsideLoadSortLists)
                    {
                        ApplyCurrentFilter();
                    }
                }
            }
        }

        public MainSortDirection SortDirection
        {
            get { return EventPluginState.SortDirection; }
            set
            {
                if (EventPluginState.SortDirection != value)
                {
                    EventPluginState.SortDirection = value;
                    NotifyPropertyChanged(nameof(SortDirection));
                    if (!InsideLoadSortLists)
                    {
                        ApplyCurrentFilter();
                    }
                }
            }
        }

        public DateTimeRangeNullable DateTimeRangeFilter
        {
            get => _dateTimeRangeFilter;
            set
            {
                // Acts only when Set reports a change. A null or invalid range is still stored in
                // the field but leaves EventPluginState's previous bounds in place and only logs
                // an error.
                if (Set(ref _dateTimeRangeFilter, value))
                {
                    if (DateTimeRangeFilter?.IsValid ?? false)
                    {
                        // ToUniversalTime treats Local and Unspecified values as local time, so a
                        // local 09:00 pick becomes the matching UTC instant the server query uses.
                        EventPluginState.StartDateTimeFilter = DateTimeRangeFilter.Start?.ToUniversalTime();
                        EventPluginState.EndDateTimeFilter = DateTimeRangeFilter.End?.ToUniversalTime();
                        ApplyCurrentFilter();
                        return;
                    }
                    _logger.TraceError("DateTimeRangeFilter not applied because it is not valid.");
                }
            }
        }

        /* ****************************************************************** */
        private static DateTime _FILTER_NORMALIZED_START_DATE = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local);
        /// <summary>
        /// Only the time of day of these constants (00:00:00 and 23:59:59) and their shared
        /// calendar day are used, by the two normalize methods.
        /// </summary>
        private static DateTime _FILTER_NORMALIZED_END_DATE = new DateTime(2000, 1, 1, 23, 59, 59, DateTimeKind.Local);

        #region Property handlers

        private void OnUserChanged(MainModel model)
        {
            // Skips a null selection, the user already in the state, and "All Users" when the
            // state already has no user, so re-selecting the current choice does not reload.
            if (model.SelectedUser?.SelectName != null &&
                model.SelectedUser != EventPluginState.User &&
                !(model.SelectedUser.SelectName == "All Users" && EventPluginState.User == null))
            {
                // "All Users" is stored as null, meaning no user filter; any other entry is stored
                // as the object itself.
                if (model.SelectedUser.SelectName == "All Users")
                {
                    EventPluginState.User = null;
                }
                else
                {
                    EventPluginState.User = model.SelectedUser;
                }
                // Inside Filter_SetAllFilters this returns at once, but the state field above has
                // already been updated.
                ApplyCurrentFilter();
            }
        }

        private void OnSituationCategoryChanged(MainModel model)
        {
            if (model == null) { return; }

            if (model.SelectedSituationCategory?.SelectName != null &&
                model.SelectedSituationCategory != EventPluginState.SituationCategory &&
                !(model.SelectedSituationCategory.SelectName == "All Categories" && EventPluginState.SituationCategory == null))
            {
                // "All Categories" is stored as null, meaning no category filter.
                if (model.SelectedSituationCategory.SelectName == "All Categories")
                {
                    EventPluginState.SituationCategory = null;
                }
                else
                {
                    EventPluginState.SituationCategory = model.SelectedSituationCategory;
                }
                // A new category invalidates the old situation name: the name is cleared in both
                // places and the name list is fetched again for the new category. Setting
                // SelectedSituationName to null re-enters OnSituationNameChanged, which ignores it
                // because its SelectName check fails.
                EventPluginState.SituationName = null;
                model.SelectedSituationName = null;
                model.GetSituationNames();
                ApplyCurrentFilter();
            }
        }

        private void OnSituationNameChanged(MainModel model)
        {
            if (model == null) { return; }

            // Same guard as the other handlers, with "All Events" meaning no situation-name
            // filter.
            if (model.SelectedSituationName?.SelectName != null &&
                model.SelectedSituationName != EventPluginState.SituationName &&
                !(model.SelectedSituationName.SelectName == "All Events" && EventPluginState.SituationName == null))
            {
                if (model.SelectedSituationName.SelectName == "All Events")
                {
                    EventPluginState.SituationName = null;
                }
                else
                {
                    EventPluginState.SituationName = model.SelectedSituationName;
                }
                ApplyCurrentFilter();
            }
        }

        #endregion Property handlers

        public void LaunchStreams(List<string> cameraList)
        {
            // Hands the camera list to the plugin host; nothing here checks or changes it.
            _pluginHost.InitiateStreams(cameraList);
        }

        /* ****************************************************************** */

        public override void Cleanup()
        {
            // Stops the system manager started in the constructor before the base class cleans up.
            _systemMgr.Stop();
            base.Cleanup();
        }

        private bool EventFilter(object item)
        {
            // With no state or blank match text every event passes.
            if (EventPluginState == null || string.IsNullOrWhiteSpace(EventPluginState.MatchCameraText))
            {
                return true;
            }
            else
            {
                // Case-insensitive substring test on the event's embedded name: text "Lobby" keeps
                // an event named "front lobby cam 2".
                var mainEvent = item as MainEvent;
                return mainEvent.SerEvent.EmbeddedName.ToLower().Contains(EventPluginState.MatchCameraText.ToLower());
            }
        }
        /* ****************************************************************** */
        public void SeverityRangeChanged(string arg1, string arg2)
        {
            try
            {
                // Both bounds must parse as integers; "3" and "7" become 3 and 7 and trigger a
                // reload, while "x" throws, is logged and leaves the state unchanged. No clamping
                // happens here.
                int beginRange = int.Parse(arg1);
                int endRange = int.Parse(arg2);
                if ((beginRange != EventPluginState.BeginSeverityRange) ||
                    (endRange != EventPluginState.EndSeverityRange))
                {
                    EventPluginState.BeginSeverityRange = beginRange;
                    EventPluginState.EndSeverityRange = endRange;
                    ApplyCurrentFilter();
                }
            }
            catch (Exception)
            {
                _logger.TraceError("Invalid severity range. Unable to convert parameters.");
            }
        }
        public void SortTypeSelectionChanged(MainSortType selectedSortType)
        {
            try
            {
                if (selectedSortType != null)
                {
                    // Writes the state field directly rather than through SortType, so neither
                    // that property's change notification nor its InsideLoadSortLists check
                    // applies; a null selection is ignored.
                    EventPluginState.SortType = selectedSortType;
                    ApplyCurrentFilter();
                }
            }
            catch (Exception)
            {
                _logger.TraceError("Invalid sort type selection. Unable to resolve.");
            }
        }
        public void SortDirectionSelectionChanged(MainSortDirection selectedSortDirection)
        {
            try
            {
                if (selectedSortDirection != null)
                {
                    // Same direct write as SortTypeSelectionChanged, reloading from the first
                    // page; a null selection is ignored.
                    EventPluginState.SortDirection = selectedSortDirection;
                    ApplyCurrentFilter();
                }
            }
            catch (Exception)
            {
                _logger.TraceError("Invalid sort type selection. Unable to resolve.");
            }
        }
        /* ****************************************************************** */

        private int StringToInt(string text)
        {
            // Parses and clamps to 1..10: "0" gives 1, "42" gives 10, and text that fails to parse
            // gives 1.
            int retVal = 1;
            try
            {
                retVal = int.Parse(text);
            }
            catch (Exception)
            {
                retVal = 1;
            }
            if (retVal < 1) { retVal = 1; }
            if (retVal > 10) { retVal = 10; }
            return retVal;
        }

        private void UpdateDetailList()
        {
            // Rebuilds the rows from scratch in a fixed order: IP, device type, user name, then
            // every property of the underlying event. Empty strings and a missing SerEvent skip
            // their rows.
            Model.EventDetails.Clear();
            MainEventDetail detail;

            if (!string.IsNullOrEmpty(DetailsItem.SerEvent?.EmbeddedIp))
            {
                detail = new MainEventDetail("IP Address:", DetailsItem.SerEvent.EmbeddedIp);
                Model.EventDetails.Add(detail);
            }
            if (!string.IsNullOrEmpty(DetailsItem.SerEvent?.EmbeddedDeviceType))
            {
                detail = new MainEventDetail("Device Type:", DetailsItem.SerEvent.EmbeddedDeviceType);
                Model.EventDetails.Add(detail);
            }
            if (!string.IsNullOrEmpty(DetailsItem.FriendlyUsername))
            {
                detail = new MainEventDetail("User Name:", DetailsItem.FriendlyUsername);
                Model.EventDetails.Add(detail);
            }
            if (DetailsItem.SerEvent?.Properties != null)
            {
                foreach (var trueEvent in DetailsItem.SerEvent.Properties)
                {
                    // A key such as "data_source_id" becomes "Data Source Id " from
                    // GetCamelCaseName, then PrepLabel trims it, matches it case-insensitively to
                    // "DATA SOURCE ID", replaces it with "Data Source ID" and appends ":".
                    var prettifiedKey = PrepLabel(GetCamelCaseName(trueEvent.Key));
                    // Values are split on underscores as well, so "high_priority" shows as "High
                    // Priority " with its trailing space; a null value becomes an empty string.
                    var prettifiedValue = GetCamelCaseName(trueEvent.Value?.ToString() ?? string.Empty);
                    detail = new MainEventDetail(prettifiedKey, prettifiedValue);
                    Model.EventDetails.Add(detail);
                }
            }
        }

        public static string PrepLabel(string label)
        {
            // Trims before comparing so the trailing space left by GetCamelCaseName does not block
            // the special case or end up before the colon.
            var retVal = label.Trim();
            if (string.Compare(retVal.ToUpper(), "DATA SOURCE ID") == 0)
            {
                retVal = "Data Source ID";
            }
            // Adds a colon only when one is missing, so "IP:" stays "IP:" while "Severity" becomes
            // "Severity:".
            if (!retVal.EndsWith(":")) { retVal = retVal + ":"; }
            return retVal;
        }

        public static string GetCamelCaseName(string name)
        {
            var delims = new[] { '_' };
            // Splits on underscores and drops empty pieces, so "__ab_c" yields "ab" and "c"; an
            // empty input yields an empty string.
            var words = name.Split(delims, StringSplitOptions.RemoveEmptyEntries);
            var retVal = "";

            foreach (var word in words)
            {
                // Words of two or more characters get an upper-case first letter, while
                // one-character words are kept as they are, and each word is followed by a space:
                // "__ab_c" becomes "Ab c ".
                if (word.Length > 1)
                    retVal += word[0].ToString().ToUpper() + word.Substring(1) + " ";
                else
                    retVal += word + " ";
            }

            return retVal;
        }

        private string GetEventSource()
        {
            // Formats the detail item's source as "name (ip)".
            return string.Format("{0} ({1})", DetailsItem.SerEvent.EmbeddedName, DetailsItem.SerEvent.EmbeddedIp);
        }

        #region Event Handlers

        /* ****************************************************************** */
        /* FILTER EVENT HANDLERS */

        private void Filter_ClearAllFilters()
        {
            // The first sort type is used when the list has any entries; otherwise null, which
            // IsFilterSet treats as unfiltered.
            MainSortType sortType = null;
            if (Model.SortTypes.Count > 0)
            {
                sortType = Model.SortTypes[0];
            }
            MainSortDirection sortDirection = null;
            // The first direction is chosen only when the list holds at least two entries; with
            // fewer, null is passed.
            if (Model.SortDirections.Count > 1)
            {
                sortDirection = Model.SortDirections[0];
            }

            // Resets everything to the values IsFilterSet treats as unfiltered: no dates, all
            // flags false, severity 1 to 10, empty match text, and the first entry of each user,
            // category and name list (RefreshUsers puts its default entry first).
            Filter_SetAllFilters(
                null, null, false, false, false, false,
                1, 10, false,
                Model.Users.FirstOrDefault(),
                Model.SituationCategories.FirstOrDefault(),
                Model.SituationNames.FirstOrDefault(),
                sortType,
                sortDirection,
                string.Empty
            );
        }

        private void Filter_SetAllFilters(DateTime? startDateTimeFilter, DateTime? endDateTimeFilter,
            bool acknowledged, bool logged, bool needsAttention, bool inProgress,
            int beginSeverityRange, int endSeverityRange, bool userEventsOnly,
            MainUser user,
            MainSituationCategory situationCategory, MainSituationName situationName,
            MainSortType sortType, MainSortDirection sortDirection, string matchCameraText)
        {
            // Raised first so each setter below only stores its value; ApplyCurrentFilter returns
            // early until the flag is lowered.
            _insideSetAllFilters = true;

            DateTimeRangeFilter = new DateTimeRangeNullable(startDateTimeFilter, endDateTimeFilter);
            Acknowledged = acknowledged;
            Logged = logged;
            NeedsAttention = needsAttention;
            InProgress = inProgress;

            // Severity is written to the state directly and SeverityRange is then rebuilt so the
            // range control shows the new bounds.
            EventPluginState.BeginSeverityRange = beginSeverityRange;
            EventPluginState.EndSeverityRange = endSeverityRange;
            var tempRange = new RangeValues(EventPluginState.BeginSeverityRange.ToString(), EventPluginState.EndSeverityRange.ToString());
            SeverityRange = tempRange;

            UserEventsOnly = userEventsOnly;

            // This setter still refreshes the view on its own, since the match is local and does
            // not depend on the batch flag.
            MatchCameraText = matchCameraText;

            Model.SelectedUser = user;
            // Category is set before name because the category handler clears the selected name;
            // assigning the name afterwards restores it.
            Model.SelectedSituationCategory = situationCategory;
            Model.SelectedSituationName = situationName;

            SortType = sortType;
            SortDirection = sortDirection;

            // Lowered before the call below, otherwise ApplyCurrentFilter would return without
            // reloading.
            _insideSetAllFilters = false;

            ApplyCurrentFilter();
        }

        private void Filter_UpdateStartDateTime(DateTimeEventArgs e)
        {
            // Replaces only the start bound and keeps the current end; a new object is built each
            // time so Set sees a change.
            DateTimeRangeFilter = new DateTimeRangeNullable(e.DateTime, DateTimeRangeFilter?.End);
        }

        private void Filter_UpdateEndDateTime(DateTimeEventArgs e)
        {
            // Replaces only the end bound and keeps the current start.
            DateTimeRangeFilter = new DateTimeRangeNullable(DateTimeRangeFilter?.Start, e.DateTime);
        }

        private void Filter_CloseCalendars()
        {
            StartDateTimeCalendarIsOpen = false;
            EndDateTimeCalendarIsOpen = false;
        }

        private DateTime? NormalizeFilterTime(DateTime? date, bool isStartDate)
        {
            // Null passes through unchanged.
            if (date == null) { return date; }
            var _localDate = date.Value.ToLocalTime();

            DateTime normalizedDate;

            if (isStartDate)
            {
                // Keeps the local calendar day and replaces the time of day, so a local 14:35
                // becomes 00:00:00 of that day for a start bound and 23:59:59 for an end bound,
                // returned as UTC.
                normalizedDate = new DateTime(
                    _localDate.Year,
                    _localDate.Month,
                    _localDate.Day,
                    _FILTER_NORMALIZED_START_DATE.Hour,
                    _FILTER_NORMALIZED_START_DATE.Minute,
                    _FILTER_NORMALIZED_START_DATE.Second,
                    DateTimeKind.Local
                );
            }
            else
            {
                normalizedDate = new DateTime(
                    _localDate.Year,
                    _localDate.Month,
                    _localDate.Day,
                    _FILTER_NORMALIZED_END_DATE.Hour,
                    _FILTER_NORMALIZED_END_DATE.Minute,
                    _FILTER_NORMALIZED_END_DATE.Second,
                    DateTimeKind.Local
                );
            }

            return normalizedDate.ToUniversalTime();
        }

        private DateTime? NormalizeFilterDate(DateTime? time, bool isStartTime)
        {
            // Null passes through unchanged.
            if (time == null) { return time; }
            var _localTime = time.Value.ToLocalTime();

            DateTime normalizedDate;

            if (isStartTime)
            {
                // The reverse of NormalizeFilterTime: keeps the local time of day and moves it
                // onto the constants' fixed calendar day, so only the time part can differ between
                // two results; returned as UTC.
                normalizedDate = new DateTime(
                    _FILTER_NORMALIZED_START_DATE.Year,
                    _FILTER_NORMALIZED_START_DATE.Month,
                    _FILTER_NORMALIZED_START_DATE.Day,
                    _localTime.Hour,
                    _localTime.Minute,
                    _localTime.Second,
                    DateTimeKind.Local
                );
            }
            else
            {
                normalizedDate = new DateTime(
                    _FILTER_NORMALIZED_END_DATE.Year,
                    _FILTER_NORMALIZED_END_DATE.Month,
                    _FILTER_NORMALIZED_END_DATE.Day,
                    _localTime.Hour,
                    _localTime.Minute,
                    _localTime.Second,
                    DateTimeKind.Local
                );
            }

            return normalizedDate.ToUniversalTime();
        }

        #endregion

        /* ****************************************************************** */
        /* APPLY STATE INFORMATION FROM PLUGINHOST*/
        /* ****************************************************************** */

        public string GetPluginState()
        {
            _logger.TraceInformation("GetPluginState() called");
            string retVal = string.Empty;

            // we only want to save state if the user has actually done viewer filtering
            if (!IsFilterSet(EventPluginState) && IgnoreIncomingEvents) { return retVal; }

            try
            {
                // Serializes the loader object returned by GetStateLoader using its runtime type;
                // any failure is logged and an empty string is returned.
                var pluginState = EventPluginState.GetStateLoader();
                XmlSerializer xsFirst = new XmlSerializer(pluginState.GetType());
                using (var sw = new StringWriter())
                {
                    xsFirst.Serialize(sw, pluginState);
                    retVal = sw.ToString();
                }
            }
            catch (Exception e)
            {
                _logger.TraceError("Unable to serialize plugin state:\n" + e.Message);
            }
            return retVal;
        }

        private PluginStateLoader DeserializePluginState(string serializedData)
        {
            // Throws on malformed XML; ApplyPluginState catches it and logs the raw text.
            var serializer = new XmlSerializer(typeof(PluginStateLoader));
            using (TextReader reader = new StringReader(serializedData))
            {
                return (PluginStateLoader)serializer.Deserialize(reader);
            }
        }

        public void ApplyPluginState(string serializedData)
        {
            try
            {
                // Stored before the readiness check so a deferred call can be replayed by
                // LoadSystem with the same text.
                _serializedDataToApplyLater = serializedData;

                // We cannot set state until the users and situations are fetched in the LoadSystem().
                if ((Model.Users?.Count ?? 0) == 0 || (Model.SituationCategories?.Count ?? 0) == 0)
                {
                    _needToApplyStateLater = true;
                    return;
                }
                _needToApplyStateLater = false;

                PluginStateLoader pluginState = DeserializePluginState(serializedData);

                if (!string.IsNullOrWhiteSpace(pluginState.SituationName))
                {
                    // Selecting the saved category first runs the category handler, which calls
                    // GetSituationNames before GetPluginState searches Model.SituationNames for
                    // the saved name.
                    Model.SelectedSituationCategory = Model.SituationCategories.FirstOrDefault(category => category.SelectName == pluginState.SituationCategory);
                }

                var state = GetPluginState(pluginState);
                Filter_SetAllFilters(
                    state.StartDateTimeFilter, state.EndDateTimeFilter, state.Acknowledged,
                    state.Logged, state.NeedsAttention, state.InProgress,
                    state.BeginSeverityRange, state.EndSeverityRange, state.UserEventsOnly,
                    state.User, state.SituationCategory, state.SituationName,
                    state.SortType, state.SortDirection, state.MatchCameraText
                );
                // Applied after the batch; its setter does not reload.
                IgnoreIncomingEvents = state.IgnoreIncomingEvents;
            }
            catch (Exception)
            {
                _logger.TraceError("Unable to deserialize plugin's state:" + serializedData);
            }
        }

        private PluginState GetPluginState(PluginStateLoader loader)
        {
            // Turns the saved names back into the model's live objects by matching SelectName or
            // Name. A saved name absent from the current lists yields null, which
            // Filter_SetAllFilters then passes to the model selection and sort properties.
            return new PluginState
            (
                loader.StartDateTimeFilter,
                loader.EndDateTimeFilter,
                loader.Acknowledged,
                loader.Logged,
                loader.NeedsAttention,
                loader.InProgress,
                loader.BeginSeverityRange,
                loader.EndSeverityRange,
                loader.UserEventsOnly,
                Model.Users.FirstOrDefault(user => user.SelectName == loader.User),
                Model.SituationCategories.FirstOrDefault(category => category.SelectName == loader.SituationCategory),
                Model.SituationNames.FirstOrDefault(name => name.SelectName == loader.SituationName),
                Model.SortTypes.FirstOrDefault(sortType => sortType.Name == loader.SortType?.Name),
                Model.SortDirections.FirstOrDefault(sortDirection => sortDirection.Name == loader.SortDirection?.Name),
                loader.IgnoreIncomingEvents,
                loader.MatchCameraText
            );
        }

        /* ****************************************************************** */
        /* COMMUNICATION OPTIONS FROM PLUGINHOST*/
        /* ****************************************************************** */

        public void UpdateCommunicationFilter(bool ignoreIncomingEvents)
        {
            if (_insideSetAllFilters) { return; }
        }

        /* ****************************************************************** */
        /* SERENITY RELATED */
        /* ****************************************************************** */

        public async void ApplyCurrentFilter(bool getFromStart = true)
        {
            // During a batch the final Filter_SetAllFilters call does the reload instead.
            if (_insideSetAllFilters) { return; }

            // The default true moves paging to index 0 so RefreshEvents clears the list; passing
            // false keeps the index, and the fetched events are appended to the current list.
            GetFromStart = getFromStart;
            // Async void, so callers continue before the load finishes and cannot await it.
            UseFilter = IsFilterSet(EventPluginState);

            // So that the view is not ugly if there's no system configured/discovered
            if (AllSystems.Count > 0)
            {
                await LoadSystem();
            }
        }

        public bool IsFilterSet(PluginState pluginState)
        {
            bool retval = false;

            // True when any field differs from the cleared defaults: a date bound, any of the
            // flags, severity other than 1 to 10, a user, category or name other than its "All"
            // entry, match text, or a sort other than Time Descending. For example, Time with
            // Ascending returns true, while a null sort type counts as unfiltered.
            retval = retval ||
                pluginState.StartDateTimeFilter.HasValue ||
                pluginState.EndDateTimeFilter.HasValue ||
                pluginState.Acknowledged ||
                pluginState.Logged ||
                pluginState.NeedsAttention ||
                pluginState.InProgress ||
                pluginState.BeginSeverityRange != 1 ||
                pluginState.EndSeverityRange != 10 ||
                (
                    !string.IsNullOrEmpty(pluginState.User?.SelectName)
                    && pluginState.User.SelectName != "All Users"
                ) ||
                (
                    !string.IsNullOrEmpty(pluginState.SituationCategory?.SelectName)
                    && pluginState.SituationCategory.SelectName != "All Categories"
                ) ||
                (
                    !string.IsNullOrEmpty(pluginState.SituationName?.SelectName)
                    && pluginState.SituationName.SelectName != "All Events"
                ) ||
                pluginState.UserEventsOnly ||
                pluginState.MatchCameraText.Length > 0 ||
                (pluginState.SortType != null && pluginState.SortType.Name != "Time") ||
                (
                    pluginState.SortType != null
                    && pluginState.SortType.Name == "Time"
                    && pluginState.SortDirection != null
                    && pluginState.SortDirection.Name != "Descending"
                );

            return retval;
        }

        /* ****************************************************************** */

        public async Task LoadSystem()
        {
            // Without a selected system there is nothing to authenticate against, so no load
            // happens.
            if (SelectedSystem == null) { return; }

            // Only one LoadSystem runs at a time. A caller that cannot get the semaphore within 30
            // seconds returns without loading anything. Every path past this point releases it in
            // the finally block, including the early return after a failed authentication and an
            // exception thrown by any awaited call below.
            if (!await _systemSemaphore.WaitAsync(TimeSpan.FromSeconds(30)))
            {
                return;
            }
            try
            {
                // The finally block below clears the loading indicator again on every exit path.
                ShowLoading = true;
                if (!await _serenity.Authenticate(SelectedSystem.BaseURI, SelectedSystem.AuthToken))
                {
                    return;
                }
                // Sort lists, users and categories are loaded before events because RefreshEvents
                // looks up each event's situation in Model.Situations.
                await _serenity.ListenForEvents();
                LoadSortLists();
                await RefreshUsers();
                await RefreshSituationCategories();
                await RefreshEvents();

                if (_needToApplyStateLater)
                {
                    // The replay calls Filter_SetAllFilters, whose ApplyCurrentFilter starts
                    // another LoadSystem; that one waits on the semaphore still held here and
                    // proceeds after the finally block releases it.
                    ApplyPluginState(_serializedDataToApplyLater);
                }
            }
            finally
            {
                ShowLoading = false;
                _systemSemaphore.Release();
            }
        }

        private async Task RefreshUsers()
        {
            var serUsers = await _serenity.GetUsers();

            // Rebuilds only when the server list differs. The model holds one extra default entry,
            // hence the +1. The inner TakeWhile counts model users before the first match and
            // equals the full count only when none matches; the outer TakeWhile stops at the first
            // unmatched server user. Server users A and B against a model of default, A and B
            // leave the list untouched; A and C rebuild it.
            if ((serUsers.Count + 1) != Model.Users.Count ||
                serUsers.TakeWhile(serUser =>
                          Model.Users.TakeWhile(modelUser =>
                              !serUser.Equals(modelUser.SerUser)).Count() != Model.Users.Count).Count() != serUsers.Count)
            {
                Model.Users.Clear();
                // The default entry always goes first, which Filter_ClearAllFilters relies on
                // through FirstOrDefault.
                Model.Users.Add(MainUser.DefaultUser());
                foreach (var serUser in serUsers)
                {
                    Model.Users.Add(new MainUser(serUser));
                }
            }
        }

        private async Task RefreshSituationCategories()
        {
            var serSituations = await _serenity.GetSituations(null);

            // Same membership test as RefreshUsers but with no default entry, so the counts must
            // match exactly; unchanged situations keep their existing objects.
            if (serSituations.Count != Model.Situations.Count ||
                serSituations.TakeWhile(serSituation =>
                          Model.Situations.TakeWhile(modelSituation =>
                              !serSituation.Equals(modelSituation.SerSituation)).Count() != Model.Situations.Count).Count() != serSituations.Count)
            {
                Model.Situations.Clear();
                foreach (var serSituation in serSituations)
                {
                    Model.Situations.Add(new MainSituation(serSituation));
                }
                // Category entries are derived again from the rebuilt situation list.
                Model.GetSituationCategories();
            }
        }

        private async Task RefreshEvents()
        {
            // When paging restarts the current list is dropped; otherwise the new page is
            // appended.
            if (GetFromStart)
            {
                ClearEventsList();
            }
            var eventList = await _serenity.GetEvents(EventPluginState);


            foreach (var evt in eventList)
            {
                // An event whose situation type is not in Model.Situations gets Notify and
                // AckNeeded as false.
                var situation = Model.Situations.FirstOrDefault(sit => sit.SerSituation.SituationType == evt.SituationType);
                var notify = situation?.SerSituation?.Notify ?? false;
                var ackNeeded = situation?.SerSituation?.AckNeeded ?? false;
                Model.Events.Add(new MainEvent(evt, notify, ackNeeded));
            }
        }

        private void ClearEventsList()
        {
            // Hides the detail panel, since the item it shows is about to leave the list.
            ShowDetails = false;
            Model.Events.Clear();
            EventsView.Refresh();
        }

        private void LoadSortLists()
        {
            // Fills each list only when it is empty, so repeated loads never duplicate entries.
            // The first entries, "Time" and "Descending", are the defaults that IsFilterSet treats
            // as unfiltered and that Filter_ClearAllFilters selects.
            InsideLoadSortLists = true;

            if (Model.SortTypes.Count == 0)
            {
                var sortType = new MainSortType("Time");
                Model.SortTypes.Add(sortType);
                sortType = new MainSortType("Severity");
                Model.SortTypes.Add(sortType);
            }

            if (Model.SortDirections.Count == 0)
            {
                var sortDirection = new MainSortDirection("Descending");
                Model.SortDirections.Add(sortDirection);
                sortDirection = new MainSortDirection("Ascending");
                Model.SortDirections.Add(sortDirection);
            }

            InsideLoadSortLists = false;
        }
        /* ****************************************************************** */

        /*
        ** CLOSE
        */
        public void ClosePlugin()
        {
            // Closing is requested from the plugin host.
            _pluginHost.RequestClose();
        }
    }
}
