/*
 * Backs a dialog that adds a recording trigger to a schedule or edits an existing one, working on
 * one timetable at a time. The window's loaded command reads the schedule, the trigger, the
 * timetable id and the edit flag. It then sets the form flags from the trigger or from defaults,
 * snapshots the original trigger in edit mode and loads the situation list. Property observers
 * copy form choices (situation, continuous or event recording, frame rate) into CurrentTrigger as
 * they change. The save commands map the remaining flags onto the trigger before sending it
 * through the client service. Command availability depends on the schedule's total trigger count,
 * the saving flag and, in edit mode, differences from the loaded state, while a filtered, sorted
 * view over the situation list drives the picker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using ServiceType = Dranetia.Serenity.Interfaces.ServiceType;
using RecordFramerate = Dranetia.Serenity.Interfaces.RecordFramerate;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    /// <summary>
    /// ViewModel for AddOrEditTriggerWindow
    /// </summary>
    internal class AddOrEditTriggerWindowViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serClient;
        private readonly IGlobalWindowManager _windowManager;
        private readonly IEventTypeListManager _eventTypeListManager;
        /// <summary>
        /// Schedule being edited; its Triggers list is read to enforce the trigger limit and to
        /// mark used situations, but this class does not modify that list itself.
        /// </summary>
        private DrareDorScheduleModel _currentSchedule;
        private DrareDorScheduleTriggerModel _currentTrigger;
        /// <summary>
        /// Copy of CurrentTrigger taken when the window loads in edit mode; compared with the live
        /// trigger to decide whether Update is enabled.
        /// </summary>
        private DrareDorScheduleTriggerModel _originalTrigger;
        private DrareDorSituationModel _selectedSituation;
        /// <summary>
        /// Routes property changes of this view model to the handlers in SetupObservers; Cleanup
        /// sets it to null.
        /// </summary>
        private PropertyObserver<AddOrEditTriggerWindowViewModel> _observer;
        private ICloseable _window;
        private SituationType _situationTypeFilter;
        private string _timeTableId;
        private bool _isRecordingAllCameras;
        /// <summary>
        /// Snapshots of IsRecordingAllCameras and IsStoppingOnTimeout taken by LoadCurrentTrigger,
        /// so edit mode can tell whether the user changed either flag.
        /// </summary>
        private bool _isRecordingAllCamerasOnLoad;
        private bool _isEditMode;
        private bool _isContinuousRecording;
        private bool _isFullFramerate;
        private bool _isContinuousRecordingEnabled;
        private bool _isEventRecording;
        private bool _isStoppingOnTimeout;
        private bool _isStoppingOnTimeoutOnLoad;
        private bool _isSaving;
        /// <summary>
        /// True only while ExecuteLoadedCommand runs; the IsEventRecording handler then leaves
        /// Event and EventInactive alone, since no situation has been selected yet.
        /// </summary>
        private bool _isLoading;
        private bool _isLoadingSituations;
        private bool _isFilterEnabled;
        /// <summary>
        /// One value for both stop modes: it is saved as Timeout when stopping on timeout,
        /// otherwise as PostTrigger.
        /// </summary>
        private int _stopRecordingSeconds;

        public RelayCommand<ICloseable> LoadedCommand { get; private set; }

        public RelayCommand WindowClosingCommand { get; private set; }

        public RelayCommand AddAndContinueCommand { get; private set; }

        public RelayCommand AddUpdateCommand { get; private set; }

        public RelayCommand ClearAllFilterCommand { get; private set; }

        /// <summary>
        /// Result of the last add, written by SetReturnCodes; it keeps its default value if no add
        /// has completed.
        /// </summary>
        public AddTriggerResponseType AddResult { get; private set; }

        public UpdateTriggerResponseType UpdateResult { get; private set; }

        private ObservableCollection<DrareDorSituationModel> _situationList = new ObservableCollection<DrareDorSituationModel>();
        private string _filterText = string.Empty;
        /// <summary>
        /// True until the first successful LoadSituations; later calls only recompute availability
        /// instead of refilling the list from the master list.
        /// </summary>
        private bool _needToLoadSituations = true;
        /// <summary>
        /// Lets the SelectedSituation handler skip its first non-null selection in edit mode, so
        /// the loaded camera and timeout flags are not overwritten.
        /// </summary>
        private bool _isLoadingSelection = true;

        public AddOrEditTriggerWindowViewModel(ISerenityClientService serClient, IGlobalWindowManager windowManager, IEventTypeListManager eventTypeListManager)
        {
            _serClient = serClient;
            _windowManager = windowManager;
            _eventTypeListManager = eventTypeListManager;
            _observer = new PropertyObserver<AddOrEditTriggerWindowViewModel>(this);
            LoadedCommand = new RelayCommand<ICloseable>(ExecuteLoadedCommand);
            WindowClosingCommand = new RelayCommand(ExecuteWindowClosingCommand);
            AddUpdateCommand = new RelayCommand(ExecuteAddUpdateCommand, CanExecuteAddUpdateCommand);
            AddAndContinueCommand = new RelayCommand(ExecuteAddAndContinueCommand, CanExecuteAddAndContinueCommand);
            ClearAllFilterCommand = new RelayCommand(ExecuteClearAllFilterCommand, CanExecuteClearAllFilterCommand);
            // Starts with a blank trigger so the observer handlers have an object to write to.
            CurrentTrigger = new DrareDorScheduleTriggerModel();
            // The view wraps this SituationList instance, and LoadSituations clears and refills
            // that same instance rather than replacing it. Live filtering is off, so OnFilter is
            // reapplied only when Refresh is called, as the filter setters do.
            SituationsView = new ListCollectionView(SituationList)
            {
                IsLiveFiltering = false
            };

            // Sorted by situation type, then by display name within each type.
            SituationsView.SortDescriptions.Add(new SortDescription("Type", ListSortDirection.Ascending));
            SituationsView.SortDescriptions.Add(new SortDescription("UserFriendlyName", ListSortDirection.Ascending));
            SetupObservers();
            IsContinuousRecordingEnabled = true;
            SituationsView.Filter = OnFilter;
        }

        public DrareDorScheduleModel CurrentSchedule
        {
            get { return _currentSchedule; }
            set { Set(ref _currentSchedule, value); }
        }

        public DrareDorScheduleTriggerModel CurrentTrigger
        {
            get { return _currentTrigger; }
            set { Set(ref _currentTrigger, value); }
        }

        public string TimeTableId
        {
            get { return _timeTableId; }
            set { Set(ref _timeTableId, value); }
        }

        public DrareDorScheduleTriggerModel OriginalTrigger
        {
            get { return _originalTrigger; }
            set { Set(ref _originalTrigger, value); }
        }

        public CollectionView SituationsView { get; }

        public ObservableCollection<DrareDorSituationModel> SituationList
        {
            get { return _situationList; }
            set { Set(ref _situationList, value); }
        }

        public DrareDorSituationModel SelectedSituation
        {
            get { return _selectedSituation; }
            set 
            {
                Set(ref _selectedSituation, value);
                // Raises the change for OppositeSituation too; any binding that re-reads it also
                // runs the flag updates in its getter.
                NotifyPropertyChanged(nameof(OppositeSituation));
            }
        }

        /// <summary>
        /// Returns the listed situation whose EventType equals the selection's OppositeEventType,
        /// or null if none is listed. When the selection lacks an event type or an opposite, the
        /// getter instead sets IsStoppingOnTimeout to true. It also sets IsRecordingAllCameras:
        /// true unless the service type is ANALYTIC_EVENT_RULES, in which case it follows whether
        /// Action is "record". Example: with no selection at all it returns null and
        /// IsRecordingAllCameras becomes true.
        /// </summary>
        public DrareDorSituationModel OppositeSituation
        {
            get
            {
                if (SelectedSituation?.EventType.HasValue() == true && SelectedSituation.OppositeEventType.HasValue())
                {
                    return SituationList.FirstOrDefault(s => s.EventType == SelectedSituation.OppositeEventType);
                }

                IsStoppingOnTimeout = true;
                IsRecordingAllCameras = (SelectedSituation?.ServiceType != ServiceType.ANALYTIC_EVENT_RULES) || CurrentTrigger.Action == "record";

                return null;
            }
        }

        public bool IsEditMode
        {
            get { return _isEditMode; }
            set { Set(ref _isEditMode, value); }
        }

        public bool IsContinuousRecording
        {
            get { return _isContinuousRecording; }
            set { Set(ref _isContinuousRecording, value); }
        }

        public bool IsFullFrameRate
        {
            get { return _isFullFramerate; }
            set { Set(ref _isFullFramerate, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { Set(ref _isLoading, value); }
        }

        public bool IsContinuousRecordingEnabled
        {
            get { return _isContinuousRecordingEnabled; }
            set { Set(ref _isContinuousRecordingEnabled, value); }
        }

        public bool IsEventRecording
        {
            get { return _isEventRecording; }
            set { Set(ref _isEventRecording, value); }
        }

        public bool IsStoppingOnTimeout
        {
            get { return _isStoppingOnTimeout; }
            set { Set(ref _isStoppingOnTimeout, value); }
        }

        public bool IsStoppingOnTimeoutOnLoad
        {
            get { return _isStoppingOnTimeoutOnLoad; }
            set { Set(ref _isStoppingOnTimeoutOnLoad, value); }
        }

        public bool IsSaving
        {
            get { return _isSaving; }
            set { Set(ref _isSaving, value); }
        }

        /// <summary>
        /// Optional callback awaited after each successful add-and-continue, before the form is
        /// reset.
        /// </summary>
        public Func<Task> AddTriggerAction { get; set; }

        public SituationType SituationTypeFilter
        {
            get { return _situationTypeFilter; }
            set
            {
                // A new value refreshes SituationsView so OnFilter runs again; assigning the same
                // value does nothing.
                if (Set(ref _situationTypeFilter, value))
                {
                    SituationsView.Refresh();
                }
            }
        }

        public string FilterText
        {
            get { return _filterText; }
            set
            {
                if (Set(ref _filterText, value))
                {
                    SituationsView.Refresh();
                }
            }
        }

        public bool IsLoadingSituations
        {
            get { return _isLoadingSituations; }
            set { Set(ref _isLoadingSituations, value); }
        }

        public int StopRecordingSeconds
        {
            get { return _stopRecordingSeconds; }
            set { Set(ref _stopRecordingSeconds, value); }
        }

        /// <summary>
        /// Written as a side effect of CanExecuteClearAllFilterCommand, so it follows the filters
        /// whenever that command's state is queried.
        /// </summary>
        public bool IsFilterEnabled
        {
            get {  return _isFilterEnabled; }
            set { Set(ref _isFilterEnabled, value); }
        }

        public bool IsRecordingAllCameras
        {
            get
            {
                return _isRecordingAllCameras;
            }
            set
            {
                Set(ref _isRecordingAllCameras, value);
            }
        }

        public bool IsRecordingAllCamerasOnLoad
        {
            get
            {
                return _isRecordingAllCamerasOnLoad;
            }
            set
            {
                Set(ref _isRecordingAllCamerasOnLoad, value);
            }
        }

        /// <summary>
        /// Items for the type filter drop-down: every SituationType except EventActivityRecording
        /// and ApplicationClosed. None stays in the list and means no type filter in OnFilter.
        /// </summary>
        public IEnumerable<SituationType> SituationTypeFilterItems
        {
            get
            {
                return Enum.GetValues(typeof(SituationType)).Cast<SituationType>().Where(sit => sit != SituationType.EventActivityRecording && sit != SituationType.ApplicationClosed);
            }
        }

        /// <summary>
        /// Handlers run on property-change notifications, so a setter that leaves its value
        /// unchanged does not trigger them. Cleanup unregisters the same five properties.
        /// </summary>
        private void SetupObservers()
        {
            // Switching to event recording always sets the GOP frame rate. Outside loading, it
            // also copies the selected situation's event (an empty string when none) and its
            // opposite into the trigger.
            _observer.RegisterHandler(vm => vm.IsEventRecording, vm =>
            {
                if (vm.IsEventRecording)
                {
                    if (!_isLoading)
                    {
                        CurrentTrigger.Event = SelectedSituation?.EventType ?? string.Empty;
                        CurrentTrigger.EventInactive = OppositeSituation?.EventType;
                    }

                    CurrentTrigger.Framerate = RecordFramerate.GOP;
                }
            });
            // Switching to continuous recording clears the trigger's Event, which is how
            // continuous triggers are recognised elsewhere in this class; the frame rate is
            // reapplied here only in edit mode.
            _observer.RegisterHandler(vm => vm.IsContinuousRecording, vm =>
            {
                if (vm.IsContinuousRecording)
                {
                    if (IsEditMode)
                    {
                        CurrentTrigger.Framerate = vm.IsFullFrameRate ? RecordFramerate.GOP : RecordFramerate.CONTINUOUS;
                    }

                    CurrentTrigger.Event = null;
                }
            });
            // Full frame rate maps to GOP, otherwise to CONTINUOUS.
            _observer.RegisterHandler(vm => vm.IsFullFrameRate, vm =>
            {
                CurrentTrigger.Framerate = vm.IsFullFrameRate ? RecordFramerate.GOP : RecordFramerate.CONTINUOUS;
            });
            // A null selection, as set after add-and-continue, changes nothing. Otherwise the
            // trigger takes the situation's event and its opposite. Outside the first edit-mode
            // load, cameras follow the service type (all unless ANALYTIC_EVENT_RULES), and
            // stopping on timeout is chosen when there is no opposite event.
            _observer.RegisterHandler(vm => vm.SelectedSituation, vm =>
            {
                if (SelectedSituation != null)
                {
                    CurrentTrigger.Event = SelectedSituation.EventType;
                    CurrentTrigger.EventInactive = OppositeSituation?.EventType;

                    // Skipping initial call when loading an edit situation
                    if (IsEditMode && _isLoadingSelection)
                    {
                        _isLoadingSelection = false;
                        return;
                    }

                    IsRecordingAllCameras = !(SelectedSituation.ServiceType == ServiceType.ANALYTIC_EVENT_RULES);
                    IsStoppingOnTimeout = string.IsNullOrEmpty(CurrentTrigger.EventInactive);
                }
            });
            // Re-queries both save commands so they are disabled while a save is in progress.
            _observer.RegisterHandler(vm => vm.IsSaving, _ =>
            {
                AddUpdateCommand.RaiseCanExecuteChanged();
                AddAndContinueCommand.RaiseCanExecuteChanged();
            });
        }

        /// <summary>
        /// Rules: when adding, there must be fewer than 16 triggers in the schedule. In edit mode the button is
        /// on only when something differs from OriginalTrigger. When adding, continuous recording
        /// or a selected event is required.
        /// </summary>
        private bool CanExecuteAddUpdateCommand()
        {
            // Cannot add new triggers when at max
            if (!IsEditMode && CurrentSchedule?.Triggers?.Count >= 16)
            {
                return false;
            }

            // The trigger limit applies only when adding; edit mode is instead disabled while
            // saving.
            if (IsEditMode)
            {
                if (!IsSaving)
                {
                    // Both blank means continuous recording before and after, where the frame rate
                    // is the only setting that can differ.
                    if (string.IsNullOrWhiteSpace(OriginalTrigger?.Event) && string.IsNullOrWhiteSpace(CurrentTrigger?.Event))
                    {
                        // Continuous recording modifications
                        return OriginalTrigger?.Framerate != CurrentTrigger?.Framerate;
                    }

                    // Stop seconds are compared with Timeout or PostTrigger according to the
                    // current stop mode. Example: original Timeout 15 while still stopping on
                    // timeout at 15 seconds, with the same event, pre-trigger and flags, gives
                    // false; changing to 20 seconds gives true.
                    if (!string.IsNullOrWhiteSpace(OriginalTrigger?.Event) && !string.IsNullOrWhiteSpace(CurrentTrigger?.Event))
                    {
                        // Event recording modifications

                        if (StopRecordingSeconds != (IsStoppingOnTimeout ? OriginalTrigger?.Timeout : OriginalTrigger?.PostTrigger)
                            || !OriginalTrigger.Event.Equals(CurrentTrigger?.Event)
                            || CurrentTrigger?.PreTrigger != OriginalTrigger?.PreTrigger
                            || IsStoppingOnTimeout != IsStoppingOnTimeoutOnLoad
                            || IsRecordingAllCameras != IsRecordingAllCamerasOnLoad)
                        {
                            return true;
                        }

                        return false;
                    }

                    // One side has an event and the other has none: the recording kind changed,
                    // which always counts as an edit.
                    return true;
                }

                return false;
            }

            // Adding needs room under the limit, a recording choice and no save in progress.
            return CanAddNewTrigger() && !IsSaving;
        }

        /// <summary>
        /// Continuous recording needs no situation; event recording needs one selected.
        /// </summary>
        private bool CanAddNewTrigger()
        {
            if (IsContinuousRecording)
            {
                return true;
            }

            return SelectedSituation != null;
        }

        /// <summary>
        /// The limit here is 15, one below the add/update check. With 14 triggers, an
        /// add-and-continue leaves 15, after which only the plain add can create the 16th. This
        /// check does not look at IsEditMode.
        /// </summary>
        private bool CanExecuteAddAndContinueCommand()
        {
            // Cannot add new triggers when at max
            if (CurrentSchedule?.Triggers?.Count >= 15)
            {
                return false;
            }

            return CanAddNewTrigger() && !IsSaving;
        }        

        /// <summary>
        /// IsSaving stays true across the await, which disables both commands through the IsSaving
        /// handler. On failure the window stays open and an error dialog is shown.
        /// </summary>
        private async void ExecuteAddUpdateCommand()
        {
            IsSaving = true;
            var success = IsEditMode ? await UpdateTrigger() : await AddTrigger();
            IsSaving = false;

            // Recorded before Close, so AddResult or UpdateResult already hold the outcome once
            // the window has closed.
            SetReturnCodes(success);

            if (success)
            {
                _window.Close();
            }
            else
            {
                _windowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.ErrorAttemptingToSaveMsg);
            }
        }

        /// <summary>
        /// Maps the form onto the trigger before sending it. StopRecordingSeconds goes to Timeout
        /// when stopping on timeout and to PostTrigger otherwise, the other field is zeroed, and
        /// EventInactive is dropped in timeout mode. Example: 20 seconds on timeout gives Timeout
        /// 20, PostTrigger 0 and EventInactive null.
        /// </summary>
        private async Task<bool> UpdateTrigger()
        {
            CurrentTrigger.TimeTableId = TimeTableId;
            CurrentTrigger.PostTrigger = !IsStoppingOnTimeout ? StopRecordingSeconds : 0;
            CurrentTrigger.Timeout = IsStoppingOnTimeout ? StopRecordingSeconds : 0;
            CurrentTrigger.EventInactive = IsStoppingOnTimeout ? null : CurrentTrigger.EventInactive;
            // All cameras maps to "record" and anything else to "eventsourcerecord";
            // LoadCurrentTrigger reads "record" back into IsRecordingAllCameras.
            CurrentTrigger.Action = IsRecordingAllCameras ? "record" : "eventsourcerecord";

            return await _serClient.UpdateScheduleTrigger(CurrentSchedule, CurrentTrigger);
        }        

        /// <summary>
        /// Saves like ExecuteAddUpdateCommand but keeps the window open for another trigger, and
        /// shows a dialog when the schedule already holds 16 triggers.
        /// </summary>
        private async void ExecuteAddAndContinueCommand()
        {
            if (CurrentSchedule?.Triggers?.Count >= 16)
            {
                _windowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.AddTriggerMaximumErrorWindowTitle, string.Format(PhoenixStrings.AddTriggerMaximumErrorWindowMessage)));
                return;
            }

            IsSaving = true;
            var success = IsEditMode ? await UpdateTrigger() : await AddTrigger();
            // Must run while IsEditMode still holds the mode used for this save, before it is
            // reset below.
            SetReturnCodes(success);

            if (success)
            {
                if (AddTriggerAction != null)
                {
                    await AddTriggerAction.Invoke();
                }

                // Closes only when neither continuous recording nor a selected situation is set;
                // the reset below runs in either case.
                if (!CanAddNewTrigger())
                {
                    _window.Close();
                }

                // Returns the form to add mode. The null selection is ignored by the
                // SelectedSituation handler, ResetNewTrigger applies defaults to a blank trigger,
                // and LoadSituations recomputes availability without reloading the list.
                IsEditMode = false;
                SelectedSituation = null;
                ResetNewTrigger();
                LoadSituations();
                ExecuteClearAllFilterCommand();
            }
            else
            {
                _windowManager.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.ErrorAttemptingToSaveMsg);
            }

            // Cleared only after the reset, so the commands stay disabled until the form is ready
            // again.
            IsSaving = false;
        }

        /// <summary>
        /// IsEditMode picks which result property is written; the other keeps its previous value.
        /// </summary>
        private void SetReturnCodes(bool success)
        {
            if (success)
            {
                if (IsEditMode)
                {                    
                    UpdateResult = UpdateTriggerResponseType.UPDATED;
                }
                else
                {                    
                    AddResult = AddTriggerResponseType.ADDED;
                }
            }
            else
            {
                if (IsEditMode)
                {
                    UpdateResult = UpdateTriggerResponseType.FAILED;
                }
                else
                {                    
                    AddResult = AddTriggerResponseType.FAILED;
                }
            }
        }

        /// <summary>
        /// Same mapping as UpdateTrigger, but the trigger is sent as an add instead of an update.
        /// </summary>
        private async Task<bool> AddTrigger()
        {
            CurrentTrigger.TimeTableId = TimeTableId;
            CurrentTrigger.PostTrigger = !IsStoppingOnTimeout ? StopRecordingSeconds : 0;
            CurrentTrigger.Timeout = IsStoppingOnTimeout ? StopRecordingSeconds : 0;
            CurrentTrigger.EventInactive = IsStoppingOnTimeout ? null : CurrentTrigger.EventInactive;
            CurrentTrigger.Action = IsRecordingAllCameras ? "record" : "eventsourcerecord";

            return await _serClient.AddScheduleTrigger(CurrentSchedule, CurrentTrigger);
        }

        /// <summary>
        /// Reads IsEditMode, CurrentSchedule, CurrentTrigger and TimeTableId, so they need their
        /// values before this command runs.
        /// </summary>
        private void ExecuteLoadedCommand(ICloseable window)
        {
            _window = window;

            // Keeps the IsEventRecording handler from overwriting the loaded trigger's events
            // while the flags are being set.
            IsLoading = true;

            if (IsEditMode)
            {
                if (CurrentTrigger != null)
                {
                    // The copy is taken before LoadCurrentTrigger, whose flag changes run handlers
                    // that can rewrite CurrentTrigger's frame rate and event; the copy keeps the
                    // values as loaded.
                    OriginalTrigger = new DrareDorScheduleTriggerModel(CurrentTrigger);
                }

                LoadCurrentTrigger();
            }
            else
            {
                LoadNewTrigger();
            }

            // Runs after the flags are set, because in edit mode with event recording it selects
            // the situation matching the trigger's event.
            LoadSituations();

            IsLoading = false;
        }

        private void ExecuteWindowClosingCommand()
        {
            // Unhooks the observer handlers when the window closes.
            Cleanup();
        }

        /// <summary>
        /// Used after add-and-continue; the header text changes only when the window is the
        /// concrete AddOrEditTriggerWindow and the form is not in edit mode.
        /// </summary>
        private void ResetNewTrigger()
        {
            CurrentTrigger = new DrareDorScheduleTriggerModel();
            LoadNewTrigger();

            if (_window is AddOrEditTriggerWindow window && !IsEditMode)
            {
                window.HeaderText = PhoenixStrings.NewRecordingBehaviorForHeader;
            }
        }

        private void LoadNewTrigger()
        {
            // A trigger with a null Event in this timetable is a continuous one. If one exists,
            // the continuous option is turned off and event recording is forced. Example: with a
            // null CurrentSchedule the check is false, so continuous recording at full frame rate
            // is chosen.
            if (CurrentSchedule?.Triggers.Where(trigger => trigger.TimeTableId == TimeTableId).Any(trigger => trigger.Event == null) == true)
            {
                IsContinuousRecordingEnabled = false;
                IsEventRecording = true;
                IsContinuousRecording = false;
            }
            else
            {
                IsContinuousRecording = true;
                IsFullFrameRate = true;
            }

            // Both branches end with Action "record", stopping on timeout after 15 seconds.
            CurrentTrigger.Action = "record";
            IsStoppingOnTimeout = true;
            StopRecordingSeconds = 15;
        }

        private void LoadCurrentTrigger()
        {
            var triggerItemsInCurrentTimetable = CurrentSchedule?.Triggers.Where(trigger => trigger.TimeTableId == TimeTableId);
            
            // GOP means full frame rate, matching the IsFullFrameRate handler.
            IsFullFrameRate = CurrentTrigger.Framerate == RecordFramerate.GOP;
            
            // An empty Action leaves IsRecordingAllCameras as it was.
            if (!string.IsNullOrEmpty(CurrentTrigger.Action))
            {
                IsRecordingAllCameras = CurrentTrigger.Action == "record";
            }

            // An event trigger cannot be switched to continuous when its timetable already has a
            // continuous trigger, that is, one with a null Event.
            if (CurrentTrigger.Event != null)
            {
                if (triggerItemsInCurrentTimetable.Any(trigger => trigger.Event == null))
                {
                    IsContinuousRecordingEnabled = false;
                }
            }

            // A blank Event means continuous recording; setting either flag runs its handler.
            if (string.IsNullOrWhiteSpace(CurrentTrigger.Event ?? string.Empty))
            {
                IsContinuousRecording = true;
            }
            else
            {
                IsEventRecording = true;
            }

            // No EventInactive means the trigger stops on timeout. The OnLoad snapshots are taken
            // once the flags are final, for the edit-mode comparison in
            // CanExecuteAddUpdateCommand.
            IsStoppingOnTimeout = string.IsNullOrEmpty(CurrentTrigger.EventInactive);
            IsStoppingOnTimeoutOnLoad = IsStoppingOnTimeout;
            IsRecordingAllCamerasOnLoad = IsRecordingAllCameras;

            // Example: an empty EventInactive with Timeout 30 gives 30; a set EventInactive with
            // PostTrigger 10 gives 10.
            StopRecordingSeconds = IsStoppingOnTimeout ? CurrentTrigger.Timeout : CurrentTrigger.PostTrigger;
        }

        /// <summary>
        /// Also writes IsFilterEnabled each time the command state is queried; the command is
        /// enabled when there is filter text or a type other than None.
        /// </summary>
        public bool CanExecuteClearAllFilterCommand()
        {
            IsFilterEnabled = !string.IsNullOrEmpty(FilterText) || SituationTypeFilter != SituationType.None;
            return IsFilterEnabled;
        }

        /// <summary>
        /// Each setter refreshes the view only if its value actually changes.
        /// </summary>
        private void ExecuteClearAllFilterCommand()
        {
            FilterText = string.Empty;
            SituationTypeFilter = SituationType.None;
        }

        /// <summary>
        /// Non-situation items and ApplicationClosed are always hidden. A type filter of None
        /// accepts every type, and the text filter is a culture-aware, case-insensitive substring
        /// match on UserFriendlyName; both must pass. Example: text "door" with no type filter
        /// keeps "Front Door Open".
        /// </summary>
        private bool OnFilter(object item)
        {
            if (!(item is DrareDorSituationModel deviceEvent) || deviceEvent.Type == SituationType.ApplicationClosed)
            {
                return false;
            }

            bool value = true;

            if (SituationTypeFilter != SituationType.None)
            {
                value = deviceEvent.Type == SituationTypeFilter;
            }

            if (!string.IsNullOrEmpty(FilterText))
            {
                value = value && deviceEvent.UserFriendlyName.IndexOf(_filterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
            }

            return value;
        }

        /// <summary>
        /// Fills SituationList from the master list once, then on every call marks which situations
        /// are still free for this timetable.
        /// </summary>
        private void LoadSituations()
        {
            // Events aren't suscribed until the first refresh is called, duplicates end up being added unless the list is cleared out
            IsLoadingSituations = true;

            try
            {
                if (_needToLoadSituations)
                {
                    SituationList.Clear();
                    SituationList.AddRange(_eventTypeListManager.MasterList);
                }

                DisableUsedSituations();
                // Set only after a successful pass; after an exception, the cleared list is filled
                // again on the next call.
                _needToLoadSituations = false;
            }
            catch (Exception e)
            {
                // On failure the list is left empty and the error is logged; the exception is not
                // rethrown.
                SituationList.Clear();
                Log.Error("Error occurred while getting situations", e);
            }
            finally
            {
                IsLoadingSituations = false;
                // Raised whether or not loading succeeded.
                NotifyPropertyChanged(nameof(SituationList));

                if (IsEventRecording && IsEditMode)
                {
                    // Override setting from change handler
                    SelectedSituation = SituationList.FirstOrDefault(sit => sit.EventType == CurrentTrigger?.Event);
                }
            }
        }

        /// <summary>
        /// A situation is available when there is no schedule, when no trigger in this timetable
        /// uses its event, or when it is the event of the trigger being edited. Example: if the
        /// timetable has a trigger for event E, E is unavailable for a new trigger but stays
        /// available while that trigger is edited.
        /// </summary>
        private void DisableUsedSituations()
        {
            foreach (DrareDorSituationModel situation in SituationList)
            {
                situation.IsSourceAvailable = CurrentSchedule == null || !CurrentSchedule.Triggers.Any(trigger => trigger.TimeTableId == TimeTableId && trigger.Event == situation.EventType) || CurrentTrigger?.Event == situation.EventType;
            }
        }

        /// <summary>
        /// Unregisters the five handlers from SetupObservers and drops the observer; a second call
        /// skips this because _observer is then null.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            if (_observer != null)
            {
                _observer.UnregisterHandler(vm => vm.IsEventRecording)
                    .UnregisterHandler(vm => vm.IsContinuousRecording)
                    .UnregisterHandler(vm => vm.IsFullFrameRate)
                    .UnregisterHandler(vm => vm.SelectedSituation)
                    .UnregisterHandler(vm => vm.IsSaving);

                _observer = null;
            }
        }
    }
}
