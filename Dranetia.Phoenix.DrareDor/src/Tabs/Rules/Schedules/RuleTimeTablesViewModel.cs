using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Schedules
{
    /// <summary>
    /// ViewModel that encapsulates functionality associated to rule timetable selection.
    /// </summary>
    public class RuleTimeTablesViewModel : CommonViewModelBase
    {
        #region Fields

        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISerenityClientService _serenityClient;
        private readonly IRulesListManager _rulesManager;
        private readonly IAppEnvironment _appEnvironment;

        private DrareDorRuleModel _selectedRule;
        private PropertyObserver<IRulesListManager> _ruleListManagerPropertyObserver;
        private PropertyObserver<DrareDorRuleModel> _ruleModelPropertyObserver;
        private PropertyObserver<RulesViewModel> _rulesViewModelObserver;

        private readonly ObservableCollection<DrareDorTimeTableModel> _timeTableList = new ObservableCollection<DrareDorTimeTableModel>();
        private ICollectionView _timeTableView;
        private DrareDorTimeTableModel _selectedTimeTable;
        private DrareDorTimeTableModel _defaultTimeTable;
        private readonly RulesViewModel _rulesViewModel;
        private bool _loadTimeTablesToken;

        private bool _isLoadingInProgress;
        private bool _initialized;

        // Request number on the load time tables
        private ulong _loadTimeTablesRequest;
        private readonly object _loadTimeTablesRequestLock = new object();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the command to show select time tables window.
        /// </summary>
        public RelayCommand ShowSelectTimeTableWindowCommand { get; private set; }

        /// <summary>
        /// Gets the command that handles timetable listbox layout change
        /// </summary>
        public RelayCommand<SelectionChangedEventArgs> TimeTablesChangedCommand { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether timetables are loading.
        /// </summary>
        public bool IsLoadingInProgress
        {
            get
            {
                return _isLoadingInProgress;
            }
            set
            {
                Set(ref _isLoadingInProgress, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a current thread is loading timetables.
        /// </summary>
        public bool LoadTimeTablesToken
        {
            get
            {
                return _loadTimeTablesToken;
            }
            set
            {
                Set(ref _loadTimeTablesToken, value);
            }
        }

        /// <summary>
        /// Gets the collection of timetables associated with the ruleModel.
        /// </summary>
        public ICollectionView TimeTablesCollection
        {
            get
            {
                // The view is created once on first access, so sorting and current-item state
                // persist across reloads.
                if (_timeTableView == null)
                {
                    _timeTableView = new ListCollectionView(_timeTableList);
                }

                return _timeTableView;
            }
        }


        /// <summary>
        /// Gets the collection of all timetables associated with the ruleModel
        /// </summary>
        public ObservableCollection<DrareDorTimeTableModel> AllTimeTables
        {
            get
            {
                return _timeTableList;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are any underlying timetables waiting to be displayed.
        /// </summary>
        public bool HasTimeTables
        {
            get
            {
                // Raised from the CollectionChanged handler, since the count itself does not
                // notify the binding.
                return AllTimeTables?.Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets the selected rule.
        /// </summary>
        public DrareDorRuleModel SelectedRule
        {
            get
            {
                return _selectedRule;
            }
            set
            {
                Set(ref _selectedRule, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected timetable.
        /// </summary>
        public DrareDorTimeTableModel SelectedTimeTable
        {
            get
            {
                return _selectedTimeTable;
            }
            set
            {
                Set(ref _selectedTimeTable, value);
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rulesViewModel">Parent model.</param>
        /// <param name="windowMgr">Global window manager service.</param>
        /// <param name="serenityClient">Serenity client service.</param>
        /// <param name="rulesManager">Rule list manager.</param>
        /// <param name="appEnvironment">Application environment.</param>
        public RuleTimeTablesViewModel(RulesViewModel rulesViewModel, IGlobalWindowManager windowMgr, ISerenityClientService serenityClient, IRulesListManager rulesManager, IAppEnvironment appEnvironment)
        {
            _rulesViewModel = rulesViewModel;
            _windowMgr = windowMgr;
            _serenityClient = serenityClient;
            _rulesManager = rulesManager;
            _appEnvironment = appEnvironment;

            // Initialize select time table command
            ShowSelectTimeTableWindowCommand = new RelayCommand(ExecuteShowSelectTimeTableWindowCommand, CanExecuteShowSelectTimeTableWindowCommand);

            // Initialize time table layout changed command
            TimeTablesChangedCommand = new RelayCommand<SelectionChangedEventArgs>(ExecuteTimeTablesChangedCommand);

            // Create a default time table
            CreateDefaultTimeTable();

            // Handle collection changed event
            AllTimeTables.CollectionChanged += (s, e) =>
            {
                // Every add, remove, or clear refreshes HasTimeTables and the command's
                // CanExecute.
                TimeTablesChanged();
            };

            // Perform initialization
            Initialize();
        }
        #endregion Constructors

        #region Creators and Destructors

        private void CreateDefaultTimeTable()
        {
            // create the "default" time table that will be a part for all rule time tables
            if (_defaultTimeTable == null)
            {
                // The default timetable is built once and reused. AddToTimeTableList compares by
                // reference, so it is never listed twice.
                _defaultTimeTable = new DrareDorTimeTableModel();
                _defaultTimeTable.Name = PhoenixStrings.DefaultTimeTableName;
                _defaultTimeTable.Id = DrareDorTimeTableModel.DEFAULT_TIME_TABLE_ID;

                // create a timerange for each day of the week and add them to the default timetable model
                TimeSpan startTimeSpan = new TimeSpan(0, 0, 0);
                TimeSpan endTimeSpan = new TimeSpan(23, 59, 59);
                // Seven ranges, each 00:00:00 to 23:59:59, one per day from Sunday to Saturday.
                foreach (DayOfWeek dayOfWeek in Enum.GetValues(typeof(DayOfWeek)))
                {
                    _defaultTimeTable.WeeklyTimeRanges.Add(new Models.TimeRange(dayOfWeek, startTimeSpan, endTimeSpan));
                }
            }
        }

        #endregion Creators and Destructors


        #region Implementation

        /// <summary>
        /// Clears the time table list view and model count.
        /// </summary>
        private void ClearTimeTables()
        {
            AllTimeTables.Clear();
        }

        /// <summary>
        /// Acquires a token to allow thread to load timetables information.
        /// </summary>
        /// <param name="requestNumber">The request number.</param>
        /// <returns>True if the token was acquired, otherwise returns false.</returns>
        private async Task<bool> AcquireLoadTimeTablesToken(ulong requestNumber)
        {
            // Attempt to acquire load token.
            int totalAcquireTime = 0;
            // Polls every 50 ms for at most 3000 ms, so a waiter gets up to 60 attempts before
            // giving up and skipping its load.
            while (totalAcquireTime < 3000)
            {
                await Task.Delay(50);
                totalAcquireTime += 50;

                // A newer request number means a later LoadTimeTables call is waiting, so this
                // older one drops out and only the most recent selection gets loaded.
                if (requestNumber != _loadTimeTablesRequest)
                {
                    return false;
                }

                // The unlocked check avoids taking the lock on every poll. The check is repeated
                // inside the lock so that two waiters cannot both claim the token.
                if (!LoadTimeTablesToken)
                {
                    lock (_loadTimeTablesRequestLock)
                    {
                        if (!LoadTimeTablesToken)
                        {
                            LoadTimeTablesToken = true;
                            return true;
                        }
                    }
                }
            }

            // Timed out acquiring token.
            return false;
        }

        /// <summary>
        /// Loads and populates time tables list view and model.
        /// </summary>
        private async Task LoadTimeTables(DrareDorRuleModel selectedRule)
        {
            // Step 0: Try to acquire the token to continue loading timetables.
            ulong requestNumber;
            // The request number is incremented under the same lock the token uses, so each call
            // gets a unique, increasing number. A waiting call compares against this number to
            // know it has been superseded.
            lock (_loadTimeTablesRequestLock)
            {
                _loadTimeTablesRequest++;
                requestNumber = _loadTimeTablesRequest;
            }

            bool tokenAcquired = await AcquireLoadTimeTablesToken(requestNumber);
            // Without the token, another load holds the list or a newer request replaced this one.
            // Returning here leaves the list to that other load.
            if (!tokenAcquired)
            {
                return;
            }

            try
            {
                IsLoadingInProgress = true;

                // The list is cleared before the null check, so deselecting a rule always leaves
                // an empty list.
                ClearTimeTables();
                if (selectedRule == null)
                {
                    return;
                }

                # region  load time tables for selected rule
                List<DrareDorTimeTableModel> ruleTimeTables = null;
                // A null TimeTableIds means the rule has no explicit schedules and runs always, so
                // the default timetable is shown. Non-null ids give an empty list that is filled
                // only when the rule's timetables have finished loading.
                if (selectedRule.TimeTableIds != null)
                {
                    ruleTimeTables = new List<DrareDorTimeTableModel>();
                    // If the rule is still loading or holds no timetables, the list stays empty
                    // rather than falling back to the default.
                    if (!selectedRule.TimeTablesLoading && selectedRule.TimeTables.Count > 0)
                    {
                        ruleTimeTables = selectedRule.TimeTables.ToList();
                    }
                }

                if (ruleTimeTables == null)
                {
                    AddToTimeTableList(_defaultTimeTable);
                }
                else
                {
                    foreach (var timeTable in ruleTimeTables.OrderBy(x => x.Name))
                    {
                        AddToTimeTableList(timeTable);
                    }
                }
                // The first item in the view's order becomes the selection. For an empty list,
                // CurrentItem is null, so SelectedTimeTable is cleared.
                TimeTablesCollection.MoveCurrentToFirst();
                SelectedTimeTable = TimeTablesCollection.CurrentItem as DrareDorTimeTableModel;
                #endregion
            }
            finally
            {
                // The token is released in finally, so a failed or early-returning load never
                // blocks later loads until they time out.
                IsLoadingInProgress = false;
                LoadTimeTablesToken = false;

                // Small hack to force ui to expand the AllTimeTables items.
                NotifyPropertyChanged("AllTimeTables");
            }
        }

        /// <summary>
        /// Gets time table ids to be associated with a rule.
        /// </summary>
        /// <returns>A list of id string.</returns>
        public List<String> GetDisplayedTimeTableIds()
        {
            List<String> ids = null;
            List<DrareDorTimeTableModel> timeTables = AllTimeTables?.ToList();
            if (timeTables != null)
            {
                // big caveat - if there is only a default timetable, we should presume they want always, so not send any ids.
                bool hasOnlyDefaultTimeTable = timeTables.Any(timeTable => timeTable.IsDefaultTimeTable);
                if (!hasOnlyDefaultTimeTable)
                {
                    ids = new List<String>();
                    foreach (var timeTable in timeTables)
                    {
                        ids.Add(timeTable.Id);
                    }
                }
            }
            // Null both when the default timetable is present and when AllTimeTables is null.
            // Otherwise this is the ids in display order.
            return ids;
        }

        /// <summary>
        /// Handles the rule modified event.
        /// </summary>
        public void HandleRuleModified(DrareDorRuleModel ruleModel)
        {
            if (ruleModel == null)
            {
                return;
            }

            // add the timetable ids to the rule model
            ruleModel.TimeTableIds = GetDisplayedTimeTableIds();

            // associate the rule with the timetables
            ruleModel.TimeTables.Clear();
            // Marks the rule's timetables as fully present, so LoadTimeTables will read them from
            // the rule instead of waiting.
            ruleModel.TimeTablesLoading = false;
            foreach (DrareDorTimeTableModel timeTable in AllTimeTables)
            {
                // add a copy of the timetable to the rule
                ruleModel.TimeTables.Add(new DrareDorTimeTableModel(timeTable));
            }

            // if this rule is in edit mode, update the list of dirty rules
            if (_rulesViewModel.IsEditMode)
            {
                _rulesViewModel.UpdateIsRuleDirty(ruleModel);
            }
        }

        /// <summary>
        /// Called when time tables collection changes.
        /// </summary>
        private void TimeTablesChanged()
        {
            // notify property changed
            NotifyPropertyChanged("HasTimeTables");

            // check if command can be executed
            ShowSelectTimeTableWindowCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Selected rule changed handler.
        /// </summary>
        /// <param name="rule">The newly selected rule.</param>
        private async Task SelectedRuleChanged(DrareDorRuleModel rule)
        {
            // The observer on the previous rule is removed first, so a late TimeTablesLoading
            // change on that rule cannot reload the list for a rule that is no longer selected.
            if (_ruleModelPropertyObserver != null)
            {
                _ruleModelPropertyObserver.UnregisterHandler(rm => rm.TimeTablesLoading);
                _ruleModelPropertyObserver = null;
            }

            SelectedRule = rule;

            if (rule != null)
            {
                // While the rule's timetables are still arriving, the loading indicator is shown.
                // The observer below performs the load once TimeTablesLoading turns false.
                if (rule.TimeTablesLoading)
                {
                    this.IsLoadingInProgress = true;
                }

                _ruleModelPropertyObserver = new PropertyObserver<DrareDorRuleModel>(rule);
                // Loads only on the transition to not-loading. A change to true just waits for the
                // matching false.
                _ruleModelPropertyObserver.RegisterHandler(rm => rm.TimeTablesLoading, async (rm) =>
                {
                    if (!rm.TimeTablesLoading)
                    {
                        await LoadTimeTables(rm);
                    }
                });

                // If loading already finished, no property change will come, so the load is
                // started directly.
                if (!rule.TimeTablesLoading)
                {
                    // Set current list of time tables.
                    await LoadTimeTables(rule);
                }
            }
            else
            {
                await LoadTimeTables(null);
            }
        }

        /// <summary>
        /// Convenience method to remove a time table from list.
        /// </summary>
        /// <param name="timeTable">Time table to remove.</param>
        /// <returns>True on success, otherwise returns false.</returns>
        public bool RemoveTimeTableFromList(DrareDorTimeTableModel timeTable)
        {
            if (timeTable == null)
            {
                return false;
            }

            // Removing an item that is not in the list still returns true. Only a null argument
            // returns false.
            if (AllTimeTables.Contains(timeTable))
            {
                AllTimeTables.Remove(timeTable);
                // Selection moves to the first remaining item, or null when the list becomes
                // empty.
                SelectedTimeTable = AllTimeTables.FirstOrDefault();
            }

            return true;
        }

        /// <summary>
        /// Convenience method to add a time table to list.
        /// </summary>
        /// <param name="timeTable">Time table to add.</param>
        /// <returns>True on success, otherwise returns false.</returns>
        private bool AddToTimeTableList(DrareDorTimeTableModel timeTable)
        {
            DrareDorRuleModel ruleModel = SelectedRule;

            // Nothing is added while no rule is selected. This includes the default timetable.
            if ((timeTable == null) || (ruleModel == null))
            {
                return false;
            }

            // Membership is by reference, so the same instance is never listed twice. Distinct
            // instances with the same Id are not filtered here.
            if (!AllTimeTables.Contains(timeTable))
            {
                AllTimeTables.Add(timeTable);
            }

            return true;
        }

        /// <summary>
        /// Handle time tables layout changed for single select 
        /// </summary>
        /// <param name="e">The selection changed arguments.</param>
        private void ExecuteTimeTablesChangedCommand(SelectionChangedEventArgs e)
        {
            // When the list box drops its selection, the item just removed from the selection is
            // restored, so a single-select list keeps a selected item.
            if (SelectedTimeTable == null && e.RemovedItems.Count > 0)
            {
                DrareDorTimeTableModel timetable = e.RemovedItems[0] as DrareDorTimeTableModel;
                SelectedTimeTable = timetable;
            }
        }

        #endregion Implementation

        #region Command Executions

        /// <summary>
        /// Determines whether a time table can be changed.
        /// </summary>
        /// <returns>True if a rule is selected and the server version is supported.</returns>
        private bool CanExecuteShowSelectTimeTableWindowCommand()
        {
            // Schedules can be changed only with a selected rule and a server that is not flagged
            // as too old.
            return SelectedRule != null && !(_rulesManager.IsVxVersionTooOld);
        }

        /// <summary>
        /// Asynchronously adds a new time table to the list of rule time tables.
        /// </summary>
        /// <param name="newTimeTableModels">The new time table collection.</param>
        public async Task<bool> AddNewTimeTables(List<DrareDorTimeTableModel> newTimeTableModels)
        {
            bool added = true;
            try
            {
                IsLoadingInProgress = true;

                // An empty or null choice still writes the current list back to the rule, but
                // reports false.
                if (newTimeTableModels == null || newTimeTableModels.Count == 0)
                {
                    HandleRuleModified(SelectedRule);
                    return false;
                }

                // The default timetable is exclusive. If it is among the choices, only it is shown
                // and the other choices are ignored.
                bool containsDefaultTimeTable = newTimeTableModels.Any(model => model.IsDefaultTimeTable);

                ClearTimeTables();

                // This snapshot is taken after the clear, so it starts empty and every chosen id
                // is fetched from the server.
                var currentTimeTables = AllTimeTables.ToList();

                if (containsDefaultTimeTable)
                {
                    AddToTimeTableList(_defaultTimeTable);
                }
                else
                {
                    foreach (var newTimeTableModel in newTimeTableModels)
                    {
                        if (!currentTimeTables.Any(t => t.Id == newTimeTableModel.Id))
                        {
                            var timeTable = newTimeTableModel;

                            // the model may only hold limited data, so fetch the full timetable
                            // and add it to our collection if it was found
                            var existingTimeTable = await _serenityClient.GetTimeTableAsync(newTimeTableModel.Id);
                            if (existingTimeTable != null)
                            {
                                currentTimeTables.Add(existingTimeTable);
                            }
                        }
                    }


                    // Added in name order, so the first item selected below is the alphabetically
                    // first one.
                    foreach (DrareDorTimeTableModel timeTable in currentTimeTables.OrderBy(x => x.Name))
                    {
                        AddToTimeTableList(timeTable);
                    }
                }

                SelectedTimeTable = AllTimeTables.FirstOrDefault();

                // The rule is updated only after the list is rebuilt, so its ids and copies match
                // what is displayed.
                HandleRuleModified(SelectedRule);
            }
            finally
            {
                IsLoadingInProgress = false;
            }

            return added;
        }

        /// <summary>
        /// Requests to remove a collection of time tables.
        /// </summary>
        /// <param name="timeTables">The time tables to remove.</param>
        /// <returns>Always true.</returns>
        public async Task<bool> RemoveTimeTablesCallback(List<DrareDorTimeTableModel> timeTables)
        {
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Requests to modify a time table model.
        /// </summary>
        /// <param name="timeTable">The time table to modify.</param>
        /// <returns>True if the modification may proceed, otherwise false.</returns>
        public async Task<bool> ModifyTimeTableCallback(DrareDorTimeTableModel timeTable)
        {
            if (timeTable == null)
            {
                return false;
            }
            
            int recordingGroupsCount = await _serenityClient.NumberOfAssociatedRecordingGroups(timeTable);
            int rulesCount = await _serenityClient.NumberOfAssociatedRules(timeTable);
            // Confirmation is asked only when the timetable is also used by recording groups or
            // rules. An unshared timetable is modified without a prompt.
            if (recordingGroupsCount + rulesCount > 0)
            {
                ConfirmationDialogViewModel messageBoxmodel = new ConfirmationDialogViewModel(PhoenixStrings.ModifyTimeTableHeader, string.Format(PhoenixStrings.ModifyTimeTableConfirmation, timeTable.Name) + Environment.NewLine + Environment.NewLine + string.Format(PhoenixStrings.TimeTableAssociationMessage, recordingGroupsCount, rulesCount) + Environment.NewLine + Environment.NewLine + PhoenixStrings.RulesEngineUnexpectedResultsWarning, timeTable.Name, new DialogButtonDefaultCancel(PhoenixStrings.CancelButton, null, null), new DialogButtonModel(PhoenixStrings.ModifyTimeTableButton))
                { DialogWidth = 470 };

                bool? result = _windowMgr.ShowConfirmationDialog(messageBoxmodel);
                // A dialog closed without an explicit answer (null) counts as cancel.
                if ((result == null) || !result.Value)
                {
                    return false;
                }
            }

            return (true);
        }

        /// <summary>
        /// Requests to deletes a time table model.
        /// </summary>
        /// <param name="timeTable">The time table to delete.</param>
        /// <returns>True if the time table was deleted, otherwise false.</returns>
        public async Task<bool> DeleteTimeTableCallback(DrareDorTimeTableModel timeTable)
        {
            bool status = false;

            try
            {
                int recordingGroupsCount = await _serenityClient.NumberOfAssociatedRecordingGroups(timeTable);
                int rulesCount = await _serenityClient.NumberOfAssociatedRules(timeTable);
                // Unlike modify, delete always asks for confirmation, and shows the association
                // counts even when both are zero.
                ConfirmationDialogViewModel messageBoxmodel = new ConfirmationDialogViewModel(PhoenixStrings.DeleteTimeTableHeader, string.Format(PhoenixStrings.DeleteTimeTableConfirmation, timeTable.Name) + Environment.NewLine + Environment.NewLine + string.Format(PhoenixStrings.TimeTableAssociationMessage, recordingGroupsCount, rulesCount) + Environment.NewLine + Environment.NewLine + PhoenixStrings.DeleteTimeTableWarning + Environment.NewLine + Environment.NewLine + PhoenixStrings.RulesEngineUnexpectedResultsWarning, timeTable.Name, new DialogButtonDefaultCancel(PhoenixStrings.CancelButton, null, null), new DialogButtonModel(PhoenixStrings.DeleteTimeTableButton))
                { DialogWidth = 470 };
                bool? result = _windowMgr.ShowConfirmationDialog(messageBoxmodel);
                if ((result == null) || !result.Value)
                {
                    return (false);
                }

                // Only a DELETED response counts as success. Any other response type returns
                // false.
                status = (await _serenityClient.DeleteTimeTable(timeTable.Id) == DeleteTimeTableResponseType.DELETED);
            }
            catch (Exception ex)
            {
                // Failures in the counts, the dialog, or the delete are logged and reported as not
                // deleted, not thrown to the selection window.
                Log.Error("Failed to delete rule timetable", ex);
                status = false;
            }

            return (status);

        }

        /// <summary>
        /// Launches the select rule time tables window.
        /// </summary>
        private async void ExecuteShowSelectTimeTableWindowCommand()
        {
            // This is async void, so any exception not caught here would reach the dispatcher.
            // Everything is therefore wrapped.
            try
            {
               List<DrareDorTimeTableModel> newTimeTables = new List<DrareDorTimeTableModel>();

                // define data for select time table model
                SelectTimeTablesModel selectTimeTablesModel = new SelectTimeTablesModel()
                {
                    SelectTimeTablesHeaderText = PhoenixStrings.SelectRuleSchedulesWindowHeaderText,
                    SelectTimeTablesHeaderTextEmphasis = SelectedRule?.Name,
                    IsDefaultTimeTableExclusive = true
                };

                // set selected time tables
                selectTimeTablesModel.SelectedTimeTables.AddRange(AllTimeTables);

                // set call backs
                selectTimeTablesModel.RemoveTimeTablesCallback = RemoveTimeTablesCallback;
                selectTimeTablesModel.ModifyTimeTableCallback = ModifyTimeTableCallback;
                selectTimeTablesModel.DeleteTimeTableCallback = DeleteTimeTableCallback;

                // launch select time tables window
                SelectTimeTablesResponseModel response = _windowMgr.ShowSelectTimeTablesWindow(selectTimeTablesModel);

                // -------------------------------------------------
                // process dialog result
                // -------------------------------------------------
                if (response.DialogResult)
                {
                    // save returned time tables
                    newTimeTables = response.SelectedTimeTables;

                    // remove time tables
                    var currentTimeTables = AllTimeTables.ToList();
                    List<string> timeTablesIdsToRemove = new List<string>();

                    foreach (var timeTable in currentTimeTables)
                    {
                        // Returned models are matched to current ones through SourceID against Id.
                        // A current timetable with no matching SourceID is removed.
                        if (!newTimeTables.Any(t => t.SourceID == timeTable.Id))
                        {
                            timeTablesIdsToRemove.Add(timeTable.Id);
                        }
                    }

                    foreach (var timeTableId in timeTablesIdsToRemove)
                    {
                        var timetableModel = AllTimeTables.FirstOrDefault(t => t.Id == timeTableId);
                        if (timetableModel != null)
                        {
                            RemoveTimeTableFromList(timetableModel);
                        }
                    }
                }
                else
                {
                    // set time table model to current time tables
                    newTimeTables = AllTimeTables.ToList();
                }
                // Both outcomes go through AddNewTimeTables, so the rule is always resynchronised
                // with the list after the window closes.
                await AddNewTimeTables(newTimeTables);               

            }
            catch (Exception ex)
            {
                Log.Error($"Failed to launch select rule time tables window.", ex);
            }
        }

        #endregion Command Execution


        #region Data

        /// <summary>
        /// Sorts the time tables.
        /// </summary>
        private void ApplySortingToTimeTable()
        {
            TimeTablesCollection.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Inits the property observers for the time table
        /// </summary>
        public void InitializePropertyObservers()
        {
            // rules view model
            _rulesViewModelObserver = new PropertyObserver<RulesViewModel>(_rulesViewModel);
            // Re-raised on edit-mode change so bindings depending on both the selection and edit
            // mode refresh.
            _rulesViewModelObserver.RegisterHandler(vm => vm.IsEditMode, (RulesViewModel vm) =>
            {
                // ensure the timetable hyperlink to go back to select rule schedules shows correctly
                NotifyPropertyChanged("SelectedTimeTable");
            });

            // rule list manager property observer
            _ruleListManagerPropertyObserver = new PropertyObserver<IRulesListManager>(_rulesManager);
            // Every selected-rule change in the manager drives a reload through
            // SelectedRuleChanged.
            _ruleListManagerPropertyObserver.RegisterHandler(rlm => rlm.SelectedRule, async (rlm) =>
            {
                await SelectedRuleChanged(rlm.SelectedRule);
            });
        }

        /// <summary>
        /// Cleanup property observers for the time table.
        /// </summary>
        public void CleanupPropertyObservers()
        {
            if (_rulesViewModelObserver != null)
            {
                _rulesViewModelObserver.UnregisterHandler(vm => vm.IsEditMode);
                _rulesViewModelObserver = null;
            }

            if (_ruleListManagerPropertyObserver != null)
            {
                _ruleListManagerPropertyObserver.UnregisterHandler(rlm => rlm.SelectedRule);
                _ruleListManagerPropertyObserver = null;
            }

            if (_ruleModelPropertyObserver != null)
            {
                _ruleModelPropertyObserver.UnregisterHandler(rm => rm.TimeTablesLoading);
                _ruleModelPropertyObserver = null;
            }
        }

        /// <summary>
        /// Performs initializes.
        /// </summary>
        public void Initialize()
        {
            // Guarded so observers are registered once. A second registration would trigger
            // duplicate reloads on each rule change.
            if (!_initialized)
            {
                InitializePropertyObservers();

                _initialized = true;
            }
        }

        /// <summary>
        /// Releases resources used by the <see cref="RuleTimeTablesViewModel" /> class.
        /// </summary>
        public override void Cleanup()
        {
            // Cleanup only runs after Initialize, and resets the flag, so Initialize can register
            // observers again later.
            if (_initialized)
            {
                base.Cleanup();

                CleanupPropertyObservers();
                _initialized = false;
            }
        }

        #endregion Data
    }
}
