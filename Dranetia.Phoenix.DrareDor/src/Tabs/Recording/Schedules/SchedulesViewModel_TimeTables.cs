/*
 * Keeps the list of time tables shown for the selected schedule and edits which ones the schedule
 * uses. The list holds a built-in default table covering the whole week plus server tables, but a
 * table is listed only when a trigger of the schedule references it or the user has just picked it
 * (IsNew). Changing SelectedSchedule reloads the list and selects its first table, which in turn
 * reloads the triggers; every list change re-raises HasTimeTables and the two time table commands.
 * The selection window gets callbacks that confirm and delete triggers and modify or delete tables
 * on the server; after it closes, dropped tables are removed and the list is rebuilt from the
 * selection.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection.Emit;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;


namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    internal partial class SchedulesViewModel
    {
        #region Properties

        /// <summary>
        /// Watches SelectedSchedule; set up in TimeTablesCtor and detached in
        /// CleanupRecordingSchedules.
        /// </summary>
        private PropertyObserver<SchedulesViewModel> _sourcePropertyObserver;

        #region _tasks
        public RelayCommand ShowSelectTimeTableWindowCommand { get; private set; }
        public RelayCommand DeleteTimeTableCommand { get; private set; }
        public RelayCommand<SelectionChangedEventArgs> TimeTablesChangedCommand { get; private set; }
        #endregion _tasks

        /// <summary>
        /// Set while LoadAvailableTimeTables runs; a second load during that time returns without
        /// doing anything.
        /// </summary>
        private bool _isLoadingTimeTablesInProgress = false;
        public bool IsLoadingTimeTablesInProgress
        {
            get => _isLoadingTimeTablesInProgress;
            set => this.Set(ref _isLoadingTimeTablesInProgress, value);
        }

        /// <summary>
        /// Holds the view for all the available time tables
        /// </summary>
        private ICollectionView _timeTableView;


        /// <summary>
        /// Built once over _timeTableList, the same list AllTimeTables returns, so changes to
        /// either appear in the view; MoveCurrentToFirst on this view decides the first selection
        /// after a load.
        /// </summary>
        public ICollectionView TimeTablesCollection
        {
            get
            {
                if (_timeTableView == null)
                {
                    _timeTableView = new ListCollectionView(_timeTableList);
                }
                return _timeTableView;
            }
        }

        public ObservableCollection<DrareDorTimeTableModel> AllTimeTables { get { return _timeTableList; } }

        private DrareDorTimeTableModel _selectedTimeTable;
        /// <summary>
        /// Changes notify the handler registered in SchedulesTriggersCtor, which runs LoadTriggers
        /// and selects the first trigger.
        /// </summary>
        public DrareDorTimeTableModel SelectedTimeTable
        {
            get => _selectedTimeTable;
            set => this.Set(ref _selectedTimeTable, value);
        }

        public bool HasTimeTables => (AllTimeTables?.Count ?? 0) > 0;        

        /// <summary>
        /// This default time table is created programatically, covering every day of the week.
        /// </summary>
        private DrareDorTimeTableModel _defaultTimeTable;
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Performs constructor for the module - hooks up commands to functions.  Useful for instantiating observers and such as well.
        /// </summary>
        public void TimeTablesCtor()
        {
            // The commands are created before the CollectionChanged handler is attached, because
            // TimeTablesChanged raises CanExecuteChanged on them.
            ShowSelectTimeTableWindowCommand = new RelayCommand(ExecuteShowSelectTimeTableWindowCommand,
                                                                                CanExecuteShowSelectTimeTableWindowCommand);
            DeleteTimeTableCommand = new RelayCommand(ExecuteDeleteTimeTableCommand, CanExecuteDeleteTimeTableCommand);
            TimeTablesChangedCommand = new RelayCommand<SelectionChangedEventArgs>(ExecuteTimeTablesChangedCommand);

            // Created before any load, since ClearTimeTables and LoadAvailableTimeTables use
            // _defaultTimeTable without a null check.
            CreateDefaultTimeTable();

            AllTimeTables.CollectionChanged += (s, e) => TimeTablesChanged();

            // Each SelectedSchedule change starts LoadTimeTables without awaiting it; the loading
            // flag keeps a change made during a load from starting a second one.
            _sourcePropertyObserver = new PropertyObserver<SchedulesViewModel>(this)
                    .RegisterHandler(vm => vm.SelectedSchedule, async vm => await LoadTimeTables());
        }

        /// <summary>
        /// Builds the default table once; later calls find it set and do nothing, so the same
        /// instance, with its IsNew and HasTriggers flags, is reused across loads.
        /// </summary>
        private void CreateDefaultTimeTable()
        {
            if (_defaultTimeTable == null) 
            {
                _defaultTimeTable = new DrareDorTimeTableModel()
                {
                    Name = PhoenixStrings.DefaultTimeTableName,
                    Id = DrareDorTimeTableModel.DEFAULT_TIME_TABLE_ID
                };

                TimeSpan DEFAULT_SCHEDULE_DAY_START_TIME = new TimeSpan(0, 0, 0);
                TimeSpan DEFAULT_SCHEDULE_DAY_END_TIME = new TimeSpan(23, 59, 59);

                // DayOfWeek has seven values, so the default gets seven ranges, each from 00:00:00
                // to 23:59:59.
                foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                {
                    _defaultTimeTable.WeeklyTimeRanges.Add(new TimeRange(day, DEFAULT_SCHEDULE_DAY_START_TIME, DEFAULT_SCHEDULE_DAY_END_TIME));
                }
            }
        }

        /// <summary>
        /// Load the time tables, including the default time table
        /// </summary>
        /// <returns>Task</returns>
        public async Task LoadTimeTables()
        {
            // TimeTablesChanged runs even when the load was skipped because another one was in
            // progress.
            await LoadAvailableTimeTables();
            TimeTablesChanged();
        }

        /// <summary>
        /// Clear the time tables
        /// </summary>
        private void ClearTimeTables()
        {
            AllTimeTables.Clear();
            // The default table's IsNew is reset so that it is listed again only if a trigger uses
            // it or the user picks it again.
            _defaultTimeTable.IsNew = false;
            TimeTablesChanged();
        }

        /// <summary>
        /// Rebuilds the list for SelectedSchedule: the default table first if it qualifies, then
        /// the server tables in name order that qualify, then deletes triggers whose tables are not
        /// listed and selects the first table.
        /// </summary>
        private async Task LoadAvailableTimeTables()
        {
            if (!IsLoadingTimeTablesInProgress)
            {
                IsLoadingTimeTablesInProgress = true;

                try
                {
                    this.ClearTimeTables();
                    // Considered before the server tables so that, when listed, the default sits
                    // at index 0 and becomes the first selection.
                    UpdateTimeTableList(_defaultTimeTable);

                    // If this throws, the flag is reset in finally and the exception reaches the
                    // caller, leaving at most the default table listed.
                    IList<DrareDorTimeTableModel> timeTables = await _serenityClient.GetTimeTablesAsync();
                    if (timeTables != null)
                    {
                        foreach (DrareDorTimeTableModel timeTable in timeTables.OrderBy(x => x.Name))
                        {
                            // Only tables that a trigger references, or that are marked IsNew, are
                            // added; the rest are fetched but not shown.
                            UpdateTimeTableList(timeTable);                           
                        }
                        if (AllTimeTables.Count>0) // only clean up if there are time tables
                        {
                            // Remove triggers of the schedule whose time tables are no longer in the list
                            await CleanupTriggers();
                        }                       
                    }

                    // With the list empty CurrentItem is null, so SelectedTimeTable becomes null
                    // and the trigger list ends up empty.
                    TimeTablesCollection.MoveCurrentToFirst();
                    this.SelectedTimeTable = TimeTablesCollection.CurrentItem as DrareDorTimeTableModel;

                    this.NotifyPropertyChanged("AllTimeTables");
                }
                finally
                {
                    IsLoadingTimeTablesInProgress = false;
                }
            }
        }

        /// <summary>
        /// Called on every list change; it touches neither SelectedTimeTable nor the triggers.
        /// </summary>
        private void TimeTablesChanged()
        {
            this.NotifyPropertyChanged("HasTimeTables");
            this.ShowSelectTimeTableWindowCommand.RaiseCanExecuteChanged();
            this.DeleteTimeTableCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Removes the passed instance of DrareDorTimetableModel either triggered from the UI (with a user message) OR from the AddOrRemoveRecordingGroups window
        /// </summary>
        /// <param name="timeTable">Instance of DrareDorTimetableModel</param>
        /// <param name="displayConfirmationDialog">optional parameter to display the User message - true means dispay message (as its triggered from the UI), false means to not display message (the AddOrRemoveRecordingGroups Window has already done so)</param>
        /// <returns>bool</returns>
        public async Task<bool> RemoveTimeTable(DrareDorTimeTableModel timeTable, bool displayConfirmationDialog = true)
        {

            // Detaches one table from SelectedSchedule by deleting the schedule's triggers on it,
            // then drops it from the list and reloads the schedule. The result is false only when
            // the table or SelectedSchedule is null or the user declines; past that it is true
            // even if DeleteTriggers reports failure.
            DrareDorScheduleModel schedule = this.SelectedSchedule;
            if (timeTable == null || schedule == null)
            {
                return false;
            }

            if (displayConfirmationDialog)
            {
                // The dialog shows the table name in bold italic markup between the two
                // description lines, with the schedule name as a further argument and a width of
                // 470.
                bool? response = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.RemoveTimeTableFromGroupConfirmationHeader,
                        PhoenixStrings.RemoveTimeTableFromGroupConfirmationDescriptionLine1 + Environment.NewLine + Environment.NewLine +
                            "<b><i>" + timeTable.Name + "</i></b>" + Environment.NewLine +
                            Environment.NewLine + PhoenixStrings.RemoveTimeTableFromGroupConfirmationDescriptionLine2,
                        schedule.Name,
                        new DialogButtonModel(PhoenixStrings.DeleteButtonText),
                        new DialogButtonDefaultCancel(PhoenixStrings.CancelButton))
                { DialogWidth = 470 });

                if (response != true)
                {
                    return false;
                }
            }


            // When deleting the triggers fails the list is left as it is, so the table stays
            // visible.
            if (await schedule.DeleteTriggers(timeTable.Id))
            {
                if (AllTimeTables.Contains(timeTable))
                {
                    // IsNew is cleared so that, with its triggers gone, UpdateTimeTableList will
                    // not add this instance again.
                    timeTable.IsNew = false;
                    AllTimeTables.Remove(timeTable);

                    // Selecting the first remaining table reloads the triggers for it, or empties
                    // them when no table is left.
                    this.SelectedTimeTable = AllTimeTables.FirstOrDefault();
                }
            }
            
            // Runs whether or not the delete succeeded, so the local schedule matches the server;
            // the first trigger is then selected, replacing the selection UpdateAndLoadSchedule
            // restored.
            await UpdateAndLoadSchedule();
            SelectedTrigger = AllTriggers.FirstOrDefault();

               
            return true;
        }

        /// <summary>
        /// Cleans up resources found in this module
        /// </summary>
        public void CleanupRecordingSchedules()
        {
            if (_sourcePropertyObserver != null)
            {
                _sourcePropertyObserver.UnregisterHandler(vm => vm.SelectedSchedule);
                _sourcePropertyObserver = null;
            }
        }

        /// <summary>
        /// Check which triggers have no timetables and update the list AllTimeTables
        /// </summary>
        /// <param name="timeTable"></param>
        /// <returns></returns>
        private bool UpdateTimeTableList(DrareDorTimeTableModel? timeTable)
        {
            // Recomputes the table's HasTriggers from SelectedSchedule's triggers and adds it when
            // it has triggers or IsNew and is not yet listed; it never removes a table. It returns
            // false only for a null table or schedule. Example: a table with no triggers and IsNew
            // false gets HasTriggers false, stays out of the list, and the method still returns
            // true.
            DrareDorScheduleModel schedule = this.SelectedSchedule;
            if (timeTable == null || schedule == null)
            {                
                return false;
            }

            timeTable.HasTriggers = schedule.Triggers.OfType<DrareDorScheduleTriggerModel>().Any(trigger => trigger.HasTimeTable(timeTable.Id));
            // Contains keeps an instance already listed from being added a second time.
            if ((timeTable.HasTriggers || timeTable.IsNew) &&  !AllTimeTables.Contains(timeTable))
            {
                AllTimeTables.Add(timeTable);
            }

            return true;
        }

        /// <summary>
        /// Updates the SelectedTimeTable currently in-scope
        /// </summary>
        public void UpdateSelectedTimeTable()
        {
            // Refreshes HasTriggers of the selected table; a null selection does nothing.
            this.UpdateTimeTableList(SelectedTimeTable);
        }

        /// <summary>
        /// Updates all Time Tables in AllTimeTables list 
        /// </summary>
        public void UpdateTimeTables()
        {
            // Iterates a copy so that any change UpdateTimeTableList makes to AllTimeTables cannot
            // break the enumeration; since every table visited is already listed, the pass
            // refreshes HasTriggers and adds nothing. It runs after each change to the trigger
            // list.
            foreach (DrareDorTimeTableModel timeTable in AllTimeTables.ToList())
            {
                UpdateTimeTableList(timeTable);
            }

            this.NotifyPropertyChanged("HasTimeTables");
        }

        /// <summary>
        /// Deletes the schedule triggers that are not associated with any of the listed time tables
        /// </summary>
        /// <returns></returns>
        private async Task CleanupTriggers()
        {
            // Deletes, on the server and in the schedule, each trigger that references none of the
            // listed tables. Example: with Default and T1 listed, a trigger on T1 stays, while one
            // whose only table the server no longer returned is deleted.
            DrareDorScheduleModel model = this.SelectedSchedule;
            // Cleanup existing Triggers
            if (model == null || AllTimeTables.Count == 0)
                return;

            // A copy is iterated because matching triggers are removed from model.Triggers inside
            // the loop; the removal happens whatever DeleteAsync returns.
            foreach (var trigger in model.Triggers.OfType<DrareDorScheduleTriggerModel>().ToList())
            {
                if (!AllTimeTables.Any(t => trigger.HasTimeTable(t.Id)))
                {
                    await trigger.DeleteAsync();
                    model.Triggers.Remove(trigger);
                }
            }
        }

        /// <summary>
        /// Executes the TimeTablesChanged Command - used when the selection of the datagrid changes.  Restores the selection when it was cleared.
        /// </summary>
        /// <param name="e">Selection Changed Event Args from the WPF DataGrid</param>
        private void ExecuteTimeTablesChangedCommand(SelectionChangedEventArgs e)
        {
            // Works like the trigger grid handler: when the grid clears the selection, the first
            // removed table is selected again, which also reloads its triggers.
            if (this.SelectedTimeTable == null)
            {
                if (e.RemovedItems.Count > 0)
                {
                    var timeTable = e.RemovedItems[0] as DrareDorTimeTableModel;
                    SelectedTimeTable = timeTable;
                }
            }
        }
        #endregion Public Functions


        #region Select/Add/Delete Time Table

        /// <summary>
        /// Determines if the ExecuteShowSelectTimeTableWindowCommand can be executed (true) or not (false)
        /// </summary>
        /// <returns>boolean</returns>
        /// <seealso cref="ExecuteShowSelectTimeTableWindowCommand()"/>
        private bool CanExecuteShowSelectTimeTableWindowCommand()
        {
            // Only a selected schedule is needed; the list itself may be empty.
            return this.SelectedSchedule != null;
        }

        /// <summary>
        /// Add New Time Tables returned as new selection after the user selects additional time tables not currently selected before
        /// </summary>
        /// <param name="newTimeTableModels"><see cref="List{DrareDorTimeTableModel}"/>List of timetables to add</param>
        /// <param name="addToVxSystem">When true, and the time table is not in VX, will add those time tables to VX</param>
        /// <returns>boolian</returns>
        public async Task<bool> AddNewTimeTables(List<DrareDorTimeTableModel> newTimeTableModels, bool addToVxSystem)
        {
            // Rebuilds the list from the tables the user picked, marking each IsNew so it is
            // listed before any trigger uses it. Non-default tables can first be added to the
            // server; the result is false for null or empty input, or when any such add returned
            // something other than ADDED or DUPLICATE, and the loop continues after a failure.
            bool result = true;

            // Exit early if nothing to save
            if (newTimeTableModels == null || newTimeTableModels.Count == 0)
                return false;

            bool isDefaultTimeTablePresent = false;

            // Clearing also resets the default's IsNew, so the default is listed again only if it
            // is among the picked tables.
            ClearTimeTables();

            // Taken after the clear, so this copy starts empty and every picked non-default table
            // is fetched below; a second entry with the same Id is skipped.
            var allTimeTables = AllTimeTables.ToList();

            foreach (var newTimeTableModel in newTimeTableModels)
            {
                bool isDefaultTimeTable = newTimeTableModel.IsDefaultTimeTable;
                if (isDefaultTimeTable)
                {
                    isDefaultTimeTablePresent = true;
                }

                if (addToVxSystem && !isDefaultTimeTable)
                {
                    // Reached only when addToVxSystem is true.
                    var addTimeTableStatus = await _serenityClient.AddTimeTable(newTimeTableModel);

                    if (addTimeTableStatus != AddTimeTableResponseType.ADDED && addTimeTableStatus != AddTimeTableResponseType.DUPLICATE)
                    {
                        result = false;
                    }
                }

                if (isDefaultTimeTable)
                {
                    // The shared default instance is marked rather than the passed model, so the
                    // list keeps a single default object.
                    _defaultTimeTable.IsNew = true;
                }
                else
                {
                    if (!allTimeTables.Any(t => t.Id == newTimeTableModel.Id))
                    {
                        DrareDorTimeTableModel? timetable = newTimeTableModel;

                        // A fresh copy is fetched by Id and marked IsNew; if the server returns
                        // null the table is left out of the list without changing the result.
                        timetable = await _serenityClient.GetTimeTableAsync(newTimeTableModel.Id);
                        if (timetable != null)
                        {
                            timetable.IsNew = true;
                            allTimeTables.Add(timetable);
                        }
                    }
                }
            }
            // The default goes in first, then the others by name. Example: picks B, Default and A
            // give Default, A, B, and Default is selected. A default that was not picked is not
            // added here, even if triggers reference it.
            if (isDefaultTimeTablePresent)
            {
                UpdateTimeTableList(_defaultTimeTable);
            }

            foreach (DrareDorTimeTableModel timeTable in allTimeTables.OrderBy(x => x.Name))
            {
                UpdateTimeTableList(timeTable);
            }

            // Selecting the first table reloads the triggers for it.
            this.SelectedTimeTable = AllTimeTables.FirstOrDefault();

            return result;
        }

        /// <summary>
        /// Callback for select time table dialog
        /// </summary>
        /// <param name="timeTables"><see cref="List{DrareDorTimeTableModel}"/>List of timetables to remove</param>
        /// <returns>boolean</returns>
        public async Task<bool> RemoveTimeTablesCallback(List<DrareDorTimeTableModel> timeTables)
        {
            // Asks once to confirm removing all given tables from SelectedSchedule and, if
            // confirmed, deletes the schedule's triggers on each; AllTimeTables is not changed
            // here. Returns false for a missing schedule, a null or empty list or a declined
            // dialog, and true otherwise whatever DeleteTriggers returns.
            string messageRemoveTimeTables = string.Empty;
            string removeTimetablesCaption = string.Empty;
            string messageLine1 = string.Empty;
            string messageLine2 = string.Empty;

            DrareDorScheduleModel schedule = this.SelectedSchedule;
            if (schedule == null || timeTables == null || timeTables.Count == 0)
            {
                return false;
            }

            foreach (DrareDorTimeTableModel timeTable in timeTables)
            {
                // Joins the names with line breaks: for Night and Weekend the text is Night, a
                // newline, then Weekend.
                messageRemoveTimeTables += !string.IsNullOrEmpty(messageRemoveTimeTables) ? Environment.NewLine + timeTable.Name : timeTable.Name;
            }

            // More than one table selects the plural caption and lines, exactly one the singular
            // ones.
            if (timeTables.Count > 1)
            {
                removeTimetablesCaption = PhoenixStrings.RemoveTimeTablesFromGroupConfirmationHeader;
                messageLine1 = PhoenixStrings.RemoveTimeTablesFromGroupConfirmationDescriptionLine1;
                messageLine2 = PhoenixStrings.RemoveTimeTablesFromGroupConfirmationDescriptionLine2;
            }
            else
            {
                removeTimetablesCaption = PhoenixStrings.RemoveTimeTableFromGroupConfirmationHeader;
                messageLine1 = PhoenixStrings.RemoveTimeTableFromGroupConfirmationDescriptionLine1;
                messageLine2 = PhoenixStrings.RemoveTimeTableFromGroupConfirmationDescriptionLine2;
            }

            bool? result = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                removeTimetablesCaption,
                messageLine1 + Environment.NewLine + Environment.NewLine +
                    "<b><i>" + messageRemoveTimeTables + "</i></b>" +
                    Environment.NewLine + Environment.NewLine + messageLine2,
                schedule?.Name ?? string.Empty,
                new DialogButtonModel(PhoenixStrings.DeleteButtonText),
                new DialogButtonDefaultCancel(PhoenixStrings.CancelButton))
            { DialogWidth = 470 });

            if (result != true)
            {
                return false;
            }

            foreach (DrareDorTimeTableModel timeTable in timeTables)
            {
                // Run one after another, in the order given.
                await schedule.DeleteTriggers(timeTable.Id);
            }

            return true;
        }

        /// <summary>
        /// Call back to be called when modifying a time table
        /// </summary>
        /// <param name="timeTable"><see cref="DrareDorTimeTableModel"/>The TimeTable to change</param>
        /// <returns>boolean</returns>
        /// <remarks>
        /// This callback will confirm if modifying table is okay where groups and rules are associated.  If they are okay with it, 
        /// the callback returns true, else false
        /// </remarks>
        public async Task<bool> ModifyTimeTableCallback(DrareDorTimeTableModel timeTable)
        {
            // Lets a time table edit go ahead at once when no recording groups or rules use the
            // table; otherwise the user must confirm. Example: 1 group and 0 rules shows the
            // dialog, while 0 and 0 returns true without it.
            if (timeTable == null)
            {
                return false;
            }

            // SelectedSchedule is passed along with the table here, while DeleteTimeTableCallback
            // passes null.
            int associatedRecordingGroups = await _serenityClient.NumberOfAssociatedRecordingGroups(timeTable, SelectedSchedule);
            int associatedRules = await _serenityClient.NumberOfAssociatedRules(timeTable);

            if (associatedRecordingGroups + associatedRules > 0)
            {
                bool? result = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.ModifyTimeTableHeader,
                        String.Format(PhoenixStrings.ModifyTimeTableConfirmation, timeTable.Name) +
                            Environment.NewLine + Environment.NewLine +
                            String.Format(PhoenixStrings.TimeTableAssociationMessage,
                                            associatedRecordingGroups,
                                            associatedRules) +
                            Environment.NewLine + Environment.NewLine +
                            PhoenixStrings.RulesEngineUnexpectedResultsWarning,
                        timeTable.Name,
                        new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                        new DialogButtonModel(PhoenixStrings.ModifyTimeTableButton))
               { DialogWidth = 470 });

                // Only an explicit true continues; null counts as a refusal.
                if (result != true)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Call back to be called when a time table is being deleted
        /// </summary>
        /// <param name="timeTable"><see cref="DrareDorTimeTableModel"/>The TimeTable to delete</param>
        /// <returns>boolean</returns>
        public async Task<bool> DeleteTimeTableCallback(DrareDorTimeTableModel timeTable)
        {
            // Always asks before deleting, even when no groups or rules use the table, and returns
            // true only when the server reports DELETED. A refusal returns false, and any
            // exception, including one from the counts or the dialog, is logged and returns false.
            bool retVal = false;
            try
            {
                int associatedRecordingGroups = await _serenityClient.NumberOfAssociatedRecordingGroups(timeTable, null);
                int associatedRules = await _serenityClient.NumberOfAssociatedRules(timeTable);

                bool? result = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.DeleteTimeTableHeader,
                        String.Format(PhoenixStrings.DeleteTimeTableConfirmation, timeTable.Name) +
                            Environment.NewLine + Environment.NewLine +
                            String.Format(PhoenixStrings.TimeTableAssociationMessage,
                                            associatedRecordingGroups,
                                            associatedRules) +
                            Environment.NewLine + Environment.NewLine +
                            PhoenixStrings.DeleteTimeTableWarning +
                            Environment.NewLine + Environment.NewLine +
                            PhoenixStrings.RulesEngineUnexpectedResultsWarning,
                        timeTable.Name,
                        new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                        new DialogButtonModel(PhoenixStrings.DeleteTimeTableButton))
                { DialogWidth = 470 });

                if (result != true)
                {
                    return false;
                }


                retVal = (await _serenityClient.DeleteTimeTable(timeTable.Id) == DeleteTimeTableResponseType.DELETED);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to delete recording group timetable", ex);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Executes the ShowSelectTimeTableWindowCommand
        /// </summary>
        private async void ExecuteShowSelectTimeTableWindowCommand()
        {
            // Opens the selection window pre-filled with the listed tables and the three
            // callbacks. On OK, listed tables with no counterpart in the new selection are removed
            // and the list is rebuilt from the selection; on cancel it is rebuilt from the tables
            // listed before. Exceptions are logged because the method is async void.
            try
            {
                List<DrareDorTimeTableModel> selectedTimetables = new List<DrareDorTimeTableModel>();
                SelectTimeTablesModel windowModel = new SelectTimeTablesModel()
                {
                    SelectTimeTablesHeaderText = PhoenixStrings.SelectRecordingSchedulesWindowHeaderText,
                    SelectTimeTablesHeaderTextEmphasis = SelectedSchedule?.Name,
                    IsDefaultTimeTableExclusive = false
                };

                windowModel.SelectedTimeTables.AddRange(AllTimeTables);

                windowModel.RemoveTimeTablesCallback = RemoveTimeTablesCallback;
                windowModel.ModifyTimeTableCallback = ModifyTimeTableCallback;
                windowModel.DeleteTimeTableCallback = DeleteTimeTableCallback;

                SelectTimeTablesResponseModel selectTimeTablesResponseModel = _windowMgr.ShowSelectTimeTablesWindow(windowModel);

                if (selectTimeTablesResponseModel.DialogResult) 
                {
                    List<DrareDorTimeTableModel> newSelectionList = selectTimeTablesResponseModel.SelectedTimeTables;
                    List<DrareDorTimeTableModel> currentSelectionList = AllTimeTables.ToList();
                    List<string> triggersToRemove = new List<string>();

                    //compile list of time tables to remove from the list
                    foreach (DrareDorTimeTableModel timeTable in currentSelectionList)
                    {
                        // Returned items are matched by their SourceID against the listed tables'
                        // Id. Example: with Default and T1 listed and only an item whose SourceID
                        // equals T1's Id returned, Default is removed.
                        if (!newSelectionList.Any(t => t.SourceID == timeTable.Id))
                        {
                            triggersToRemove.Add(timeTable.Id);
                        }
                    }

                    //Remove the time tables - do this AFTER calculating the list because you're iterating over
                    //the list and removing from the list at same time
                    foreach (string timeTableId in triggersToRemove)
                    {
                        // Looked up again by Id, since an earlier RemoveTimeTable call may have
                        // changed the list; a table no longer listed is skipped.
                        var timeTable = AllTimeTables.FirstOrDefault(t => t.Id == timeTableId);
                        if (timeTable != null)
                        {
                            // false skips the per-table confirmation dialog; each call also
                            // reloads the schedule from the server.
                            await RemoveTimeTable(timeTable, false);
                        }
                    }

                    selectedTimetables = newSelectionList;                
                }
                else
                {
                    // On cancel the current list is passed back, so it is rebuilt with the same
                    // tables, each refetched and marked IsNew; with an empty list nothing changes
                    // because AddNewTimeTables returns early.
                    selectedTimetables = AllTimeTables.ToList();                    
                }


                // false means no table is added to the server from this path.
                await AddNewTimeTables(selectedTimetables, false);
                // The first trigger is selected after the rebuild, replacing whatever was selected
                // before.
                SelectedTrigger = AllTriggers.FirstOrDefault();
            }
            catch (Exception ex)
            {
                Log.Error("Failed to launch select recording schedules window.", ex); 
            }
        }

        /// <summary>
        /// Can execute function for the CanExecuteDeleteTimeTableCommand 
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteDeleteTimeTableCommand()
        {
            return this.SelectedTimeTable != null;
        }

        /// <summary>
        /// Async function to remove the selected time table from the schedule
        /// </summary>
        /// <seealso cref="DeleteTimeTableCommand"/>
        private async void ExecuteDeleteTimeTableCommand()
        {
            try
            {
                // Uses the default true, so the user confirms before any trigger is deleted; a
                // null selection returns false without a dialog.
                await RemoveTimeTable(this.SelectedTimeTable);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to remove recording timetable", ex);
            }
        }

        /// <summary>
        /// Applys a sorting to the list of available Time Tables
        /// </summary>
        private void ApplySortingToTimeTable()
        {
            // Sorts the view by Name ascending; the underlying list keeps its insertion order.
            TimeTablesCollection.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }
        #endregion Select/Add/Delete Time Table
    }
}
