/*
 * A dialog view model that either adds a new timetable or edits an existing one through the client
 * service, then closes the window passed to its commands. Setting OriginalTimeTable clones it into
 * CurrentTimeTable, which the dialog edits, and a property observer recomputes
 * WithinLimitedDateRange whenever CurrentTimeTable is replaced, keeping that value as a baseline.
 * CanExecuteSaveCommand normalizes the dates, validates the edit and, in edit mode, demands at
 * least one change against the original. ExecuteSaveCommand clears the dates when the range is not
 * limited, calls the optional modify callback and then the service, and records the outcome in
 * Result for adds or UpdateResult for edits.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Components.TimeTableControl;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public class AddOrEditTimeTableWindowViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Set for the whole of a save; CanExecuteSaveCommand returns false while it is true, so a
        /// second save cannot start during a pending service call.
        /// </summary>
        private bool _isUpdateInProgress = false;
        private bool _isEditMode = false;
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISerenityClientService _serClient;
        private bool _withinLimitedDateRange;
        /// <summary>
        /// Baseline set together with WithinLimitedDateRange whenever CurrentTimeTable is replaced;
        /// edit mode treats any difference from it as a change worth saving.
        /// </summary>
        private bool _originalWithinLimitedDateRange;

        private SelectTimeTablesModel _selectTimeTablesModel;
        private DrareDorTimeTableModel _originalTimeTable;
        private Common.Util.PropertyObserver<AddOrEditTimeTableWindowViewModel> _propertyObserver;


        /// <summary>
        /// Starts as an empty model rather than null, because the save checks read its properties
        /// directly.
        /// </summary>
        internal DrareDorTimeTableModel _currentTimeTable = new DrareDorTimeTableModel();
        private TimeTableUnit _incrementUnit;
        private TimeTableFormat _timeFormat;

        public AddOrEditTimeTableWindowViewModel(ISerenityClientService serClient, IGlobalWindowManager windowMgr)
        {
            _serClient = serClient;
            _windowMgr = windowMgr;

            SaveCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveCommand, CanExecuteSaveCommand);
            CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand, CanExecuteCancelCommand);
            ClearCommand = new RelayCommand<TimeTable>(ExecuteClearSelectedCommand, CanExecuteClearSelectedCommand);
            IncrementUnit = TimeTableUnit.Hours;
            _propertyObserver = new Common.Util.PropertyObserver<AddOrEditTimeTableWindowViewModel>(this);
            
            // Fires on every replacement of CurrentTimeTable, including the clone made by the
            // OriginalTimeTable setter. A loaded timetable with both dates and start not after end
            // therefore opens in limited mode, and since the baseline gets the same value, the
            // flag does not count as modified yet.
            _propertyObserver.RegisterHandler((vm) => vm.CurrentTimeTable , (vm) => 
            {
                WithinLimitedDateRange = vm.IsValidDateTimeRange(vm.CurrentTimeTable?.StartDate , vm.CurrentTimeTable?.EndDate);
                _originalWithinLimitedDateRange = WithinLimitedDateRange;
            });
        }

        public TimeTableUnit IncrementUnit
        {
            get => _incrementUnit;
            set => Set(ref _incrementUnit, value);
        }

        public TimeTableFormat TimeFormat
        {
            get => _timeFormat;
            set => Set(ref _timeFormat, value);
        }
        public bool IsEditMode
        {
            get => _isEditMode;
            set => Set(ref _isEditMode, value);
        }
        public bool IsUpdateInProgress
        {
            get => _isUpdateInProgress;
            private set => Set(ref _isUpdateInProgress, value);
        }
        public AddTimeTableResponseModel Result { get; private set; }
        public UpdateTimeTableResponseType UpdateResult { get; private set; }

        public SelectTimeTablesModel SelectTimeTablesModel
        {
            get => _selectTimeTablesModel;
            set => Set(ref _selectTimeTablesModel, value);
        }
        public DrareDorTimeTableModel OriginalTimeTable
        {
            get => _originalTimeTable;
            set
            {
                if (Set(ref _originalTimeTable, value))
                {
                    // Only runs when the value actually changed. Edits go to the clone, so
                    // OriginalTimeTable stays intact as the reference for the change check in edit
                    // mode.
                    this.CurrentTimeTable = this.OriginalTimeTable.Clone() as DrareDorTimeTableModel;
                }
            }
        }
        public DrareDorTimeTableModel CurrentTimeTable
        {
            get => _currentTimeTable;
            set 
            {
                if (Set(ref _currentTimeTable, value))
                {
                    // IsEditMode itself is unchanged; the notification lets bindings that depend
                    // on it re-evaluate against the new timetable.
                    NotifyPropertyChanged(nameof(IsEditMode));
                }
            }
        }

        public bool WithinLimitedDateRange 
        {
            get => _withinLimitedDateRange;
            set => Set(ref _withinLimitedDateRange, value);
        }


        public IAsyncCommand SaveCommand { get; private set; }
        public RelayCommand<ICloseable> CancelCommand { get; private set; }
        public RelayCommand<TimeTable> ClearCommand { get; private set; }

        private bool CanExecuteCancelCommand(ICloseable parameter)
        {
            return true;
        }

        private void ExecuteCancelCommand(ICloseable window)
        {
            // Both result properties are set to CANCEL whichever mode the dialog is in.
            Result = new AddTimeTableResponseModel();
            Result.ResponseType = AddTimeTableResponseType.CANCEL;
            UpdateResult = UpdateTimeTableResponseType.CANCEL;
            window?.Close();
        }

        /// <summary>
        /// Besides answering, this mutates CurrentTimeTable: dates are snapped to whole days each
        /// time the command state is queried.
        /// </summary>
        private bool CanExecuteSaveCommand(ICloseable window)
        {
            if (IsUpdateInProgress)
                return false;

            if (CurrentTimeTable.StartDate.HasValue)
            {
                // Example: a start at 14:30 becomes 00:00:00 of the same day, and an end at 09:00
                // becomes 23:59:59, both with Local kind. Dates already on those boundaries are
                // not reassigned.
                if (CurrentTimeTable.StartDate.Value.Hour != 0 || CurrentTimeTable.StartDate.Value.Minute != 0 || CurrentTimeTable.StartDate.Value.Second != 0)
                    CurrentTimeTable.StartDate = new DateTime(
                        CurrentTimeTable.StartDate.Value.Year, CurrentTimeTable.StartDate.Value.Month, CurrentTimeTable.StartDate.Value.Day,
                        00, 00, 00, DateTimeKind.Local);
            }
            
            if (CurrentTimeTable.EndDate.HasValue)
            {
                if (CurrentTimeTable.EndDate.Value.Hour != 23 || CurrentTimeTable.EndDate.Value.Minute != 59 || CurrentTimeTable.EndDate.Value.Second != 59)
                    CurrentTimeTable.EndDate = new DateTime(
                        CurrentTimeTable.EndDate.Value.Year, CurrentTimeTable.EndDate.Value.Month, CurrentTimeTable.EndDate.Value.Day,
                        23, 59, 59, DateTimeKind.Local);
            }
                    
            
            var result = true;
            result = result && CurrentTimeTable != null;
            // With limited range on, both dates must be present and start must not be after end;
            // with it off, the dates are not checked.
            result = result && ( WithinLimitedDateRange && IsValidDateTimeRange(CurrentTimeTable.StartDate , CurrentTimeTable.EndDate) || !WithinLimitedDateRange);
            result = result && !string.IsNullOrWhiteSpace(CurrentTimeTable.Name);
            // A timetable with no weekly ranges cannot be saved, in either mode.
            result = result && CurrentTimeTable.WeeklyTimeRanges.Count != 0;
            // Check value changes for save only in Edit mode
            if (result && IsEditMode)
            {
                // Any change to name, dates or the limited-range flag is enough to enable save;
                // weekly ranges are only compared when name and dates are unchanged.
                var modifiedDateRange = !CurrentTimeTable.StartDate.Equals(OriginalTimeTable.StartDate) || !CurrentTimeTable.EndDate.Equals(OriginalTimeTable.EndDate);
                var modifiedName = !CurrentTimeTable.Name.Equals(OriginalTimeTable?.Name);
                var modifiedTimeTable = false;
                 var modifiedLimitedDateFlag = _originalWithinLimitedDateRange != WithinLimitedDateRange;
                if (!modifiedName && !modifiedDateRange)
                {
                    // The merged lists are compared position by position on Day, From and To, so
                    // order matters; a different count counts as modified without comparing
                    // elements.
                    var modifiedList = CurrentTimeTable.WeeklyTimeRanges.MergedTimeTable();
                    var oldList = OriginalTimeTable.WeeklyTimeRanges.MergedTimeTable();
                    if (modifiedList.Count == oldList.Count)
                    {
                        for (int i = 0; i < modifiedList.Count; i++)
                        {
                            if (modifiedList[i].Day != oldList[i].Day || modifiedList[i].From != oldList[i].From || modifiedList[i].To != oldList[i].To)
                            {
                                modifiedTimeTable = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        modifiedTimeTable = true;
                    }
                }
                result = result && (modifiedName || modifiedDateRange || modifiedTimeTable || modifiedLimitedDateFlag);
            }
            return result;
        }

        /// <summary>
        /// Both dates are required, and equal dates are valid. The null fallbacks never take effect
        /// because both values were already checked.
        /// </summary>
        private bool IsValidDateTimeRange(DateTime? startDate, DateTime? endDate)
        {
            if (startDate != null && endDate != null)
            {
                if ((startDate ?? DateTime.MinValue) <= (endDate ?? DateTime.MaxValue))
                    return true;
            }
            return false;
        }

        private async Task ExecuteSaveCommand(ICloseable window)
        {
            // Stays true on every path except a rejecting modify callback, which leaves the dialog
            // open for further editing.
            var closeWindow = true;
            IsUpdateInProgress = true;
            try
            {
                if (IsEditMode)
                {
                    try
                    {
                        //validate if limit date range
                        if (!WithinLimitedDateRange) 
                        {
                            // The dates are cleared before the callback runs, so a rejected save
                            // leaves them null in the still-open dialog.
                            CurrentTimeTable.StartDate = null;
                            CurrentTimeTable.EndDate = null;
                        }
                        // The callback is optional; with no model or no callback, modifyResult is
                        // null and the service call proceeds.
                        var modifyResult = SelectTimeTablesModel?.ModifyTimeTableCallback?.Invoke(CurrentTimeTable);

                        // Returning here still passes through the finally block, which resets
                        // IsUpdateInProgress but skips closing the window.
                        if (modifyResult != null && !await modifyResult)
                        {
                            closeWindow = false;
                            return;
                        }

                        // A false result and an exception both end as FAILED, and the window is
                        // closed in either case.
                        if (await _serClient.EditTimeTable(CurrentTimeTable))
                        {
                            UpdateResult = UpdateTimeTableResponseType.UPDATED;
                        }
                        else
                        {
                            UpdateResult = UpdateTimeTableResponseType.FAILED;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Updating timetable failed", ex);
                        UpdateResult = UpdateTimeTableResponseType.FAILED;
                    }
                }
                else
                {
                    // Created before the try so the catch block can set FAILED on it.
                    Result = new AddTimeTableResponseModel();
                    try
                    {
                        if (!WithinLimitedDateRange) 
                        {
                            CurrentTimeTable.StartDate = null;
                            CurrentTimeTable.EndDate = null;
                        }
                        Result.ResponseType = await _serClient.AddTimeTable(CurrentTimeTable);
                        Result.Name = CurrentTimeTable.Name;
                        // Id is read after the add call returns.
                        Result.Id = CurrentTimeTable.Id;
                        if (Result.ResponseType != AddTimeTableResponseType.ADDED)
                        {
                            // A response other than ADDED is only logged; the window still closes
                            // and Result carries that response type.
                            Log.Error("Add timetable failed");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Add timetable failed", ex);
                        Result.ResponseType = AddTimeTableResponseType.FAILED;
                    }
                }
            }
            finally
            {
                // Runs on every exit path, so the save command becomes available again even after
                // a failure.
                IsUpdateInProgress = false;
                if ( closeWindow)
                {
                    window?.Close();
                }
            }
        }

        private bool CanExecuteClearSelectedCommand(TimeTable obj)
        {
            // A null control or selection makes the lifted comparison false, disabling the
            // command.
            return obj?.SelectedCells?.Count > 0;
        }

        private void ExecuteClearSelectedCommand(TimeTable obj)
        {
            if (obj?.SelectedCells?.Count > 0)
            {
                obj.SelectedCells.Clear();
                // Discards every weekly range of the model, not only those of the cleared cells.
                CurrentTimeTable.WeeklyTimeRanges = new System.Collections.Generic.List<TimeRange>();
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();

            if (_propertyObserver != null)
            {
                // Removes the handler registered in the constructor, so replacing CurrentTimeTable
                // no longer updates the date range flags after cleanup.
                _propertyObserver.UnregisterHandler((vm) => vm.CurrentTimeTable );
                _propertyObserver = null;
            }
        }
    }
}
