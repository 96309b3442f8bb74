/*
 * Shows and edits the triggers of the selected schedule that apply to the selected time table. A
 * change of SelectedTimeTable rebuilds AllTriggers from the schedule's Triggers and selects the
 * first one. Every add or remove on AllTriggers raises HasTriggers, re-evaluates the three trigger
 * commands and refreshes the time table flags. The add, update and delete commands open a window
 * or a confirmation, then call UpdateAndLoadSchedule, which fetches the schedule again, rebuilds
 * the list and tries to keep the same trigger selected. Two in-progress flags make an overlapping
 * LoadTriggers or UpdateAndLoadSchedule call return at once instead of running twice.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    internal partial class SchedulesViewModel
    {
        #region _tasks

        /// <summary>
        /// Holds only the triggers whose time tables include SelectedTimeTable, not every trigger
        /// of the schedule; LoadTriggers clears and fills it.
        /// </summary>
        public ObservableCollection<DrareDorScheduleTriggerModel> AllTriggers { get; private set; }

        public RelayCommand UpdateTriggerCommand { get; private set; }
        public RelayCommand AddTriggerCommand { get; private set; }
        public RelayCommand DeleteTriggerCommand { get; private set; }
        #endregion _tasks


        private PropertyObserver<SchedulesViewModel> _propertyObserver;

        /// <summary>
        /// Set while UpdateAndLoadSchedule runs; a second call during that time returns without
        /// fetching, so that caller's await completes before the first reload has finished.
        /// </summary>
        private bool _isUpdateAndLoadScheduleInProgress = false;
        public bool IsUpdateAndLoadScheduleInProgress
        {
            get => _isUpdateAndLoadScheduleInProgress;
            set => this.Set(ref _isUpdateAndLoadScheduleInProgress, value);
        }

        /// <summary>
        /// Set while LoadTriggers rebuilds AllTriggers; it disables the update, add and delete
        /// commands and turns a nested LoadTriggers call into a no-op.
        /// </summary>
        private bool _isLoadingTriggersInProgress = false;
        public bool IsLoadingTriggersInProgress
        {
            get => _isLoadingTriggersInProgress;
            set => this.Set(ref _isLoadingTriggersInProgress, value);
        }

        public RelayCommand DeleteKeyCommand { get; private set; }

        public RelayCommand<SelectionChangedEventArgs> TriggersChangedCommand { get; private set; }

        public DrareDorScheduleTriggerModel _selectedTrigger;
        public DrareDorScheduleTriggerModel SelectedTrigger
        { 
            get => _selectedTrigger;
            set => this.Set(ref _selectedTrigger, value);
        }

        /// <summary>
        /// False both before SchedulesTriggersCtor creates AllTriggers and when the list is empty;
        /// being computed, it only updates in the view when TriggersChanged raises its
        /// notification.
        /// </summary>
        public bool HasTriggers => (AllTriggers?.Count ?? 0) > 0;


       

        public void SchedulesTriggersCtor()
        {
            AllTriggers = new ObservableCollection<DrareDorScheduleTriggerModel>();
            UpdateTriggerCommand = new RelayCommand(ExecuteUpdateTriggerCommand, CanExecuteUpdateTriggerCommand);
            AddTriggerCommand = new RelayCommand(ExecuteAddTriggerCommand, CanExecuteAddTriggerCommand);
            // Same conditions as the update command, except that no SelectedTimeTable is needed.
            DeleteTriggerCommand = new RelayCommand(ExecuteDeleteTriggerCommand, () => { return this.SelectedTrigger != null && !IsLoadingTriggersInProgress && !IsLoadingSituations; });
            TriggersChangedCommand = new RelayCommand<SelectionChangedEventArgs>(ExecuteTriggersChangedCommand);
            // Looser than DeleteTriggerCommand's condition, as it ignores both loading flags, but
            // it only forwards to that command.
            DeleteKeyCommand = new RelayCommand(ExecuteDeleteKeyCommand, () => { return this.SelectedTrigger != null; });
            // Each single change, including every Add made inside LoadTriggers, runs
            // TriggersChanged and with it UpdateTimeTables.
            AllTriggers.CollectionChanged += (s, e) => TriggersChanged();

            // A new time table selection reloads the triggers and selects the first in ToString
            // order, or null when none use that table.
            _propertyObserver = new PropertyObserver<SchedulesViewModel>(this)
                .RegisterHandler(vm => vm.SelectedTimeTable, vm =>
                {
                    LoadTriggers();
                    SelectedTrigger = AllTriggers.FirstOrDefault();
                });
        }

        /// <summary>
        /// Rebuilds AllTriggers from SelectedSchedule.Triggers, keeping those that reference
        /// SelectedTimeTable's Id, sorted by ToString. Display names come from the situations
        /// master list, so LoadSituations must have filled it first or the names stay empty.
        /// </summary>
        private void LoadTriggers()
        {
            if (!IsLoadingTriggersInProgress)
            {
                IsLoadingTriggersInProgress = true;
                try
                {
                    this.AllTriggers.Clear();

                    DrareDorScheduleModel schedule = this.SelectedSchedule;
                    DrareDorTimeTableModel model = this.SelectedTimeTable;
                    // Returning here still runs the finally block, so the list ends empty, the
                    // flag is cleared and TriggersChanged fires.
                    if (schedule == null || model == null)
                        return;

                    foreach (DrareDorScheduleTriggerModel trigger in schedule.Triggers.OfType<DrareDorScheduleTriggerModel>().OrderBy(x => x.ToString()))
                    {
                        // The first situation whose EventType equals the trigger's Event supplies
                        // the display name; with no match FriendlyEventName becomes an empty
                        // string.
                        DrareDorSituationModel? situation = this._eventsTypeManager.MasterList.FirstOrDefault(s => s.EventType.Equals(trigger.Event));
                        if (trigger.HasTimeTable(model.Id))
                        {
                            trigger.FriendlyEventName = situation?.UserFriendlyName ?? string.Empty;
                            this.AllTriggers.Add(trigger);
                        }
                    }
                }
                finally
                {
                    IsLoadingTriggersInProgress = false;
                    // Raised again after the flag is cleared, so the commands are re-evaluated
                    // without the loading flag that was set during the Adds.
                    TriggersChanged();
                }
            }
        }

        private void TriggersChanged()
        {
            this.NotifyPropertyChanged("HasTriggers");
            this.UpdateTriggerCommand.RaiseCanExecuteChanged();
            this.AddTriggerCommand.RaiseCanExecuteChanged();
            this.DeleteTriggerCommand.RaiseCanExecuteChanged();

            UpdateTimeTables();
        }

        /// <summary>
        /// When the grid clears the selection, the first removed item is selected again, so a
        /// trigger stays selected once one was; a non-null selection is left alone.
        /// </summary>
        private void ExecuteTriggersChangedCommand(SelectionChangedEventArgs e)
        {
            if (this.SelectedTrigger == null)
            {
                if (e.RemovedItems.Count > 0)
                {
                    var trigger = e.RemovedItems[0] as DrareDorScheduleTriggerModel;
                    SelectedTrigger = trigger;
                }
            }
        }

        private bool CanExecuteUpdateTriggerCommand()
        {
            return this.SelectedTimeTable != null && this.SelectedTrigger != null && !IsLoadingTriggersInProgress && !IsLoadingSituations;
        }

        /// <summary>
        /// The edit window gets a new trigger model built from the selection rather than the
        /// selected instance, plus the time table Id and UpdateAndLoadSchedule as a callback. The
        /// schedule is reloaded afterwards only when the window reports UPDATED; exceptions are
        /// logged here because an async void method has no caller to receive them.
        /// </summary>
        private async void ExecuteUpdateTriggerCommand()
        {
            DrareDorScheduleModel schedule = this.SelectedSchedule;
            DrareDorTimeTableModel timetable = this.SelectedTimeTable;
            DrareDorScheduleTriggerModel trigger = this.SelectedTrigger;

            if (trigger == null || schedule == null || timetable == null)
                return;

            try
            {
                UpdateTriggerResponseType status = _windowMgr.ShowEditTriggerWindow(schedule, new DrareDorScheduleTriggerModel(trigger), timetable.Id, UpdateAndLoadSchedule);
                if (status == UpdateTriggerResponseType.UPDATED)
                    await UpdateAndLoadSchedule();
            }
            catch (Exception ex)
            {
                Log.Error("Failed to update Schedule Trigger",ex);
            }
        }

        private bool CanExecuteAddTriggerCommand()
        {
            return CanAddTrigger();
        }

        private bool CanAddTrigger()
        {
            if (this.SelectedSchedule == null || this.SelectedTimeTable == null || IsLoadingTriggersInProgress || IsLoadingSituations)
                return false;

            return true;
        }

        private async void ExecuteAddTriggerCommand()
        {
            DrareDorScheduleModel schedule = this.SelectedSchedule;
            DrareDorTimeTableModel timetable = this.SelectedTimeTable;
            if (schedule == null || timetable == null)
                return;

            try
            {
                // Don't add trigger if already have 16 - use maximum 16
                if (schedule.Triggers?.Count >= 16)
                {
                    ((ICommonGlobalWindowManager)_windowMgr).ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.AddTriggerMaximumErrorWindowTitle,
                        string.Format(PhoenixStrings.AddTriggerMaximumErrorWindowMessage),
                        new DialogButtonModel[] { })
                    );
                    // Reached at 16 or more triggers across the whole schedule, not only those on
                    // the selected time table; a null Triggers list compares false and never gets
                    // here.
                    return;
                }

                // The schedule is reloaded after the add window closes whatever it returned, so
                // even a cancelled add costs one fetch.
                _windowMgr.ShowAddTriggerWindow(schedule, timetable.Id, UpdateAndLoadSchedule);
                await UpdateAndLoadSchedule();
            }
            catch (Exception ex)
            {
                Log.Error("Failed to add Schedule Trigger", ex);
            }           
        }

        /// <summary>
        /// Confirms with the trigger's ToString text, deletes it, reloads the schedule, then
        /// selects the first remaining trigger on success or logs on failure.
        /// </summary>
        private async void ExecuteDeleteTriggerCommand()
        {
            DrareDorScheduleTriggerModel trigger = this.SelectedTrigger;
            if (trigger == null)
                return;

            bool? response = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                  string.Format(PhoenixStrings.DeleteUserConfirmationHeader,trigger.ToString()),
                  string.Format(PhoenixStrings.DeleteUserConfirmationDescription, trigger.ToString()),
                  new DialogButtonModel(PhoenixStrings.OkButton),
                  new DialogButtonDefaultCancel(PhoenixStrings.CancelButton)));

            // Both Cancel (false) and closing the dialog without a choice (null) stop here.
            if (response != true)            
                return;

            
            bool result = await trigger.DeleteAsync();

            // Reloaded even when the delete failed, so the list matches what the server now holds.
            await UpdateAndLoadSchedule();

            if (result)
            {
                this.SelectedTrigger = this.AllTriggers.FirstOrDefault();    
            }
            else
            {
                Log.Error("Failed to delete Schedule Trigger");
            }
        }

        /// <summary>
        /// Fetches the schedule by Name and Id, refreshes its data sources for the selected site,
        /// applies the result to the SelectedSchedule instance through Update, then rebuilds
        /// triggers and time table flags. A null fetch result leaves everything unchanged.
        /// </summary>
        private async Task UpdateAndLoadSchedule()
        {
            DrareDorScheduleModel model = this.SelectedSchedule;
            if (model == null)
            {
                return;
            }

            if (!IsUpdateAndLoadScheduleInProgress)
            {
                IsUpdateAndLoadScheduleInProgress = true;

                try
                {
                    // Saved before the reload because LoadTriggers clears AllTriggers, after which
                    // the old selection may no longer be in the list.
                    var selectedTriggerId = SelectedTrigger?.Id ?? string.Empty;
                    var updatedSchedule = await _serenityClient.GetScheduleAsync(model.Name, model.Id);

                    if (updatedSchedule != null)
                    {
                        // With no selected site an empty system id is passed.
                        var sites = await _serenityClient.GetScheduleDataSources(updatedSchedule.Name, updatedSchedule.Id, _siteManager.SelectedSite?.SystemId ?? string.Empty);
                        updatedSchedule.Sources.Clear();
                        updatedSchedule.Sources.AddRange(sites);

                        model.Update(updatedSchedule);
                        LoadTriggers();
                        UpdateTimeTables();

                        // Example: if trigger B was selected and still exists it is selected
                        // again; if it was deleted, the first trigger of the rebuilt list is
                        // taken, or null when none remain.
                        SelectedTrigger = this.AllTriggers.FirstOrDefault(t => t.Id.Equals(selectedTriggerId)) 
                                            ?? this.AllTriggers.FirstOrDefault();
                    }
                }
                finally
                {
                    IsUpdateAndLoadScheduleInProgress = false;
                }
            }
        }

        /// <summary>
        /// Forwards to DeleteTriggerCommand so the Delete key goes through the same confirmation as
        /// the button.
        /// </summary>
        private void ExecuteDeleteKeyCommand()
        {
            this.DeleteTriggerCommand.Execute(null);
        }

        /// <summary>
        /// Detaches the SelectedTimeTable handler so later selection changes no longer reload
        /// triggers; the field is nulled, so a second call does nothing.
        /// </summary>
        public void CleanupSchedulesTriggers()
        {
            if (_propertyObserver != null) 
            {
                _propertyObserver.UnregisterHandler(vm => vm.SelectedTimeTable);
                _propertyObserver = null;
            }
        }
    }
}
