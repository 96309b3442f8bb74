/*
 * Loads the recording schedules from the server and handles adding, editing, duplicating and
 * deleting them. Every change that succeeds calls LoadAvailableSchedules, which clears and refills
 * the schedule list, loads the data sources of each schedule, sorts the view by name and selects
 * its first item. The add, edit and duplicate paths then re-select the affected schedule by name
 * or Id. Setting SelectedSchedule is what starts the time table load registered in TimeTablesCtor.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Resources;
using System.ComponentModel;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    internal partial class SchedulesViewModel : CommonViewModelBase
    {        

        #region _tasks

        public ICommand AddNewScheduleCommand { get; private set; }
        public ICommand UpdateScheduleCommand { get; private set; }
        public ICommand DuplicateRecordingGroupCommand { get; private set; }
        public ICommand DeleteScheduleCommand { get; private set; }
        public AsyncDelegateCommand RecordingGroupChangedCommand { get; private set; }

        #endregion _tasks

        #region Ctor

        /// <summary>
        /// Performs constructor for the module - hooks up commands to functions.  Useful for instantiating observers and such as well.
        /// </summary>
        public void RecordingGroupsCtor()
        {            
            AddNewScheduleCommand = new AsyncDelegateCommand(ExecuteAddNewScheduleCommand);
            // The edit, delete and duplicate commands take the schedule as their command
            // parameter; their can-execute checks need both that parameter and SelectedSchedule.
            DeleteScheduleCommand = new RelayCommand<DrareDorScheduleModel>(ExecuteDeleteScheduleCommand, CanExecuteDeleteScheduleCommand);
            UpdateScheduleCommand = new RelayCommand<DrareDorScheduleModel>(ExecuteUpdateScheduleCommand, CanExecuteUpdateScheduleCommand);
            DuplicateRecordingGroupCommand = new AsyncDelegateCommand<DrareDorScheduleModel>(ExecuteDuplicateScheduleCommand, CanExecuteDuplicateScheduleCommand);
            // Reloads data sources only for the selected schedule when the grid's selection
            // changes.
            RecordingGroupChangedCommand = new AsyncDelegateCommand(ExecuteRecordingGroupChangedCommand);
        }

        #endregion Ctor

        #region Public Functions

        /// <summary>
        /// Loads records into the individual lists (schedules)
        /// </summary>
        /// <returns><see cref="Task"/></returns>
        public async Task LoadRecordingGroups()
        {
            await LoadAvailableSchedules();            
        }

        /// <summary>
        /// Cleans up resources found in this module
        /// </summary>
        public void CleanupRecordingGroups()
        {
        }
        #endregion Public Functions

        #region Load Methods

        /// <summary>
        /// Load all Recording Schedules
        /// </summary>
        /// <returns><see cref="Task"/></returns>
        private async Task LoadAvailableSchedules()
        {
            // A call made while a load is running returns at once without waiting, so its caller
            // carries on with the list as it stands.
            if (!IsLoadingSchedulesInProgress)
            {
                try
                {
                    IsLoadingSchedulesInProgress = true;                    
                    // Cleared before the request, so the grid is empty while it is in flight; if
                    // the fetch throws, the list stays empty and the exception reaches the caller
                    // after the flag is reset.
                    _scheduleList.Clear();

                    foreach (DrareDorScheduleModel schedule in await _serenityClient.GetSchedulesAsync())
                    {
                        _scheduleList.Add(schedule);
                    }

                    // Fetches data sources one schedule at a time, so n schedules mean n more
                    // requests before the view is sorted.
                    await LoadScheduleDataSources(true);

                    IsSchedulesEmpty = _scheduleList.Count == 0;

                    // The view, not _scheduleList, is sorted by Name, so MoveCurrentToFirst picks
                    // the alphabetically first schedule: fetched as Night then Day, Day is
                    // selected. With an empty list CurrentItem is null and SelectedSchedule
                    // becomes null.
                    ApplySortingToSchedule();
                    SchedulesCollection.MoveCurrentToFirst();                    
                    SelectedSchedule = SchedulesCollection.CurrentItem as DrareDorScheduleModel;
                }
                finally
                {                    
                    IsLoadingSchedulesInProgress = false;
                }
            }
        }

        /// <summary>
        /// Replaces the schedule's Sources with those the server returns for it and the selected
        /// site; a null schedule does nothing.
        /// </summary>
        private async Task LoadDataSources(DrareDorScheduleModel schedule)
        {
            if (schedule == null)
                return;

            var devices = await _serenityClient.GetScheduleDataSources(schedule.Name, schedule.Id, _siteManager.SelectedSite.SystemId);

            schedule.Sources.Clear();
            schedule.Sources.AddRange(devices);
        }

        /// <summary>
        /// With allSchedules true every schedule in _scheduleList is refreshed, with false only
        /// SelectedSchedule; a call made during another data source load is dropped.
        /// </summary>
        private async Task LoadScheduleDataSources(bool allSchedules = false)
        {
            if (!IsLoadingDataSourcesInProgress)
            {
                try
                {
                    IsLoadingDataSourcesInProgress = true;

                    if (allSchedules)
                    { 
                        foreach(DrareDorScheduleModel schedule in _scheduleList)
                        {
                            await LoadDataSources(schedule);
                        }
                    }
                    else
                    {
                        await LoadDataSources(SelectedSchedule);
                    }
                }
                finally
                {
                    IsLoadingDataSourcesInProgress = false;
                }
            }
        }
        #endregion Load Methods

        #region Add New Schedules

        /// <summary>
        /// Executes the AddNewScheduleCommand
        /// </summary>
        /// <returns><see cref="Task"/></returns>
        private async Task ExecuteAddNewScheduleCommand()
        {
            try
            {
                // Passing null and false opens the window for a new schedule; any exception from
                // the window or the reload is logged by the catch below.
                AddOrEditResponseModel result = _windowMgr.ShowAddOrEditRecordingGroupWindow(null, false);
                if (result.AddScheduleResponseModel.AddScheduleResponseType == AddScheduleResponseType.ADDED)
                {
                    await LoadAvailableSchedules();
                    // The new schedule is found by exact Name match, taking the first when several
                    // share a name; with no match the selection stays on the first schedule chosen
                    // by the reload.
                    DrareDorScheduleModel scheduleModel = _scheduleList.Where(schedule => schedule.Name.Equals(result.AddScheduleResponseModel.Name)).FirstOrDefault();
                    if (scheduleModel != null)
                    {
                        SelectedSchedule = scheduleModel;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to add Schedule", ex);
            }
        }
        #endregion Add New Schedules

        #region Update Schedules

        /// <summary>
        /// CanExecute function for the RelayCommand see:"UpdateScheduleCommand"
        /// </summary>
        /// <param name="scheduleModel"> model of type DrareDorScheduleModel</param>
        /// <returns>Returns true when a schedule is selected and a model is passed</returns>
        /// <seealso cref="UpdateScheduleCommand"/>
        private bool CanExecuteUpdateScheduleCommand(DrareDorScheduleModel scheduleModel)
        {
            return SelectedSchedule != null && scheduleModel != null;
        }

        /// <summary>
        /// Executes the Edit function for the RelayCommand see:"UpdateCommand" after opening a window
        /// </summary>
        /// <param name="scheduleModel">Model of type DrareDorScheduleModel</param>
        /// <seealso cref="UpdateScheduleCommand"/>
        private async void ExecuteUpdateScheduleCommand(DrareDorScheduleModel scheduleModel)
        {
            try
            {
                // Passing the schedule with true opens the same window in edit mode; only UPDATED
                // leads to a reload.
                AddOrEditResponseModel addOrUpdateResponse = _windowMgr.ShowAddOrEditRecordingGroupWindow(scheduleModel, true);
                if (addOrUpdateResponse.UpdateScheduleResponseType == UpdateScheduleResponseType.UPDATED)
                {
                    await LoadAvailableSchedules();

                    // Matched by Id rather than by name, so a renamed schedule is still found
                    // after the reload.
                    var schedule = _scheduleList.Where(i => i.Id == scheduleModel.Id).FirstOrDefault();
                    if (schedule != null)
                    {
                        SelectedSchedule = schedule;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to update Schedule", ex);
            }
        }
        #endregion Update Schedules

        #region Delete Schedules        

        /// <summary>
        /// CanExecute function for the RelayCommand see:"DeleteScheduleCommand"
        /// </summary>
        /// <param name="scheduleModel"> model of type DrareDorScheduleModel</param>
        /// <returns>Returns true when a schedule is selected and a model is passed</returns>
        /// <seealso cref="DeleteScheduleCommand"/>
        private bool CanExecuteDeleteScheduleCommand(DrareDorScheduleModel scheduleModel)
        {
            return SelectedSchedule != null && scheduleModel != null;
        }

        /// <summary>
        /// Executes the Delete function for the RelayCommand see:"DeleteScheduleCommand" after showing a confirmation
        /// prompt to ensure schedule deletion
        /// </summary>
        /// <param name="scheduleModel">Model of type DrareDorScheduleModel</param>
        /// <seealso cref="DeleteScheduleCommand"/>
        private async void ExecuteDeleteScheduleCommand(DrareDorScheduleModel scheduleModel)
        {
            if (scheduleModel == null)
            {
                return;
            }


            // The header and description are formatted with the schedule's name; Cancel, or
            // closing without a choice, leaves the schedule in place.
            bool? response = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                   string.Format(PhoenixStrings.DeleteUserConfirmationHeader, scheduleModel.Name),
                   string.Format(PhoenixStrings.DeleteUserConfirmationDescription, scheduleModel.Name),
                   new DialogButtonModel(PhoenixStrings.OkButton),
                   new DialogButtonDefaultCancel(PhoenixStrings.CancelButton)));

            if (response != true)
            {
                return;
            }

            try
            {
                // Deleted by Name and Id; after the reload the selection moves to the first
                // schedule in name order, since the deleted one is gone.
                DeleteScheduleResponseType status = await _serenityClient.DeleteSchedule(scheduleModel.Name, scheduleModel.Id);
                if (status == DeleteScheduleResponseType.DELETED)
                {
                    await LoadAvailableSchedules();
                }
                else
                {
                    Log.Error("Failed to delete schedule with Id " + scheduleModel.Id);
                    // Any status other than DELETED gets the same log entry and error dialog as an
                    // exception.
                    _windowMgr.ShowErrorDialog( PhoenixStrings.FailedDialogTitle,  PhoenixStrings.DeleteScheduleFailedErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to delete schedule with Id " + scheduleModel.Id, ex);
                _windowMgr.ShowErrorDialog( PhoenixStrings.FailedDialogTitle,  PhoenixStrings.DeleteScheduleFailedErrorMessage);
            }
           
        }

        #endregion Delete Schedule


        #region Duplicate Schedules
        /// <summary>
        /// CanExecute function for the RelayCommand see:"DuplicateRecordingGroupCommand"
        /// </summary>
        /// <param name="scheduleModel"> model of type DrareDorScheduleModel</param>
        /// <returns>Returns true when a schedule is selected and a model is passed</returns>
        /// <seealso cref="DuplicateRecordingGroupCommand"/>
        private bool CanExecuteDuplicateScheduleCommand(DrareDorScheduleModel scheduleModel)
        {
            return SelectedSchedule != null && scheduleModel != null;
        }

        /// <summary>
        /// Executes the Duplicate RecordingGroup command for the AsyncRelayCommand see:"DuplicateRecordingGroupCommand"
        /// </summary>
        /// <param name="scheduleModel">Model of type DrareDorScheduleModel</param>
        /// <returns><see cref="Task"/></returns>
        /// <seealso cref="DuplicateRecordingGroupCommand"/>
        private async Task ExecuteDuplicateScheduleCommand(DrareDorScheduleModel scheduleModel)
        {
            try

            {
                // The window is seeded with SelectedSchedule and opened in add mode, so a
                // confirmed duplicate comes back as a new schedule and is handled like an added
                // one.
                AddOrEditResponseModel result = _windowMgr.ShowAddOrEditRecordingGroupWindow(SelectedSchedule, false);
                if (result.AddScheduleResponseModel.AddScheduleResponseType == AddScheduleResponseType.ADDED)
                {
                    await LoadAvailableSchedules();
                    // Selects the copy by the name the window returned; with no match the first
                    // schedule stays selected.
                    DrareDorScheduleModel scheduleModelDuplicate = _scheduleList.Where(schedule => schedule.Name.Equals(result.AddScheduleResponseModel.Name)).FirstOrDefault();
                    if (scheduleModelDuplicate != null)
                    {
                        SelectedSchedule = scheduleModelDuplicate;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to duplicate Recording Group ", ex);
            }
        }

        
        #endregion Duplicate RecordingGroups

        #region Recording Group Events

        
        private async Task ExecuteRecordingGroupChangedCommand()
        {
            // Uses the default false, so only SelectedSchedule's data sources are refreshed.
            await LoadScheduleDataSources();
        }

        #endregion Recording Group Events

        /// <summary>
        /// Applys a sorting to the list of available Schedules
        /// </summary>
        private void ApplySortingToSchedule()
        {
            // Sorts the view, not the underlying list, by Name ascending; the view applies the
            // order as soon as the description is added.
            SchedulesCollection.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }
    }

}
